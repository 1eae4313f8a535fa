/*
 * Record of one integrated peak on a single transition signal, holding its retention time, area,
 * height, start and end times with baselines, status flags, signal-to-noise, symmetry and width.
 * IndividualPeakList holds these records, and the two sorters order them.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class QUANT_INDIV_PEAK
    {
        public QUANT_INDIV_PEAK(double dPrecursorMZ, double dProductMZ)
        {
            // The signal is created here, so a peak built through this constructor starts with a
            // non-null signal for the sorters to compare.
            signal = new MassSpectralSignal(dPrecursorMZ, dProductMZ);
        }

        public uint individual_rt;
        public MassSpectralSignal signal;
        public double raw_area;
        public double height;
        public int starting_time;
        public int ending_time;
        public double starting_baseline;
        public double ending_baseline;
        public double dBaselineStandardDeviation;
        public PeakStatus peakStatus;
        public PeakErrorFlags peakErrorFlags;
        public double m_signalToNoise;
        public string strBaselineDraw;
        bool m_bIsUserSelectedPeak;
        public double m_symmetry;
        public double m_fullWidthHalfMaximum;




        /// <summary>
        /// Plain get and set over a private flag, which is false until assigned.
        /// </summary>
        public bool IsUserSelectedPeak
        {
            get
            {
                return m_bIsUserSelectedPeak;
            }
            set
            {
                m_bIsUserSelectedPeak = value;
            }
        }

    }
}
