using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>
    /// Orders peaks by retention time ascending, then by signal (precursor m/z, then product m/z).
    /// Null peaks or peaks with a null signal are not handled and will throw.
    /// </summary>
    public class Compare1Rt2SigSorter : IComparer<QUANT_INDIV_PEAK>
    {
        public int Compare(QUANT_INDIV_PEAK x, QUANT_INDIV_PEAK y)
        {
            QUANT_INDIV_PEAK p1 = x;
            QUANT_INDIV_PEAK p2 = y;

            if (p1.individual_rt < p2.individual_rt)
                return -1;
            else
            {
                if (p1.individual_rt > p2.individual_rt)
                    return 1;
                else
                    return p1.signal.CompareTo(p2.signal);
            }
        }
    }
}
