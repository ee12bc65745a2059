/*
 * Turns counterparties' published collection invoices whose due date is before today into report
 * data. GetZadluzeniKwotowo sums the remaining amount per counterparty and sorts the totals from
 * highest to lowest. GetDluznicy builds an invoice list for each active customer, ordered by name.
 * It also sums the same remaining amounts into four days-overdue buckets for a chart.
 */
using Common.Enums;
using Meltalix.Business;
using Meltalix.DB;
using Meltalix.DB.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using VinWin.Reports.Items;

namespace VinWin.Reports
{
    public class ReportManager
    {
        private readonly ContextApp context;

        public ReportManager(ContextApp context)
        {
            this.context = context;
        }

        public List<ZadluzonyKwotowoItem> GetZadluzeniKwotowo()
        {
            var knts = context.DbSession.LoadKontrahenci();

            Dictionary<Kontrahenci, decimal> zadluzenia = new Dictionary<Kontrahenci, decimal>();
            foreach (Kontrahenci kont in knts)
            {
                // A counterparty with no qualifying invoices gets a total of 0 and still appears
                // in the returned list.
                decimal zadluzenie = kont.FakturyWindykacja.Where(a => a.StatusFaktury == StatusFaktury.Opublikowana && a.TerminPlatnosci < DateTime.Today).Sum(a => a.PozostaloKwota);
                zadluzenia.Add(kont, zadluzenie);
            }

            return zadluzenia.OrderByDescending(a => a.Value).Select(a => new ZadluzonyKwotowoItem() { Kwota = a.Value, LoginFk = a.Key.OptimaLogin}).ToList();
        }

        public DluznicyResultItem GetDluznicy()
        {
            // ToList loads the active customers first, so the invoice filtering and date
            // formatting below run in memory. A customer with no overdue invoices still gets a
            // row, with an empty Pozycje list.
            var dluznicy = context.DbSession.Query<Kontrahenci>().Where(q => q.StatusKlienta == StatusKlienta.Aktywny).ToList().Select(q => new DluznikItem()
            {
                NazwaKnt = q.OptimaLogin + " (" + q.Nazwa + ")",
                NipKnt = q.NIP,
                Opiekun = q.Users != null ? q.Users.Name : "-----",
                Pozycje = q.FakturyWindykacja.Where(d => d.StatusFaktury == StatusFaktury.Opublikowana && d.TerminPlatnosci < DateTime.Today).Select(r => new PozycjeDluznikItem()
                {
                    DataWystawienia = r.DataWystawienia.ToString("dd.MM.yyyy"),
                    Brutto = r.PozostaloKwota,
                    NumerFaktury = r.NumerFaktury,
                    TerminPlatnosci = r.TerminPlatnosci.ToString("dd.MM.yyyy"),
                    DniPoTerminie = (DateTime.Now - r.TerminPlatnosci).Days,
                }).ToList()
            }).OrderBy(a => a.NazwaKnt).ToList();

            var pozycje = dluznicy.SelectMany(q => q.Pozycje).ToList();

            // Each invoice falls in exactly one bucket by its whole days overdue. For example, 30
            // goes to 1-30, 31 to 30-60, 90 to 60-90 and 91 to the last bucket.
            List<ChartItem> chartItems = new List<ChartItem>()
            {
                new ChartItem() { Label = "1-30 dni", RazemBrutto = pozycje.Where(q => q.DniPoTerminie <= 30 ).Sum(w => w.Brutto) },
                new ChartItem() { Label = "30-60 dni", RazemBrutto = pozycje.Where(q => q.DniPoTerminie > 30 && q.DniPoTerminie <= 60 ).Sum(w => w.Brutto) },
                new ChartItem() { Label = "60-90 dni", RazemBrutto = pozycje.Where(q => q.DniPoTerminie > 60 && q.DniPoTerminie <= 90 ).Sum(w => w.Brutto) },
                new ChartItem() { Label = "90 i więcej", RazemBrutto = pozycje.Where(q => q.DniPoTerminie > 90).Sum(w => w.Brutto) }
            };

            return new DluznicyResultItem()
            {
                ChartItems = chartItems,
                Dluznicy = dluznicy
            };
        }
    }
}
