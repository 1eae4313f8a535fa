/*
 * Checks the order the peak and hit comparers give. The peak comparers weigh retention time and
 * signal in opposite priority, and the hit comparer applies four keys in turn.
 */
using System.Collections.Generic;
using Xunit;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Tests
{
    public class SorterTests
    {
        /// <summary>
        /// Builds a peak with the given precursor and product m/z and a retention time in the units
        /// of individual_rt.
        /// </summary>
        private static QUANT_INDIV_PEAK Peak(uint rt, double precursorMz, double productMz)
        {
            QUANT_INDIV_PEAK peak = new QUANT_INDIV_PEAK(precursorMz, productMz);
            peak.individual_rt = rt;
            return peak;
        }

        [Fact]
        public void PeakSortersOrderByTimeOrBySignalFirst()
        {
            QUANT_INDIV_PEAK late = Peak(2000, 100, 50);
            QUANT_INDIV_PEAK earlyHighMz = Peak(1000, 200, 10);
            QUANT_INDIV_PEAK earlyLowProduct = Peak(1000, 100, 40);
            QUANT_INDIV_PEAK earlyHighProduct = Peak(1000, 100, 60);
            List<QUANT_INDIV_PEAK> peaks = new List<QUANT_INDIV_PEAK> { late, earlyHighMz, earlyHighProduct, earlyLowProduct };

            peaks.Sort(new Compare1Rt2SigSorter());
            // Time first: the three peaks at 1000 come before the one at 2000, ordered among
            // themselves by precursor m/z, then by product m/z.
            Assert.Equal(new[] { earlyLowProduct, earlyHighProduct, earlyHighMz, late }, peaks);

            peaks.Sort(new Compare1Sig2RtSorter());
            // Signal first: precursor 100 comes before 200, and within precursor 100 product 40,
            // 50 and 60 come in that order, whatever their times.
            Assert.Equal(new[] { earlyLowProduct, late, earlyHighProduct, earlyHighMz }, peaks);
        }

        [Fact]
        public void HitSorterRanksByQualityThenTimeThenResponseThenGroup()
        {
            QUANT_SINGLE_HIT best = new QUANT_SINGLE_HIT { qValueKey = 90, rtDiffKey = 500, response = 10, groupIndex = 1 };
            QUANT_SINGLE_HIT closer = new QUANT_SINGLE_HIT { qValueKey = 80, rtDiffKey = 100, response = 10, groupIndex = 1 };
            QUANT_SINGLE_HIT larger = new QUANT_SINGLE_HIT { qValueKey = 80, rtDiffKey = 200, response = 50, groupIndex = 1 };
            QUANT_SINGLE_HIT higherGroup = new QUANT_SINGLE_HIT { qValueKey = 80, rtDiffKey = 200, response = 10, groupIndex = 3 };
            QUANT_SINGLE_HIT last = new QUANT_SINGLE_HIT { qValueKey = 80, rtDiffKey = 200, response = 10, groupIndex = 2 };
            List<QUANT_SINGLE_HIT> hits = new List<QUANT_SINGLE_HIT> { last, higherGroup, larger, closer, best };

            hits.Sort(new HitSorter());

            // A higher qValueKey ranks first; on ties a smaller rtDiffKey wins, then a larger
            // response, then a higher groupIndex, so group 3 comes before group 2.
            Assert.Equal(new[] { best, closer, larger, higherGroup, last }, hits);
        }
    }
}
