using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>
    /// Used to store precursor mz and product mz values for a transition set.
    /// This class is IComparable, which allows the peak lists to be sorted
    /// in preparation for multiple EIC generation, and later for sorted reporting.
    /// </summary>
    public class MassSpectralSignal : IComparable<MassSpectralSignal>
    {
        double m_dPrecursorMZ;
        double m_dProductMZ;

        public MassSpectralSignal(double dPrecursorMZ, double dProductMZ)
        {
            m_dPrecursorMZ = dPrecursorMZ;
            m_dProductMZ = dProductMZ;
        }

        public double GetPrecursorMZ()
        {
            return m_dPrecursorMZ;
        }

        public double GetProductMZ()
        {
            return m_dProductMZ;
        }

        /// <summary>
        /// Orders by precursor m/z, then by product m/z. Comparison is exact on doubles, so values
        /// differing by rounding sort as distinct. Passing null throws.
        /// </summary>
        public int CompareTo(MassSpectralSignal other)
        {
            // With NaN in either value both tests are false, so it falls through and may report
            // equal, which can break sort consistency.
            if (m_dPrecursorMZ > other.m_dPrecursorMZ)
                return 1;
            else if (m_dPrecursorMZ < other.m_dPrecursorMZ)
                return -1;
            else    // precursor mz values are the same, now check product mz values
            {
                if (m_dProductMZ > other.m_dProductMZ)
                    return 1;
                else if (m_dProductMZ < other.m_dProductMZ)
                    return -1;
                else    // both transition sets are the same, report as equal!
                    return 0;
            }
        }
    }
}
