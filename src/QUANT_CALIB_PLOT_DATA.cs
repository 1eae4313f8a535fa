using System.Linq;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>
    /// Data structure to hold a single curve information.  Parameter keys, weighting
    /// enums, the curve fit parameters from the regression, points to plot,...
    /// </summary>
    public class QUANT_CALIB_PLOT_DATA
    {
        /// <summary>
        /// Arrays are sized 201 to match the level slots used elsewhere; index by level, not by
        /// point count.
        /// </summary>
        public QUANT_CALIB_PLOT_DATA()
        {
            Abscissa = new double[201];
            Ordinate = new double[201];
            // Flags which calibration level slots hold data for this compound; unused slots stay
            // false.
            m_bLevelInUseForCompound = new bool[201];
        }


        public CurveFitType plottype;
        public CurveFitWeighting usWeightType;
        public string compound_name;
        public double[] Abscissa;
        public double[] Ordinate;
        public bool[] m_bLevelInUseForCompound;
        public CurveFitStatus m_curveFitStatus;
        public double unknownAbs;
        public double unknownOrd;
        public double rho;
        public bool internalStdPlot;
        public string equation;
    }
}
