/*
 * Builds the overdue-debtors report. ReportManager supplies the debtor rows and the aging chart
 * totals. The rows are bound to the report's main data source and the chart totals to its second
 * object data source, then a print preview opens.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Meltalix.Business;
using Meltalix.Business.Interfaces;
using Meltalix.Lang;
using System.Windows.Forms;
using VinWin.Reports.Items;

namespace VinWin.Reports.Modules
{
    public class DluznicyReportModule : WorkerModuleCore, IModuleLoader
    {
        public string NazwaModulu => MainLang.RaportDluznikow;

        public Form StartModule()
        {
            ReportManager rm = new ReportManager(Context);
            DluznicyResultItem result = rm.GetDluznicy();
            DluznicyReport dr = new DluznicyReport();
            dr.DataSource = result.Dluznicy;
            dr.objectDataSource2.DataSource = result.ChartItems;

            ReportPrintTool printTool = new ReportPrintTool(dr, false);
            printTool.ShowPreview();

            // The print tool shows the preview itself, so no form is handed back to the caller.
            return null;
        }
    }
}
