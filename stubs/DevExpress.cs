// Stand-in for DevExpress, the commercial UI suite that can't be had here: only the members the
// report modules use, handed on to WinForms.
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// These values are only stored and nothing in the stubs applies them, while in DevExpress they
    /// set the colours and fonts of their element.
    /// </summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType { Sum }
}

namespace DevExpress.XtraEditors
{
    public enum WaitAnimationOptions { Indicator }

    public class XtraForm : Form
    {
        public FormIconOptions IconOptions { get; } = new FormIconOptions();
    }

    public class FormIconOptions
    {
        public bool ShowIcon { get; set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public CaptionImageOptions CaptionImageOptions { get; } = new CaptionImageOptions();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CaptionImageOptions
    {
        public Image Image { get; set; }
    }

    public class XtraSaveFileDialog : Component
    {
        private readonly SaveFileDialog dialog = new SaveFileDialog();

        public XtraSaveFileDialog(IContainer container)
        {
            container.Add(this);
        }

        public string FileName { get => dialog.FileName; set => dialog.FileName = value; }
        public string Filter { get => dialog.Filter; set => dialog.Filter = value; }
        public event CancelEventHandler FileOk { add => dialog.FileOk += value; remove => dialog.FileOk -= value; }

        public DialogResult ShowDialog()
        {
            return dialog.ShowDialog();
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { Numeric }

    public class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public bool AutoHeight { get; set; }
        public MaskProperties Mask { get; } = new MaskProperties();
    }
}

namespace DevExpress.XtraLayout
{
    public class LayoutControlItem : ISupportInitialize
    {
        public Size Size { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlGroup : LayoutControlItem { }
}

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Read-only grid: DataSource's rows through MainView's visible columns, and the footer's
    /// summaries as a last row.
    /// </summary>
    public class GridControl : DataGridView
    {
        private object dataSource;

        public GridControl()
        {
            // Always read-only, with no new-row line, whereas a DevExpress grid view is editable
            // by default.
            ReadOnly = true;
            AllowUserToAddRows = false;
            RowHeadersVisible = false;
        }

        public BaseView MainView { get; set; }
        public GridLevelNode LevelTree { get; } = new GridLevelNode();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (value is IBindingList list)
                {
                    list.ListChanged += (s, e) => Fill();
                }
                Fill();
            }
        }

        /// <summary>
        /// Columns and rows are rebuilt only when DataSource is set or its IBindingList reports a
        /// change, so later column edits show only then; DevExpress refreshes the grid by itself.
        /// </summary>
        private void Fill()
        {
            GridView view = (GridView)MainView;
            Columns.Clear();
            foreach (GridColumn column in view.VisibleColumns)
            {
                Columns[Columns.Add(column.Name, column.Caption)].Width = column.Width > 0 ? column.Width : 100;
            }
            IEnumerable<object> rows = GridView.DataRows(dataSource);
            foreach (object row in rows)
            {
                Rows.Add(view.Cells(row));
            }
            if (view.OptionsView.ShowFooter)
            {
                // Footer summaries come as an ordinary last row that scrolls with the data, unlike
                // the separate footer panel of DevExpress.
                Rows.Add(view.Footer(rows));
            }
        }
    }

    public class GridLevelNode
    {
        public BaseView LevelTemplate { get; set; }
        public string RelationName { get; set; }
        public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>();
    }

    public class GridSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }

        internal string Text(IEnumerable<object> rows)
        {
            // SummaryType is ignored and the values are always summed as decimals, whereas
            // DevExpress computes the type that is set.
            return string.Format(DisplayFormat, rows.Sum(r => Convert.ToDecimal(GridColumn.Value(r, FieldName))));
        }
    }

    public class GridColumnSummaryItem : GridSummaryItem
    {
        public GridColumnSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            SummaryType = summaryType;
            FieldName = fieldName;
            DisplayFormat = displayFormat;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public GridColumnOptions OptionsColumn { get; } = new GridColumnOptions();
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public List<GridSummaryItem> Summary { get; } = new List<GridSummaryItem>();

        internal string Text(object row)
        {
            // EditMask serves as the display format even when UseMaskAsDisplayFormat is false;
            // DevExpress uses it for display only when that flag is set.
            return string.Format("{0:" + (ColumnEdit as RepositoryItemTextEdit)?.Mask.EditMask + "}", Value(row, FieldName));
        }

        internal static object Value(object row, string field)
        {
            return TypeDescriptor.GetProperties(row)[field]?.GetValue(row);
        }
    }

    public class GridColumnOptions
    {
        public bool AllowEdit { get; set; }
        public bool ReadOnly { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Never }

    public class BaseView : ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : BaseView
    {
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        internal List<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();

        internal static IEnumerable<object> DataRows(object source)
        {
            return (ListBindingHelper.GetList(source) as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
        }

        internal string[] Cells(object row)
        {
            return VisibleColumns.Select(c => c.Text(row)).ToArray();
        }

        internal string[] Footer(IEnumerable<object> rows)
        {
            return VisibleColumns.Select(c => string.Concat(c.Summary.Select(s => s.Text(rows)))).ToArray();
        }

        /// <summary>
        /// Writes the captions, a line a row with its detail rows under it, and the footer.
        /// </summary>
        public void ExportToPdf(string path)
        {
            List<string> lines = new List<string> { string.Join(" | ", VisibleColumns.Select(c => c.Caption)) };
            IEnumerable<object> rows = DataRows(GridControl.DataSource);
            foreach (object row in rows)
            {
                lines.Add(string.Join(" | ", Cells(row)));
                // Every row's details are written when PrintDetails is set and ExpandAllDetails is
                // ignored, while DevExpress prints only expanded details unless ExpandAllDetails
                // is set.
                foreach (GridLevelNode node in OptionsPrint.PrintDetails ? GridControl.LevelTree.Nodes : new List<GridLevelNode>())
                {
                    GridView detail = (GridView)node.LevelTemplate;
                    lines.Add("      " + string.Join(" | ", detail.VisibleColumns.Select(c => c.Caption)));
                    lines.AddRange(DataRows(GridColumn.Value(row, node.RelationName)).Select(d => "      " + string.Join(" | ", detail.Cells(d))));
                }
            }
            if (OptionsView.ShowFooter)
            {
                lines.Add(string.Join(" | ", Footer(rows)));
            }
            PdfTextDocument.Write(path, lines);
        }
    }

    public class GridViewAppearances
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
    }

    public class GridOptionsFind
    {
        public bool AlwaysVisible { get; set; }
    }

    public class GridOptionsPrint
    {
        public bool ExpandAllDetails { get; set; }
        public bool PrintDetails { get; set; }
    }

    public class GridOptionsView
    {
        /// <summary>
        /// Only ShowFooter has an effect in these stubs; DevExpress uses the other options to show
        /// the auto-filter row, the filter panel and the group panel.
        /// </summary>
        public bool ShowAutoFilterRow { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; }
        public WaitAnimationOptions WaitAnimationOptions { get; set; }
    }
}

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// Writes text lines into a PDF file: Helvetica, WinAnsi, uncompressed, as many pages as the
    /// lines need.
    /// </summary>
    public static class PdfTextDocument
    {
        private const int LinesPerPage = 64;

        public static void Write(string path, IList<string> lines)
        {
            Encoding ansi = Encoding.GetEncoding(1252);
            List<string> objects = new List<string> { "<</Type/Catalog/Pages 2 0 R>>", "", "<</Type/Font/Subtype/Type1/BaseFont/Helvetica/Encoding/WinAnsiEncoding>>" };
            List<string> pages = new List<string>();
            for (int start = 0; start == 0 || start < lines.Count; start += LinesPerPage)
            {
                string text = "BT /F1 10 Tf 12 TL 40 810 Td" + string.Concat(lines.Skip(start).Take(LinesPerPage)
                    .Select(l => " (" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '")) + " ET";
                objects.Add($"<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Resources<</Font<</F1 3 0 R>>>>/Contents {objects.Count + 2} 0 R>>");
                pages.Add($"{objects.Count} 0 R");
                objects.Add($"<</Length {ansi.GetByteCount(text)}>>\nstream\n{text}\nendstream");
            }
            objects[1] = $"<</Type/Pages/Kids[{string.Join(" ", pages)}]/Count {pages.Count}>>";

            MemoryStream pdf = new MemoryStream();
            Action<string> write = s => { byte[] bytes = ansi.GetBytes(s); pdf.Write(bytes, 0, bytes.Length); };
            write("%PDF-1.4\n");
            List<long> offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Position);
                write($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            long xref = pdf.Position;
            write($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n")));
            write($"trailer\n<</Size {objects.Count + 1}/Root 1 0 R>>\nstartxref\n{xref}\n%%EOF\n");
            File.WriteAllBytes(path, pdf.ToArray());
        }
    }
}

namespace DevExpress.XtraBars
{
    public class BarItem
    {
        public int Id { get; set; }
        public string Caption { get; set; }
    }

    public class BarButtonItem : BarItem
    {
        public int ImageIndex { get; set; }
        public event ItemClickEventHandler ItemClick;

        internal void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
    }

    /// <summary>
    /// The ribbon as one tool strip: each group's caption, then its buttons.
    /// </summary>
    public class RibbonControl : ToolStrip, ISupportInitialize
    {
        public BarItem ExpandCollapseItem { get; } = new BarItem();
        public RibbonToolbar Toolbar { get; } = new RibbonToolbar();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RibbonToolbar
    {
        public bool ShowCustomizeItem { get; set; }
    }

    public class RibbonPageGroup
    {
        public string Text { get; set; }
    }

    public class RibbonStatusBar : StatusStrip { }

    public class RibbonBarManager : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraCharts
{
    public enum ViewType { Bar }

    public class Series
    {
        public Series(string name, ViewType view)
        {
            Name = name;
            View = view;
        }

        public string Name { get; }
        public ViewType View { get; }
        public string ArgumentDataMember { get; set; }
        public List<string> ValueDataMembers { get; } = new List<string>();
    }

    /// <summary>
    /// Paints a bar for each item of DataSource, labelled with its argument and value, scaled to the
    /// largest value of the first series.
    /// </summary>
    public class ChartControl : Control
    {
        public ChartControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public object DataSource { get; set; }
        public List<Series> Series { get; } = new List<Series>();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            List<object> items = GridView.DataRows(DataSource).ToList();
            if (items.Count == 0 || Series.Count == 0)
            {
                return;
            }
            // Only the first series and its first value member are drawn, as horizontal bars
            // whatever the ViewType, while DevExpress draws every series. The scale has a floor of
            // 1, so values of 0.2 and 0.5 fill 20% and 50% of the width.
            List<decimal> values = items.Select(i => Convert.ToDecimal(GridColumn.Value(i, Series[0].ValueDataMembers[0]))).ToList();
            decimal max = Math.Max(values.Max(), 1);
            int height = ClientSize.Height / items.Count;
            for (int i = 0; i < items.Count; i++)
            {
                e.Graphics.FillRectangle(Brushes.LightSteelBlue, 10, i * height + 4, (int)((ClientSize.Width - 20) * values[i] / max), height - 8);
                e.Graphics.DrawString($"{GridColumn.Value(items[i], Series[0].ArgumentDataMember)}: {values[i]:f2}", Font, Brushes.Black, 14, i * height + 8);
            }
        }
    }
}

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectDataSource : Component, IListSource
    {
        public object DataSource { get; set; }
        public bool ContainsListCollection => false;

        public IList GetList()
        {
            return DataSource as IList;
        }
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component
    {
        public object DataSource { get; set; }
        public List<DetailBand> Bands { get; } = new List<DetailBand>();
    }

    public class DetailBand
    {
        public List<Control> Controls { get; } = new List<Control>();
    }

    public class XRChart : ChartControl { }

    public class ReportPrintTool
    {
        private readonly XtraReport report;

        public ReportPrintTool(XtraReport report, bool createDocument)
        {
            this.report = report;
        }

        /// <summary>
        /// A non-modal window with a grid of the report's rows and, below it, the report's charts.
        /// </summary>
        public void ShowPreview()
        {
            // Instead of the rendered print preview of DevExpress, this shows DataSource in a
            // plain grid, with the band controls docked below it at 300 pixels each;
            // createDocument is ignored.
            Form preview = new Form { Text = "Podgląd wydruku", ClientSize = new Size(900, 700) };
            preview.Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = report.DataSource, ReadOnly = true });
            foreach (Control control in report.Bands.SelectMany(b => b.Controls))
            {
                control.Dock = DockStyle.Bottom;
                control.Height = 300;
                preview.Controls.Add(control);
            }
            preview.Show();
        }
    }
}
