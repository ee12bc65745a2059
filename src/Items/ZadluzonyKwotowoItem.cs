/*
 * Pairs a LoginFk string with a decimal Kwota amount.
 */
namespace VinWin.Reports.Items
{
    public class ZadluzonyKwotowoItem
    {
        public string LoginFk { get; set; } = string.Empty;
        public decimal Kwota { get; set; }
    }
}
