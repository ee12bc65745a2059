/*
 * Models a debtor row that owns a list of invoice positions. The debtor's RazemNetto total is
 * computed on every read from the positions, and each position formats its own Brutto value for
 * display.
 */
using System.Collections.Generic;
using System.Linq;

namespace VinWin.Reports.Items
{
    public class DluznikItem
    {
        public string NazwaKnt { get; set; } = string.Empty;
        public string NipKnt { get; set; } = string.Empty;
        public string Opiekun { get; set; } = string.Empty;

        public decimal RazemNetto
        {
            get
            {
                // Sums Brutto over every position, and a null Pozycje gives 0; for example,
                // positions of 100.50 and 20.00 give 120.50.
                return Pozycje?.Sum(f => f.Brutto) ?? 0;
            }
        }

        public List<PozycjeDluznikItem> Pozycje { get; set; }

        public DluznikItem()
        {
            Pozycje = new List<PozycjeDluznikItem>();
        }

    }

    public class PozycjeDluznikItem
    {
        public string NumerFaktury { get; set; } = string.Empty;
        public string DataWystawienia { get; set; } = string.Empty;
        public string TerminPlatnosci { get; set; } = string.Empty;

        public string KwotaNetto { get; set; } = string.Empty;
        public string KwotaVAT { get; set; } = string.Empty;
        public string KwotaBrutto
        {
            get
            {
                // The "c2" format uses the current culture's currency symbol with two decimals, so
                // the text varies by locale.
                return Brutto.ToString("c2");
            }
        }        
        public decimal Brutto { get; set; }
        public int DniPoTerminie { get; set; }
    }
}
