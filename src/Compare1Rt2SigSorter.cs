/*
 * Orders individual peaks by ascending retention time. Ties are broken by the signal's own
 * comparison, which ranks by precursor m/z and then by product m/z.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class Compare1Rt2SigSorter : IComparer<QUANT_INDIV_PEAK>
    {
        public int Compare(QUANT_INDIV_PEAK x, QUANT_INDIV_PEAK y)
        {
            if (x.individual_rt < y.individual_rt)
                return -1;
            else
            {
                if (x.individual_rt > y.individual_rt)
                    return 1;
                else
                    return x.signal.CompareTo(y.signal);
            }
        }
    }
}
