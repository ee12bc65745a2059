// Stand-in for the maker's shared library (Common.*): the enums, the grid module's base form, the
// error box, and the FK login, where the FK program stands in as a data file per firm.
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using Meltalix.Business;
using Meltalix.Data.Interfaces;
using Meltalix.DB;
using Meltalix.DB.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Common.Enums
{
    public enum StatusKlienta { Aktywny, Nieaktywny }

    public enum StatusFaktury { Aktywna, Opublikowana }

    public enum TypSchematuWindyk { Null }
}

namespace Common.Core.View.Views
{
    /// <summary>
    /// Ribbon form with a grid filling its panel and a filter panel below it.
    /// </summary>
    public class BaseGridModuleView : RibbonForm
    {
        protected PanelControl panelControl1 = new PanelControl();
        protected LayoutControlGroup layoutControlGroup1 = new LayoutControlGroup();
        protected LayoutControlItem layoutControlItem2 = new LayoutControlItem();
        protected GridControl mainGrid = new GridControl();
        protected GridView mainView = new GridView();
        protected GroupControl groupControl1 = new GroupControl();
        protected RibbonControl ribbon = new RibbonControl();
        protected RibbonBarManager ribbonBarManager = new RibbonBarManager();
        protected RibbonStatusBar ribbonStatusBar = new RibbonStatusBar();
        protected RibbonPageGroup exportMenuGroup;

        public BaseGridModuleView()
        {
            mainGrid.MainView = mainView;
            mainView.GridControl = mainGrid;
            mainGrid.Dock = DockStyle.Fill;
            panelControl1.Dock = DockStyle.Fill;
            panelControl1.Controls.Add(mainGrid);
            groupControl1.Dock = DockStyle.Bottom;
            Controls.AddRange(new Control[] { panelControl1, groupControl1, ribbonStatusBar, ribbon });
        }

        public ContextApp Context { get; set; }

        public virtual void CreateMenu(string name)
        {
            exportMenuGroup = CreateGroup("Eksport");
        }

        protected RibbonPageGroup CreateGroup(string text)
        {
            ribbon.Items.Add(new ToolStripSeparator());
            ribbon.Items.Add(new ToolStripLabel(text + ":"));
            return new RibbonPageGroup { Text = text };
        }

        protected BarButtonItem CreateButtonItem(string caption, RibbonPageGroup group, int imageIndex, ItemClickEventHandler click)
        {
            BarButtonItem item = new BarButtonItem { Caption = caption, ImageIndex = imageIndex };
            item.ItemClick += click;
            ribbon.Items.Add(caption, null, (s, e) => item.PerformClick());
            return item;
        }

        protected void ShowFilterPanel(bool show)
        {
            groupControl1.Visible = show;
        }

        protected virtual void LoadData()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CreateMenu(Text);
            LoadData();
        }
    }
}

namespace Common.UI
{
    public static class CommonDialogs
    {
        public static void MessageBoxError(Exception ex, string caption)
        {
            MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace Common.FK.Core
{
    public static class LoginFkCore
    {
        /// <summary>
        /// Logs into the FK firm whose data file is the login; null when there is no such file.
        /// </summary>
        public static IProgramFKClass LoginFirm(ContextApp context, string login, string password)
        {
            return File.Exists(login) ? new ProgramFK(login) : null;
        }
    }

    /// <summary>
    /// The FK program's session of one firm, read from its data file on each call.
    /// </summary>
    internal class ProgramFK : IProgramFKClass
    {
        private readonly string plik;

        public ProgramFK(string plik)
        {
            this.plik = plik;
        }

        public List<Kontrahenci> LoadKontrahenci()
        {
            return new DbSession(plik).LoadKontrahenci();
        }

        public void Wyloguj()
        {
        }
    }
}
