/*
 * Bundles a list of DluznikItem rows with a list of ChartItem values, and both lists start empty.
 */
using System.Collections.Generic;

namespace VinWin.Reports.Items
{
    public class DluznicyResultItem
    {
        public List<DluznikItem> Dluznicy { get; set; } = new List<DluznikItem>();
        public List<ChartItem> ChartItems { get; set; } = new List<ChartItem>();
    }
}
