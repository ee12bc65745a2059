/*
 * Shows ListaDluznikowModule over a shared data file, then checks its grid, its PDF export and its
 * refresh from the FK firm. Each grid row is read as its cell values joined by |, so one string
 * compares a whole client line. The expected rows count only Aktywna overdue invoices of Aktywny
 * clients, summed per client and followed by a total row.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using VinWin.Reports.Items;
using VinWin.Reports.Modules;
using Xunit;
using static VinWin.Reports.Tests.Dane;

namespace VinWin.Reports.Tests
{
    public class ListaDluznikowModuleTests
    {
        /// <summary>
        /// Only alfa's A1 and A2 (100 + 20 = 120) and beta's B1 (50.5) count, for a total of 170.5.
        /// A3 is not Aktywna, A4 is due in three days, delta's D1 is 0, and gamma's client is
        /// Nieaktywny.
        /// </summary>
        private static readonly string Baza = Plik(
            Wiersz("beta", "B1", 10, 50.5m, "Aktywna"),
            Wiersz("alfa", "A1", 40, 100, "Aktywna"),
            Wiersz("alfa", "A2", 5, 20, "Aktywna"),
            Wiersz("alfa", "A3", 5, 999),
            Wiersz("alfa", "A4", -3, 999, "Aktywna"),
            Wiersz("delta", "D1", 10, 0, "Aktywna"),
            Wiersz("gamma", "G1", 10, 70, "Aktywna", "Nieaktywny"));

        private static ListaDluznikowModule Otworz(string loginFk = "")
        {
            var modul = new ListaDluznikowModule { Context = Context(Baza, loginFk) };
            modul.Show();
            return modul;
        }

        private static string[] Wiersze(Form modul)
        {
            return Kontrolki<GridControl>(modul).Single().Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
        }

        [Fact]
        public void ListaDluznikow_AktywniKlienciZZaleglymiFakturamiAktywnymi()
        {
            using (var modul = Otworz())
            {
                // alfa comes before beta, although beta is first in the file. Client amounts use
                // two decimals; the total uses up to two.
                Assert.Equal(new[] { $"alfa (ALFA)|4000|Jan|{120m:f2}", $"beta (BETA)|4000|Jan|{50.5m:f2}", $"|||{170.5m:0.##}" }, Wiersze(modul));
                var dluznicy = ((BindingSource)Kontrolki<GridControl>(modul).Single().DataSource).Cast<DluznikItem>();
                Assert.Equal(new[] { "A1", "A2" }, dluznicy.First().Pozycje.Select(p => p.NumerFaktury));
                Assert.Single(Application.OpenForms);
                Assert.NotNull(Kontrolki<GroupControl>(modul).Single().CaptionImageOptions.Image);
            }
        }

        [Fact]
        public void EksportPdf_ZapisujeWierszeFakturyISume()
        {
            using (var modul = Otworz())
            {
                string pdf = Path.Combine(Path.GetTempPath(), "lista.pdf");
                // The private dialog and its FileOk handler are reached by reflection, so the
                // export runs without showing a save dialog.
                var dialog = (XtraSaveFileDialog)typeof(ListaDluznikowModule).GetField("xtraSaveFileDialog1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(modul);
                dialog.FileName = pdf;
                typeof(ListaDluznikowModule).GetMethod("XtraSaveFileDialog1_FileOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(modul, new object[] { dialog, new CancelEventArgs() });

                // Each printed line sits in the PDF content as a parenthesized string shown with
                // the ' operator, which is what the Contains checks match.
                string tekst = File.ReadAllText(pdf, Encoding.GetEncoding(1252));
                Assert.StartsWith("%PDF-", tekst);
                Assert.Contains($"| 4000 | Jan | {120m:f2}) '", tekst);
                Assert.Contains("(      A2 | ", tekst);
                Assert.Contains($"|  | {170.5m:0.##}) '", tekst);
            }
        }

        [Fact]
        public void AktualizujZFk_WczytujeFakturyFirmy()
        {
            // A1's amount 1 replaces 100, delta gains D2 (7), and omega is skipped because the
            // database lacks it. That gives alfa 21, delta 7 and a total of 78.5.
            string firma = Plik(Wiersz("alfa", "A1", 40, 1, "Aktywna"), Wiersz("delta", "D2", 3, 7, "Aktywna"), Wiersz("omega", "O1", 3, 900, "Aktywna"));
            // The firm's file path is passed as the accounting office's login.
            using (var modul = Otworz(firma))
            {
                modul.Ribbon.Items.OfType<ToolStripButton>().Single(b => b.Text == "Aktualizuj z FK").PerformClick();

                Assert.Equal(new[] { $"alfa (ALFA)|4000|Jan|{21m:f2}", $"beta (BETA)|4000|Jan|{50.5m:f2}", $"delta (DELTA)|5000|Jan|{7m:f2}", $"|||{78.5m:0.##}" }, Wiersze(modul));
            }
        }

        [Fact]
        public void AktualizujZFk_BezLoginuNicNieZmienia()
        {
            using (var modul = Otworz())
            {
                // With an empty FK login, a click leaves the grid unchanged and leaves no extra
                // form open.
                string[] przed = Wiersze(modul);
                modul.Ribbon.Items.OfType<ToolStripButton>().Single(b => b.Text == "Aktualizuj z FK").PerformClick();

                Assert.Equal(przed, Wiersze(modul));
                Assert.Single(Application.OpenForms);
            }
        }
    }
}
