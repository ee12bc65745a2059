/*
 * Builds the debtor data through ReportManager.GetDluznicy while a waiter is shown, then displays
 * it in a modal WiekowanieNaleznDialog.
 */
using Meltalix.Business;
using Meltalix.Business.Interfaces;
using System.Windows.Forms;
using VinWin.Reports.Dialogs;
using VinWin.Reports.Items;

namespace VinWin.Reports.Modules
{
    public class WiekowanieNaleznModule : WorkerModuleCore, IModuleLoader
    {
        public string NazwaModulu => "Wiekowanie należności przeterminowanych";

        public Form StartModule()
        {
            Context.ShowWaiter("Generowanie wykresu", "Proszę czekać", null);

            var reportManager = new ReportManager(Context);
            DluznicyResultItem result;
            try
            {
                result = reportManager.GetDluznicy();
            }
            finally
            {
                // Closed in finally, so a failing query never leaves the waiter open; the
                // exception then propagates and no dialog opens.
                Context.CloseWaiter();
            }

            var dialog = new WiekowanieNaleznDialog(result) { Context = Context };
            dialog.ShowDialog();
            dialog.Dispose();

            // The dialog is shown and disposed here, so no form is handed back.
            return null;
        }
    }
}
