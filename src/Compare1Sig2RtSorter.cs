using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>
    /// Orders peaks by signal first, then by retention time ascending, so peaks of the same
    /// transition end up adjacent and in time order.
    /// </summary>
    public class Compare1Sig2RtSorter : IComparer<QUANT_INDIV_PEAK>
    {
        public int Compare(QUANT_INDIV_PEAK x, QUANT_INDIV_PEAK y)
        {
            QUANT_INDIV_PEAK p1 = x;
            QUANT_INDIV_PEAK p2 = y;

            // Signal comparison dominates; retention time is only consulted when both m/z values
            // match exactly.
            int nSignalSort = p1.signal.CompareTo(p2.signal);
            if (nSignalSort != 0)
                return nSignalSort;
            else
            {
                if (p1.individual_rt < p2.individual_rt)
                    return -1;
                else
                {
                    if (p1.individual_rt > p2.individual_rt)
                        return 1;
                    else
                        return 0;
                }
            }
        }
    }
}
