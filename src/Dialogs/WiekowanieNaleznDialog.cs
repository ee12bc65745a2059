/*
 * Shows a DluznicyResultItem's ChartItems as bars, with Label as each bar's argument and
 * RazemBrutto as its value. The chart exists only after InitializeComponent, so it is bound after
 * that call.
 */
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using Meltalix.Business;
using System.Windows.Forms;
using VinWin.Reports.Items;

namespace VinWin.Reports.Dialogs
{
    /// <summary>
    /// Bar chart of the overdue amounts by age band.
    /// </summary>
    public class WiekowanieNaleznDialog : XtraForm
    {
        private ChartControl chartControl1;

        public ContextApp Context { get; set; }

        public WiekowanieNaleznDialog(DluznicyResultItem result)
        {
            InitializeComponent();

            chartControl1.DataSource = result.ChartItems;
        }

        private void InitializeComponent()
        {
            Series series1 = new Series("Razem brutto", ViewType.Bar);
            this.chartControl1 = new ChartControl();
            this.SuspendLayout();
            // 
            // chartControl1
            // 
            series1.ArgumentDataMember = "Label";
            series1.ValueDataMembers.AddRange(new string[] {
            "RazemBrutto"});
            this.chartControl1.Dock = DockStyle.Fill;
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.Series.AddRange(new Series[] {
            series1});
            // 
            // WiekowanieNaleznDialog
            // 
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.chartControl1);
            this.Name = "WiekowanieNaleznDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Wiekowanie należności przeterminowanych";
            this.ResumeLayout(false);
        }
    }
}
