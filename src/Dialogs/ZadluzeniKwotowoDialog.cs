/*
 * Charts a list of ZadluzonyKwotowoItem as bars, with LoginFk as each bar's argument and Kwota as
 * its value. The list is bound once in the constructor, after InitializeComponent has created the
 * chart.
 */
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using Meltalix.Business;
using System.Collections.Generic;
using System.Windows.Forms;
using VinWin.Reports.Items;

namespace VinWin.Reports.Dialogs
{
    /// <summary>
    /// Bar chart of the clients' overdue amounts.
    /// </summary>
    public class ZadluzeniKwotowoDialog : XtraForm
    {
        private ChartControl chartControl1;

        public ContextApp Context { get; set; }

        public ZadluzeniKwotowoDialog(List<ZadluzonyKwotowoItem> data)
        {
            InitializeComponent();

            chartControl1.DataSource = data;
        }

        private void InitializeComponent()
        {
            Series series1 = new Series("Kwota", ViewType.Bar);
            this.chartControl1 = new ChartControl();
            this.SuspendLayout();
            // 
            // chartControl1
            // 
            series1.ArgumentDataMember = "LoginFk";
            series1.ValueDataMembers.AddRange(new string[] {
            "Kwota"});
            this.chartControl1.Dock = DockStyle.Fill;
            this.chartControl1.Name = "chartControl1";
            this.chartControl1.Series.AddRange(new Series[] {
            series1});
            // 
            // ZadluzeniKwotowoDialog
            // 
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.chartControl1);
            this.Name = "ZadluzeniKwotowoDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Najbardziej zadłużeni";
            this.ResumeLayout(false);
        }
    }
}
