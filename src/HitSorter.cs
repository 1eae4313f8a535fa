/*
 * Ranks calibration hits so the best come first: higher qValueKey, then smaller rtDiffKey, then
 * larger response, then larger groupIndex. It returns zero only when all four keys are equal.
 */
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    // sorter for a hit in the calib hit table
    public class HitSorter : IComparer<QUANT_SINGLE_HIT>
    {
        public int Compare(QUANT_SINGLE_HIT x, QUANT_SINGLE_HIT y)
        {
            if (x.qValueKey > y.qValueKey)
                return -1;
            if (x.qValueKey < y.qValueKey)
                return 1;

            // Among hits with equal q values, the one with the smaller retention time difference
            // key ranks earlier.
            if (x.rtDiffKey < y.rtDiffKey)
                return -1;
            if (x.rtDiffKey > y.rtDiffKey)
                return 1;

            if (x.response > y.response)
                return -1;
            if (x.response < y.response)
                return 1;

            if (x.groupIndex > y.groupIndex)
                return -1;
            if (x.groupIndex < y.groupIndex)
                return 1;

            return 0;
        }
    }
}
