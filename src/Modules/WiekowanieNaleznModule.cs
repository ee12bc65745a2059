using Meltalix.Business;
using Meltalix.Business.Interfaces;
using System.Windows.Forms;
using VinWin.Reports.Dialogs;
using Common.Enums;

namespace VinWin.Reports.Modules
{
    public class WiekowanieNaleznModule : WorkerModuleCore, IModuleLoader
    {
        public string NazwaModulu => "Wiekowanie należności przeterminowanych";

        /// <summary>
        /// Shows the aging chart dialog modally and returns null, so no form is left open as a
        /// module.
        /// </summary>
        public System.Windows.Forms.Form StartModule()
        {
            Context.ShowWaiter("Generowanie wykresu", "Proszę czekać", null);

            var reportManager = new ReportManager(Context);
            var result = reportManager.GetDluznicy();

            Context.CloseWaiter();

            var dialog = new WiekowanieNaleznDialog(result) { Context = Context };
            dialog.ShowDialog();

            return null;
        }
    }
}
