using System;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{

    #region /* SubSection */

    /// <summary>
    /// One qualifier ion; mz, rel_response and precursorMZ all start at zero until set.
    /// </summary>
    internal sealed class QUANT_QUALIFIER_ION
    {
        internal double mz;         /* m/z of qualifier ion */
        internal ushort rel_response;   /* relative response of qualifier ion */
        internal double precursorMZ;///< Precursor m/z used to determine the product ion.
    }

    internal sealed class QUANT_TARGET_ADDITIONAL_INFO
    {
        /// <summary>
        /// Empty string, not null, so callers can read it without a null check.
        /// </summary>
        internal string paramFile = "";
    }

    internal sealed class QUANT_QUALIFIER_ADDITIONAL_INFO
    {
        internal string paramFile = "";
        internal ushort pct_uncertain;       /* uncertainty flagging percentage. +/- */
        internal bool areaSum;       /* Specifies if the area under this qualifier is also included in area total  */
            
    }

    // Calibration Level Window
    internal sealed class QUANT_CALIB_LEVEL_INFO
    {
        internal short LevelID;             /* calibration sample level# */
        internal string LevelName = "";     /* calibration level name */
        /// <summary>
        /// -1 marks a level with no concentration yet; a real value of -1 cannot be told apart from
        /// this default.
        /// </summary>
        internal double conc = -1d;             /* concentration of compound */
        internal double response = -1d;         /* response factor (area ratio, etc.) */
        internal ushort avg_counter;        /* how many observations were averaged for the response (e.g. s/noise)*/
        internal bool enabled = true;       /* disable a calibration level to be included in this curve */
        internal string CalibrationSTDFileName = "";  /* calibration STD file name for the level*/
    }

    internal sealed class QUANT_AUX_REPORTING_INFO
    {
        private const int AuxReportRecordCount = 18;
        private const int UserDefinedRecordCount = 3;

        internal string cpndType = "";
        internal string casNo = "";                      /* Cas number */
        internal double[] auxRep;
        internal string msDBname = "";
        internal int entryNo;
        internal string[] userDefString;

        /// <summary>
        /// Fixed-length arrays: auxRep starts as 18 zeros and userDefString as 3 null strings, so
        /// callers must handle null entries.
        /// </summary>
        public QUANT_AUX_REPORTING_INFO(){
            auxRep = new double[AuxReportRecordCount]; 
            userDefString = new string[UserDefinedRecordCount];
        }
    }

    internal sealed class QUANT_TARGET_SIGNAL
    {
        internal double mz;          /* Target Ion M/Z */
        internal double precursorMZ; /* Precursor M/z used to determine the product ion */
        internal UInt32 actual_rt;   /* actual retention time found */

    }

    /// <summary>
    /// One compound entry of a quantitation method. The constructor allocates every sub-record so
    /// no field starts null, except strings set later by callers.
    /// </summary>
    internal sealed class QUANT_CPNDENTRY
    {
        /// <summary>
        /// -1 means the compound has no internal standard; ISTDCmpdRef starts at this value.
        /// </summary>
        public const short NoInternalStandardReference = -1;

        private const int QualifierCount = 10;
        private const int CalibrationLevelCount = 200;

        internal string compound_name = "";

        //
        // Target records
        //
        internal QUANT_TARGET_SIGNAL  target_signal;
        internal ushort rt_win_modifier;
        internal QUANT_TARGET_ADDITIONAL_INFO tgt_addl_info;

        internal QUANT_QUALIFIER_ION[] qualifier_ion;
        internal QUANT_QUALIFIER_ADDITIONAL_INFO[] qual_addl_info;

        // Curve fits 
        internal CurveFitType curvefit_type;
        internal CurveFitWeighting curveFitWeight;
        internal CurveFitOrigin curveFitOrigin;
        internal double dCurveFitOffset ;

        internal QUANT_CALIB_LEVEL_INFO[] calib_level_info;

        internal string units_descriptor = "";
        /// <summary>
        /// Used by callers with ISTDCmpdRef; it defaults to 0 until set.
        /// </summary>
        internal double sampIstdConc ;            /* required istd concentration in sample    */

        // extended reference to the internal std 
        // for compounds that require more than one 
        // such ref.
        internal short ISTDCmpdRef = NoInternalStandardReference;
        internal ushort peakSelectCriterion;     /* criterion for acceptable peaks */

        internal ushort uncert_modifier;

        internal QUANT_AUX_REPORTING_INFO aux;

        internal string refSpecName = "";  // name of the reference compound used for area correction

       internal double areaCorrMz;     // mz defining area correction factor
       internal double areaCorrFactor ; // area correction factor
    
       internal ushort ratioMethod;              // ratio calculation method
       internal bool bTimeRefPeak_;              // specifies if the target has a zero crossing rt
       internal bool bISTDPeak ;                 // targetComponent is an internal standard peak  
       internal bool quantByHeight;              // bool to quantitate by peak height instead of area
       internal double rt_d_left;            // distance to enter timewindow towards left (before) for non concentration peaks
       internal double rt_d_right;           // distance to enter timewindow towards right (after)  for non concentration peaks
       internal ushort maxHits;                   /* Maximum hits for regression   */

        /// <summary>
        /// Building one entry allocates 1 + 1 + 20 + 200 + 1 sub-objects, so creating many entries
        /// costs memory in proportion.
        /// </summary>
        public QUANT_CPNDENTRY(){
            target_signal = new QUANT_TARGET_SIGNAL();
            tgt_addl_info = new QUANT_TARGET_ADDITIONAL_INFO();

            // Qualifier arrays always hold exactly ten non-null entries, and index i of
            // qualifier_ion pairs with index i of qual_addl_info, so both must be resized and
            // filled together.
            qualifier_ion = new QUANT_QUALIFIER_ION[QualifierCount];
            qual_addl_info = new QUANT_QUALIFIER_ADDITIONAL_INFO[QualifierCount];
            for (int qualIndex = 0; qualIndex < QualifierCount; qualIndex++) {
                qualifier_ion[qualIndex] = new QUANT_QUALIFIER_ION();
                qual_addl_info[qualIndex] = new QUANT_QUALIFIER_ADDITIONAL_INFO();
            }

            // Every one of the 200 level slots is filled up front, so index access never returns
            // null; an unused level keeps conc and response at -1 and enabled true.
            calib_level_info = new QUANT_CALIB_LEVEL_INFO[CalibrationLevelCount];
            for (int levelIndex = 0; levelIndex < CalibrationLevelCount; levelIndex++) {
                calib_level_info[levelIndex] = new QUANT_CALIB_LEVEL_INFO();
            }

            aux = new QUANT_AUX_REPORTING_INFO();
        }
    }


    #endregion /* End of SubSection */

}
