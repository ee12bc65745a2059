/*
 * Calls ReportManager directly on small data files to pin down which invoices reach the debtor
 * report and the amount ranking.
 */
using System.Linq;
using Xunit;
using static VinWin.Reports.Tests.Dane;

namespace VinWin.Reports.Tests
{
    public class ReportManagerTests
    {
        [Fact]
        public void GetDluznicy_AktywniKlienciIPrzedzialyWieku()
        {
            // At the boundaries, 30 days lands in 1-30, while 31 and 60 land in 30-60 (200 + 10 =
            // 210). 61 and 90 land in 60-90 (20 + 1 = 21), and 91 lands in 90 and more. A5 (due
            // today), A6 (Aktywna) and the Nieaktywny gamma are left out.
            var wynik = new ReportManager(Context(Plik(
                Wiersz("beta", "B1", 30, 100),
                Wiersz("beta", "B2", 31, 200),
                Wiersz("alfa", "A1", 60, 10),
                Wiersz("alfa", "A2", 61, 20),
                Wiersz("alfa", "A3", 90, 1),
                Wiersz("alfa", "A4", 91, 2),
                Wiersz("alfa", "A5", 0, 1000),
                Wiersz("alfa", "A6", 5, 3000, "Aktywna"),
                Wiersz("gamma", "G1", 5, 500, statusKlienta: "Nieaktywny")))).GetDluznicy();

            Assert.Equal(new[] { "alfa (ALFA)", "beta (BETA)" }, wynik.Dluznicy.Select(d => d.NazwaKnt));
            Assert.Equal(new[] { "A1", "A2", "A3", "A4" }, wynik.Dluznicy[0].Pozycje.Select(p => p.NumerFaktury));
            Assert.Equal(new[] { "1-30 dni", "30-60 dni", "60-90 dni", "90 i więcej" }, wynik.ChartItems.Select(c => c.Label));
            Assert.Equal(new decimal[] { 100, 210, 21, 2 }, wynik.ChartItems.Select(c => c.RazemBrutto));
        }

        [Fact]
        public void GetZadluzeniKwotowo_NajwiekszeNajpierwBezZaleglosciNaKoncu()
        {
            // Inactive beta still ranks first with 300. alfa sums only its overdue non-Aktywna A1
            // and A2, to 30. gamma, with nothing overdue, ends the list with 0.
            var wynik = new ReportManager(Context(Plik(
                Wiersz("gamma", "G1", -5, 900),
                Wiersz("alfa", "A1", 10, 10),
                Wiersz("alfa", "A2", 40, 20),
                Wiersz("alfa", "A3", 10, 3000, "Aktywna"),
                Wiersz("alfa", "A4", -1, 4000),
                Wiersz("beta", "B1", 3, 300, statusKlienta: "Nieaktywny")))).GetZadluzeniKwotowo();

            Assert.Equal(new[] { "beta", "alfa", "gamma" }, wynik.Select(z => z.LoginFk));
            Assert.Equal(new decimal[] { 300, 30, 0 }, wynik.Select(z => z.Kwota));
        }
    }
}
