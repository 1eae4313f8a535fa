/*
 * Orders individual peaks by signal first (precursor m/z, then product m/z, both ascending), then
 * by ascending retention time, so peaks of one transition come together in time order.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class Compare1Sig2RtSorter : IComparer<QUANT_INDIV_PEAK>
    {
        public int Compare(QUANT_INDIV_PEAK x, QUANT_INDIV_PEAK y)
        {
            int nSignalSort = x.signal.CompareTo(y.signal);
            // Retention time decides the order only when both m/z values match.
            if (nSignalSort != 0)
                return nSignalSort;
            else
            {
                if (x.individual_rt < y.individual_rt)
                    return -1;
                else
                {
                    if (x.individual_rt > y.individual_rt)
                        return 1;
                    else
                        return 0;
                }
            }
        }
    }
}
