/*
 * Builds a report whose single detail band holds one bar chart bound through objectDataSource2,
 * which is typed to ChartItem and reads its Label and RazemBrutto members. The source is public,
 * so callers can give it data.
 */
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.XtraCharts;
using DevExpress.XtraReports.UI;
using System.Windows.Forms;

namespace VinWin.Reports.Modules
{
    /// <summary>
    /// Debtors report: the clients as its rows and a chart of the overdue amounts by age band.
    /// </summary>
    public class DluznicyReport : XtraReport
    {
        public ObjectDataSource objectDataSource2;
        private DetailBand Detail;
        private XRChart xrChart1;

        public DluznicyReport()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Series series1 = new Series("Razem brutto", ViewType.Bar);
            this.Detail = new DetailBand();
            this.xrChart1 = new XRChart();
            this.objectDataSource2 = new ObjectDataSource();
            // 
            // xrChart1
            // 
            series1.ArgumentDataMember = "Label";
            series1.ValueDataMembers.AddRange(new string[] {
            "RazemBrutto"});
            this.xrChart1.DataSource = this.objectDataSource2;
            this.xrChart1.Name = "xrChart1";
            this.xrChart1.Series.AddRange(new Series[] {
            series1});
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new Control[] {
            this.xrChart1});
            // 
            // objectDataSource2
            // 
            this.objectDataSource2.DataSource = typeof(VinWin.Reports.Items.ChartItem);
            // 
            // DluznicyReport
            // 
            this.Bands.AddRange(new DetailBand[] {
            this.Detail});
        }
    }
}
