using System;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class QUANT_ENVIRONMENT
    {
        /// <summary>
        /// Window values are integers whose meaning depends on the matching type field: percent
        /// when 0, minutes when 1.
        /// </summary>
        public uint refWin = 1000;              // Reference Peak Window and type
        public ushort refWinType = 1;           // 0 = percent, 1 = minutes
        public uint nonRefWin = 500;            // Non Reference Peak Window and type
        public ushort nonRefWinType = 1;        // 0 = percent, 1 = minutes
        public uint corrWin = 1200;             // Correlation peak Window
        public double multiplier = 1.0;         // Area multiplier
        /// <summary>
        /// Version 6 is the default for new environments.
        /// </summary>
        public short internalVersionNum = 6;    // Quant Version of the method (Rev A Index Files are Version 6)
        public bool toScreen = true;            // output to screen
        public bool toPrinter;                  // output to printer
        public bool toFile;                     // output to file
        public string rptFileName = "";         // report file name
        public short outputType;                // report type
        public bool runMethod;                  // Run method as well as report, true = method + report, false = report only
        /// <summary>
        /// One-based: subtract 1 before using it to index a compound array.
        /// </summary>
        public short singleCpndNum = 1;         // index of compound report printed - starts at 1, not 0!
        public string title = "";               // Report title


        public string db_timestamp = "";
        /// <summary>
        /// Holds 200 level slots; entries start null, not empty strings.
        /// </summary>
        public string[] level_id = new string[QDBMS.QUANT_NUM_CALIB_LEVELS];
        public string defUnitsStr = "";
        public double defSampleAmt;
        public bool quantByHeight;
        public CurveFitType defCurveFit;
        public CurveFitWeighting defCurveFitWeight;
        public CurveFitOrigin defCurveFitOrigin;
        /// <summary>
        /// Parallel to level_id: the same index refers to the same calibration level.
        /// </summary>
        public string[] calStdFileName = new string[QDBMS.QUANT_NUM_CALIB_LEVELS];
        public string calStdDirName = "";

        public ushort rteint;
        /// <summary>
        /// Default retention-time radius of 30000, in the same integer time units as the peak
        /// retention times.
        /// </summary>
        public uint rt_radius = 30000;
        public double defIstdConc;

        public string paramFile = "";

        #region QUANT Environment Output Options

        /// <summary>
        /// Summary Report
        /// </summary>
        public const short QUANT_SUMMARY_REP = 0;
        

        /// <summary>
        /// Detailed Report, No Group 
        /// </summary>
        public const short QUANT_DETAILED_NOGR_REP = 1;
       
        
        /// <summary>
        /// Detailed Report
        /// </summary>
        public const short QUANT_DETAILED_REP = 2;
        
        
        /// <summary>
        /// Detailed Report - Single Compound
        /// </summary>
        public const short QUANT_DETAILED_SNGL_REP = 3;
       
       
        /// <summary>
        /// Area Percent Uncalibrated Report
        /// </summary>
        public const short QUANT_AREAPCT_UNCALIB_REP = 4;
        

        #endregion        
    }
}
