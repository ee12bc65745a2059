/*
 * Shows the first ten rows from ReportManager.GetZadluzeniKwotowo in a modal
 * ZadluzeniKwotowoDialog and returns no form.
 */
using Meltalix.Business;
using Meltalix.Business.Interfaces;
using System.Linq;
using System.Windows.Forms;
using VinWin.Reports.Dialogs;

namespace VinWin.Reports.Modules
{
    public class ZadluzeniKwotowoModule : WorkerModuleCore, IModuleLoader
    {
        public string NazwaModulu => "Najbardziej zadłużeni";

        public Form StartModule()
        {
            var reportManager = new ReportManager(Context);

            // Keeps the first ten in the order GetZadluzeniKwotowo returns them, and fewer rows
            // simply give a shorter list.
            var data = reportManager.GetZadluzeniKwotowo()
                .Take(10)
                .ToList();

            var dialog = new ZadluzeniKwotowoDialog(data) { Context = Context };
            dialog.ShowDialog();
            dialog.Dispose();

            return null;
        }
    }
}
