/*
 * Holds a text label paired with a decimal RazemBrutto amount; the label starts empty.
 */
namespace VinWin.Reports.Items
{
    public class ChartItem
    {
        public string Label { get; set; } = string.Empty;
        public decimal RazemBrutto { get; set; }
    }
}
