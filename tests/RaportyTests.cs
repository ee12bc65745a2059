/*
 * Checks the report modules' charts and the debtor preview over a shared data file, and runs the
 * Example assembly's entry point. Modules that open a modal dialog are started through
 * WykresZDialogu. Its Application.Idle handler takes the chart from the modal form and closes that
 * form, so StartModule can return. Chart points are read through ListBindingHelper, which unwraps
 * the chart's data source to its list.
 */
using DevExpress.XtraCharts;
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VinWin.Reports.Items;
using VinWin.Reports.Modules;
using Xunit;
using static VinWin.Reports.Tests.Dane;

namespace VinWin.Reports.Tests
{
    public class RaportyTests
    {
        /// <summary>
        /// beta's B1 (10 days, 100) falls in 1-30 and alfa's A1 (45 days, 20) in 30-60. Nothing
        /// falls in 60-90, A2 (120 days, 3) goes to 90 and more, and gamma's client is Nieaktywny.
        /// </summary>
        private static readonly string Baza = Plik(
            Wiersz("beta", "B1", 10, 100),
            Wiersz("alfa", "A1", 45, 20),
            Wiersz("alfa", "A2", 120, 3),
            Wiersz("gamma", "G1", 10, 500, statusKlienta: "Nieaktywny"));

        private static IEnumerable Punkty(ChartControl wykres)
        {
            return ListBindingHelper.GetList(wykres.DataSource) as IEnumerable;
        }

        /// <summary>
        /// Reads the chart of the modal dialog that the start opens, and closes the dialog.
        /// </summary>
        private static ChartControl WykresZDialogu(Func<Form> start)
        {
            ChartControl wykres = null;
            EventHandler idle = (s, e) =>
            {
                // Runs while the modal loop inside StartModule is idle. The first chart found is
                // kept; later passes only close dialogs.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    wykres = wykres ?? Kontrolki<ChartControl>(dialog).Single();
                    dialog.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                Assert.Null(start());
            }
            finally
            {
                // Detached in finally, so a failing start leaves no handler behind for later
                // tests.
                Application.Idle -= idle;
            }
            return wykres;
        }

        [Fact]
        public void RaportDluznikow_PodgladZKlientamiIWykresem()
        {
            Assert.Null(new DluznicyReportModule { Context = Context(Baza) }.StartModule());

            // The preview stays open after StartModule returns, and the using block closes it so
            // other tests find no leftover form.
            using (Form podglad = Application.OpenForms.Cast<Form>().Single())
            {
                var wiersze = Kontrolki<DataGridView>(podglad).Single().Rows.Cast<DataGridViewRow>().Select(r => (DluznikItem)r.DataBoundItem);
                Assert.Equal(new[] { "alfa (ALFA)", "beta (BETA)" }, wiersze.Select(d => d.NazwaKnt));
                Assert.Equal(new decimal[] { 100, 20, 0, 3 }, Punkty(Kontrolki<ChartControl>(podglad).Single()).Cast<ChartItem>().Select(c => c.RazemBrutto));
            }
        }

        [Fact]
        public void Wiekowanie_WykresCzterechPrzedzialow()
        {
            ChartControl wykres = WykresZDialogu(() => new WiekowanieNaleznModule { Context = Context(Baza) }.StartModule());

            Assert.Equal(new[] { "1-30 dni", "30-60 dni", "60-90 dni", "90 i więcej" }, Punkty(wykres).Cast<ChartItem>().Select(c => c.Label));
            Assert.Equal(new decimal[] { 100, 20, 0, 3 }, Punkty(wykres).Cast<ChartItem>().Select(c => c.RazemBrutto));
        }

        [Fact]
        public void NajbardziejZadluzeni_PierwszychDziesieciu()
        {
            // Twelve clients, k1 to k12, owe 1 to 12. The top ten therefore run from k12 down to
            // k3, and k1 and k2 drop out.
            string baza = Plik(Enumerable.Range(1, 12).Select(i => Wiersz("k" + i, "F" + i, 5, i)).ToArray());
            ChartControl wykres = WykresZDialogu(() => new ZadluzeniKwotowoModule { Context = Context(baza) }.StartModule());

            var punkty = Punkty(wykres).Cast<ZadluzonyKwotowoItem>().ToList();
            Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(i => "k" + i), punkty.Select(p => p.LoginFk));
            Assert.Equal(Enumerable.Range(3, 10).Reverse().Select(i => (decimal)i), punkty.Select(p => p.Kwota));
        }

        [Fact]
        public void Przyklad_WypisujeModulyZNazwami()
        {
            TextWriter konsola = Console.Out;
            StringWriter wyjscie = new StringWriter();
            Console.SetOut(wyjscie);
            try
            {
                // The entry point gets the data file path as its only argument. Console output is
                // captured here and restored in finally.
                Assembly.Load("Example").EntryPoint.Invoke(null, new object[] { new[] { Baza } });
            }
            finally
            {
                Console.SetOut(konsola);
            }

            // Lines are sorted before comparing, so print order is not checked;
            // ListaDluznikowModule prints without a name.
            Assert.Equal(new[] { "DluznicyReportModule: Raport dłużników", "ListaDluznikowModule", "WiekowanieNaleznModule: Wiekowanie należności przeterminowanych", "ZadluzeniKwotowoModule: Najbardziej zadłużeni" },
                wyjscie.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).OrderBy(l => l));
        }
    }
}
