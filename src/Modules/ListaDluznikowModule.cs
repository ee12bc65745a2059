/*
 * Shows a grid of active clients that have overdue unpaid invoices, and each client row expands
 * into its invoice positions. LoadData queries clients, builds DluznikItem rows with
 * PozycjeDluznikItem children and binds them through dluznikItemBindingSource, whose Pozycje
 * relation feeds the pozycjeView detail level. The FK ribbon button logs in, runs FakturyLoader
 * and then reloads the grid. The PDF button opens a save dialog whose FileOk handler writes the
 * export.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Meltalix.Data.Interfaces;
using System;
using System.ComponentModel;
using System.Linq;
using VinWin.Analizer;
using Common.Enums;
using Common.Core.View.Views;
using Common.UI;
using VinWin.Reports.Items;
using Common.FK.Core;

namespace VinWin.Reports.Modules
{
    public class ListaDluznikowModule : BaseGridModuleView
    {
        private IContainer components;
        private System.Windows.Forms.BindingSource dluznikItemBindingSource;
        private GridColumn colNazwaKnt;
        private GridColumn colNipKnt;
        private GridColumn colRazemNetto;
        private GridView pozycjeView;
        private GridColumn gridColumn1;
        private GridColumn gridColumn2;
        private GridColumn gridColumn3;
        private GridColumn gridColumn5;
        private GridColumn gridColumn4;
        private RepositoryItemTextEdit currencyItem;
        private GridColumn colOpiekun;
        private DevExpress.XtraEditors.XtraSaveFileDialog xtraSaveFileDialog1;

        public ListaDluznikowModule()
        {
            InitializeComponent();

            ShowFilterPanel(false);
        }

        public override void CreateMenu(string name)
        {
            base.CreateMenu(name);

            CreateButtonItem("PDF", this.exportMenuGroup, 1, ExportPdf_ItemClick);

            var g = CreateGroup("Opcje");

            CreateButtonItem("Aktualizuj z FK", g, 17, AktualizujFk_ItemClick);
        }

        private void ExportPdf_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The dialog result is ignored because the export runs in XtraSaveFileDialog1_FileOk,
            // which fires only when a file name is confirmed.
            xtraSaveFileDialog1.ShowDialog();
        }

        private void AktualizujFk_ItemClick(object sender, ItemClickEventArgs e)
        {
            IProgramFKClass programFk = LoginFkCore.LoginFirm(Context, Context.BiuroRachunkowe.OptimaLogin, "");
            // A null login ends the handler before any waiter is shown, so there is nothing to
            // close or log out.
            if (programFk == null)
            {
                return;
            }

            try
            {
                Context.ShowWaiter("Pobieranie danych z FK", "Proszę czekać", this);

                FakturyLoader fakturyLoader = new FakturyLoader(this.Context, programFk);
                fakturyLoader.LoadFakturyToVinBySchematy(TypSchematuWindyk.Null);

                // Closed before reloading, since LoadData shows and closes its own waiter.
                Context.CloseWaiter();

                this.LoadData();

            }
            catch (Exception ex)
            {
                // On failure the error is shown and the grid keeps its previous data.
                Context.CloseWaiter();
                CommonDialogs.MessageBoxError(ex, "Błąd pobierania danych z programu FK");
            }
            finally
            {
                // Logs out of FK whether the import succeeded or threw.
                programFk.Wyloguj();
            }
        }

        protected override void LoadData()
        {
            base.LoadData();

            Context.ShowWaiter("Ładowanie danych...", "Proszę czekać", this);

            try
            {
                // Active clients are filtered in the database, then ToList runs the rest in
                // memory. A client's invoices count only if they are active, due before today and
                // have PozostaloKwota above 0, and Brutto takes that remaining amount. If a due
                // date is the 10th at midnight and now is the 15th at 09:00, DniPoTerminie is 5. A
                // client with no such invoice sums to 0 and is dropped, a missing user shows as
                // "-----", and rows sort by NazwaKnt, which starts with OptimaLogin.
                var dluznicy = Context.DbSession.Query<Meltalix.DB.Model.Kontrahenci>()
                                .Where(q => q.StatusKlienta == StatusKlienta.Aktywny)
                                .ToList()
                    .Select(q => new DluznikItem
                    {
                        NazwaKnt = $"{q.OptimaLogin} ({q.Nazwa})",
                        NipKnt = q.NIP,
                        Opiekun = q.Users != null ? q.Users.Name : "-----",
                        Pozycje = q.FakturyWindykacja
                                .Where(d => d.StatusFaktury == StatusFaktury.Aktywna && d.TerminPlatnosci < DateTime.Today && d.PozostaloKwota > 0)
                                .Select(r => new PozycjeDluznikItem
                                {
                                    DataWystawienia = r.DataWystawienia.ToString("dd.MM.yyyy"),
                                    Brutto = r.PozostaloKwota,
                                    NumerFaktury = r.NumerFaktury,
                                    TerminPlatnosci = r.TerminPlatnosci.ToString("dd.MM.yyyy"),
                                    DniPoTerminie = (DateTime.Now - r.TerminPlatnosci).Days
                                })
                                .ToList()
                    })
                    .Where(z => z.RazemNetto > 0)
                    .OrderBy(a => a.NazwaKnt)
                .ToList();

                dluznikItemBindingSource.DataSource = dluznicy;
            }
            finally
            {
                // Closes the waiter even when the query throws, and the exception still
                // propagates.
                Context.CloseWaiter();
            }
           
        }

        private void XtraSaveFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            // mainView's print options expand and include all details, so the invoice positions go
            // into the PDF as well.
            mainView.ExportToPdf(xtraSaveFileDialog1.FileName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds mainGrid to the DluznikItem list, adds pozycjeView as the detail level for the
        /// Pozycje relation, shows a footer Sum of RazemNetto and hooks FileOk on the save dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ListaDluznikowModule));
            this.pozycjeView = new GridView();
            this.gridColumn1 = new GridColumn();
            this.gridColumn2 = new GridColumn();
            this.gridColumn3 = new GridColumn();
            this.gridColumn5 = new GridColumn();
            this.gridColumn4 = new GridColumn();
            this.dluznikItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colNazwaKnt = new GridColumn();
            this.colNipKnt = new GridColumn();
            this.colRazemNetto = new GridColumn();
            this.currencyItem = new RepositoryItemTextEdit();
            this.colOpiekun = new GridColumn();
            this.xtraSaveFileDialog1 = new DevExpress.XtraEditors.XtraSaveFileDialog(this.components);
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((ISupportInitialize)(this.mainGrid)).BeginInit();
            ((ISupportInitialize)(this.mainView)).BeginInit();
            ((ISupportInitialize)(this.groupControl1)).BeginInit();
            ((ISupportInitialize)(this.ribbon)).BeginInit();
            ((ISupportInitialize)(this.ribbonBarManager)).BeginInit();
            ((ISupportInitialize)(this.pozycjeView)).BeginInit();
            ((ISupportInitialize)(this.dluznikItemBindingSource)).BeginInit();
            ((ISupportInitialize)(this.currencyItem)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Size = new System.Drawing.Size(936, 479);
            this.panelControl1.TabIndex = 0;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.Size = new System.Drawing.Size(962, 608);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Size = new System.Drawing.Size(942, 485);
            // 
            // mainGrid
            // 
            this.mainGrid.DataSource = this.dluznikItemBindingSource;
            gridLevelNode1.LevelTemplate = this.pozycjeView;
            gridLevelNode1.RelationName = "Pozycje";
            this.mainGrid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.mainGrid.RepositoryItems.AddRange(new RepositoryItem[] {
            this.currencyItem});
            this.mainGrid.Size = new System.Drawing.Size(932, 475);
            this.mainGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.pozycjeView});
            // 
            // mainView
            // 
            this.mainView.Appearance.FocusedRow.BackColor = System.Drawing.Color.LightGray;
            this.mainView.Appearance.HeaderPanel.Font = new System.Drawing.Font("Nunito SemiBold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.mainView.Appearance.HeaderPanel.Options.UseFont = true;
            this.mainView.Appearance.Row.Font = new System.Drawing.Font("Nunito", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.mainView.Appearance.Row.Options.UseFont = true;
            this.mainView.Columns.AddRange(new GridColumn[] {
            this.colNazwaKnt,
            this.colNipKnt,
            this.colOpiekun,
            this.colRazemNetto});
            this.mainView.OptionsFind.AlwaysVisible = true;
            this.mainView.OptionsPrint.ExpandAllDetails = true;
            this.mainView.OptionsPrint.PrintDetails = true;
            this.mainView.OptionsView.ShowAutoFilterRow = true;
            this.mainView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.mainView.OptionsView.ShowFooter = true;
            this.mainView.OptionsView.ShowGroupPanel = false;
            this.mainView.OptionsView.WaitAnimationOptions = DevExpress.XtraEditors.WaitAnimationOptions.Indicator;
            // 
            // groupControl1
            // 
            this.groupControl1.AppearanceCaption.Font = new System.Drawing.Font("Nunito SemiBold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupControl1.AppearanceCaption.Options.UseFont = true;
            this.groupControl1.CaptionImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("groupControl1.CaptionImageOptions.Image")));
            this.groupControl1.Location = new System.Drawing.Point(13, 513);
            this.groupControl1.Size = new System.Drawing.Size(936, 82);
            this.groupControl1.TabIndex = 1;
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 809);
            this.ribbonStatusBar.Size = new System.Drawing.Size(962, 37);
            // 
            // ribbon
            // 
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Size = new System.Drawing.Size(962, 201);
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            // 
            // pozycjeView
            // 
            this.pozycjeView.Appearance.HeaderPanel.Font = new System.Drawing.Font("Ubuntu Medium", 8.999999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.pozycjeView.Appearance.HeaderPanel.Options.UseFont = true;
            this.pozycjeView.Appearance.Row.Font = new System.Drawing.Font("Nunito", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.pozycjeView.Appearance.Row.Options.UseFont = true;
            this.pozycjeView.Columns.AddRange(new GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn5,
            this.gridColumn4});
            this.pozycjeView.GridControl = this.mainGrid;
            this.pozycjeView.Name = "pozycjeView";
            this.pozycjeView.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Nr. faktury";
            this.gridColumn1.FieldName = "NumerFaktury";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Data wystawienia";
            this.gridColumn2.FieldName = "DataWystawienia";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.ReadOnly = true;
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "Termin płatności";
            this.gridColumn3.FieldName = "TerminPlatnosci";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.OptionsColumn.ReadOnly = true;
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            // 
            // gridColumn5
            // 
            this.gridColumn5.Caption = "Dni po terminie";
            this.gridColumn5.FieldName = "DniPoTerminie";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.OptionsColumn.AllowEdit = false;
            this.gridColumn5.OptionsColumn.ReadOnly = true;
            this.gridColumn5.Visible = true;
            this.gridColumn5.VisibleIndex = 3;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "Kwota brutto";
            this.gridColumn4.FieldName = "KwotaBrutto";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.OptionsColumn.AllowEdit = false;
            this.gridColumn4.OptionsColumn.ReadOnly = true;
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 4;
            // 
            // dluznikItemBindingSource
            // 
            this.dluznikItemBindingSource.DataSource = typeof(VinWin.Reports.Items.DluznikItem);
            // 
            // colNazwaKnt
            // 
            this.colNazwaKnt.Caption = "Nazwa klienta";
            this.colNazwaKnt.FieldName = "NazwaKnt";
            this.colNazwaKnt.Name = "colNazwaKnt";
            this.colNazwaKnt.OptionsColumn.AllowEdit = false;
            this.colNazwaKnt.OptionsColumn.ReadOnly = true;
            this.colNazwaKnt.Visible = true;
            this.colNazwaKnt.VisibleIndex = 0;
            this.colNazwaKnt.Width = 248;
            // 
            // colNipKnt
            // 
            this.colNipKnt.Caption = "NIP klienta";
            this.colNipKnt.FieldName = "NipKnt";
            this.colNipKnt.Name = "colNipKnt";
            this.colNipKnt.OptionsColumn.AllowEdit = false;
            this.colNipKnt.OptionsColumn.ReadOnly = true;
            this.colNipKnt.Visible = true;
            this.colNipKnt.VisibleIndex = 1;
            this.colNipKnt.Width = 168;
            // 
            // colRazemNetto
            // 
            this.colRazemNetto.Caption = "Suma";
            this.colRazemNetto.ColumnEdit = this.currencyItem;
            this.colRazemNetto.FieldName = "RazemNetto";
            this.colRazemNetto.Name = "colRazemNetto";
            this.colRazemNetto.OptionsColumn.AllowEdit = false;
            this.colRazemNetto.OptionsColumn.ReadOnly = true;
            this.colRazemNetto.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum, "RazemNetto", "{0:0.##}")});
            this.colRazemNetto.Visible = true;
            this.colRazemNetto.VisibleIndex = 3;
            this.colRazemNetto.Width = 321;
            // 
            // currencyItem
            // 
            this.currencyItem.AutoHeight = false;
            this.currencyItem.Mask.EditMask = "f2";
            this.currencyItem.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.currencyItem.Mask.UseMaskAsDisplayFormat = true;
            this.currencyItem.Name = "currencyItem";
            // 
            // colOpiekun
            // 
            this.colOpiekun.Caption = "Opiekun";
            this.colOpiekun.FieldName = "Opiekun";
            this.colOpiekun.Name = "colOpiekun";
            this.colOpiekun.OptionsColumn.AllowEdit = false;
            this.colOpiekun.OptionsColumn.ReadOnly = true;
            this.colOpiekun.Visible = true;
            this.colOpiekun.VisibleIndex = 2;
            this.colOpiekun.Width = 150;
            // 
            // xtraSaveFileDialog1
            // 
            this.xtraSaveFileDialog1.FileName = "Lista dłużników";
            this.xtraSaveFileDialog1.Filter = "Pliki PDF (*.pdf)|*.pdf";
            this.xtraSaveFileDialog1.FileOk += new CancelEventHandler(this.XtraSaveFileDialog1_FileOk);
            // 
            // ListaDluznikowModule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(962, 846);
            this.IconOptions.ShowIcon = false;
            this.Name = "ListaDluznikowModule";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "ListaDluznikowModule";
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((ISupportInitialize)(this.mainGrid)).EndInit();
            ((ISupportInitialize)(this.mainView)).EndInit();
            ((ISupportInitialize)(this.groupControl1)).EndInit();
            ((ISupportInitialize)(this.ribbon)).EndInit();
            ((ISupportInitialize)(this.ribbonBarManager)).EndInit();
            ((ISupportInitialize)(this.pozycjeView)).EndInit();
            ((ISupportInitialize)(this.dluznikItemBindingSource)).EndInit();
            ((ISupportInitialize)(this.currencyItem)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
