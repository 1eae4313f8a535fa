/*
 * Record of one candidate hit for a found peak. It holds the target's response, amounts, timing
 * and baselines, plus parallel per-qualifier arrays. The constructor allocates every qualifier
 * array with QDBMS.QUANT_NUM_QUALIFIER_IONS entries, so all of them share one length and can be
 * indexed together. HitSorter ranks hits by qValueKey, rtDiffKey, response and groupIndex.
 * QUANT_RESULTS keeps one hit as its primary hit.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>
    /// Data structure to hold a single hit for a found peak, including qualifier data.
    /// </summary>
    public class QUANT_SINGLE_HIT
    {
        /// <summary>
        /// Non-array fields keep their defaults of zero, false or null, so strBaselineDraw starts
        /// out null.
        /// </summary>
        public QUANT_SINGLE_HIT()
        {
            qualifier_resp = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifier_rt = new uint[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifier_st_bl = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifier_end_bl = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifier_st_time = new uint[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifier_end_time = new uint[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifierResponseArea = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifierResponseHeight = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifierBaselineStandardDeviation = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifierPeakErrorFlags = new PeakErrorFlags[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifierPeakStatus = new PeakStatus[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifierSignalToNoise = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifierPeakSymmetry = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qualifierFullWidthHalfMaximum = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
        }

        public ushort identified;
        public bool qdel;
        public uint group_rt;
        public uint tgt_rt;
        /// <summary>
        /// Third HitSorter key: when qValueKey and rtDiffKey tie, the larger response ranks
        /// earlier.
        /// </summary>
        public double response;
        public double responseArea;
        public double responseHeight;
        public double determined_amt;
        /// <summary>
        /// Indexed per qualifier ion, like the other qualifier arrays allocated in the constructor.
        /// </summary>
        public double[] qualifier_resp;
        public uint[] qualifier_rt;
        public double amtRatio;
        public double respRatio;
        public int starting_time;
        public int ending_time;
        public double starting_baseline;
        public double ending_baseline;

        /// <summary>
        /// HitSorter's first key: a larger value places the hit earlier in the list.
        /// </summary>
        public ushort qValueKey;
        /// <summary>
        /// Second HitSorter key: when qValueKey values are equal, the smaller value comes first.
        /// </summary>
        public uint rtDiffKey;
        public uint m_uiTrueRetentionTimeDifference;

        public double areaCorrResp;
        /// <summary>
        /// Last tie-breaker in HitSorter: the larger index ranks earlier.
        /// </summary>
        public ushort groupIndex;
        public ushort qValueComputed;
        public double[] qualifier_st_bl;
        public double[] qualifier_end_bl;
        public uint[] qualifier_st_time;
        public uint[] qualifier_end_time;
        public double[] qualifierResponseArea;
        public double[] qualifierResponseHeight;

        /// <summary>
        /// Target-level peak quality values. The qualifier arrays further down hold the same kinds
        /// of values per qualifier ion.
        /// </summary>
        public double dBaselineStandardDeviation;
        public PeakStatus peakStatus;
        public PeakErrorFlags peakErrorFlags;
        public double peakSymmetry;
        public double peakFullWidthHalfMaximum;

        public double[] qualifierBaselineStandardDeviation;
        public PeakErrorFlags[] qualifierPeakErrorFlags;
        public PeakStatus[] qualifierPeakStatus;

        public double dTargetSignalToNoise;
        public double[] qualifierSignalToNoise;
        public double[] qualifierPeakSymmetry;
        public double[] qualifierFullWidthHalfMaximum;


        public string strBaselineDraw;

        /// <summary>
        /// Backing field for ForcedPrimaryHit, which is false until set.
        /// </summary>
        bool m_bUserForcedPrimaryHit;   


        public bool ForcedPrimaryHit
        {
            get
            {
                return m_bUserForcedPrimaryHit;
            }
            set
            {
                m_bUserForcedPrimaryHit = value;
            }
        }
    }
}
