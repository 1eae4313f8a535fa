using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    // sorter for a hit in the calib hit table
    public class HitSorter : IComparer<QUANT_SINGLE_HIT>
    {
        /// <summary>
        /// Best hit sorts first: higher qValueKey, then smaller rtDiffKey, then larger response,
        /// then higher groupIndex.
        /// </summary>
        public int Compare(QUANT_SINGLE_HIT x, QUANT_SINGLE_HIT y)
        {
            QUANT_SINGLE_HIT h1 = x;
            QUANT_SINGLE_HIT h2 = y;

            // Descending on qValueKey, so the highest quality key comes first.
            if (h1.qValueKey > h2.qValueKey)
                return -1;
            if (h1.qValueKey < h2.qValueKey)
                return 1;

            // Ascending on rtDiffKey, so among equal quality the hit closest in time wins.
            if (h1.rtDiffKey < h2.rtDiffKey)
                return -1;
            if (h1.rtDiffKey > h2.rtDiffKey)
                return 1;

            if (h1.response > h2.response)
                return -1;
            if (h1.response < h2.response)
                return 1;

            // Final tiebreak on groupIndex keeps the order stable; 0 only when all four keys
            // match.
            if (h1.groupIndex > h2.groupIndex)
                return -1;
            if (h1.groupIndex < h2.groupIndex)
                return 1;

            return 0;
        }
    }
}
