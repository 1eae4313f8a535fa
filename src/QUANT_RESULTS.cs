using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>
    /// Data structure to hold compound specific results.
    /// </summary>
    public class QUANT_RESULTS
    {
        /// <summary>
        /// Fixed sizes: 10 qualifier slots and 200 response-factor levels; primaryHit is never null
        /// after construction.
        /// </summary>
        public QUANT_RESULTS()
        {
            qualifierModified = new ManualIntegrationState[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qual_ratio_lo = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            qual_ratio_hi = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            rf = new double[QDBMS.QUANT_NUM_CALIB_LEVELS];
            primaryHit = new QUANT_SINGLE_HIT();
        }

        #region QUANT Manual Integration Options
        /// <summary>
        /// No peak manually integrated
        /// </summary>
        public const short QUANT_MI_NONE = 0;

        /// <summary>
        /// Manual Integration to this compound only
        /// </summary>
        public const short QUANT_MI_DIRECT = 1;

        /// <summary>
        /// Manual Integration to the Internal Standard
        /// </summary>
        public const short QUANT_MI_ISTD = 2;

        /// <summary>
        /// Manual Integration to this compound and the Internal Standard
        /// </summary>
        public const short QUANT_MI_DIRECT_AND_ISTD = 3;
        #endregion

        #region Sample and Cpnd Identification Flags
        /// <summary>
        /// Compound Ident State
        /// </summary>
        public const ushort QUANT_NOIDENT = 0;

        /// <summary>
        /// Identified but the qualifiers failed.
        /// </summary>
        public const ushort QUANT_IDENTNOQUAL = 1;

        /// <summary>
        /// Identified and the qualifiers passed.
        /// </summary>
        public const ushort QUANT_IDENTQUAL = 2;
        #endregion

        public ManualIntegrationState modified;
        public uint cpnd_rt_range_lo;
        public uint cpnd_rt_range_hi;
        public double[] qual_ratio_lo;
        public double[] qual_ratio_hi;
        public ManualIntegrationState[] qualifierModified;
        public double rho;
        public CurveFitStatus m_curveFitStatus;
        public double[] rf;
        public double istdResponse;
        public short istdCpndLocation;

        public uint adjustedExpRt;
        /// <summary>
        /// nTotalHits counts all candidate hits; primaryHitNumber selects the one copied into
        /// primaryHit.
        /// </summary>
        public ushort nTotalHits;
        public ushort primaryHitNumber;
        /// <summary>
        /// A snapshot of the chosen hit; changing the hit list afterwards does not update it.
        /// </summary>
        public QUANT_SINGLE_HIT primaryHit; // one hit, not the whole list
    }
}
