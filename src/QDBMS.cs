/*
 * Holds one compound's quantitation settings at a time in an in-memory entry and copies them
 * between that entry and the rows of a QuantitationDataSet, together with calibration levels,
 * qualifier ions and peak results. The per-compound accessors begin with CheckCurrentCompoundId,
 * which writes the current entry back to its row if a setter marked it dirty and then loads the
 * requested compound. Two entry slots are kept, one for the last target compound and one for the
 * last internal-standard compound, and m_cpndentry points at the one in use. Rows are found with
 * batch and sample ids of -1; times are minutes in rows and rounded milliseconds in entries and
 * results.
 */
using System;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
	/// <summary>
	/// Reads and writes one compound at a time through a cached entry; the shared QUANT_ENVIRONMENT
	/// in m_qe collects window settings from the constructor and the integrator choice from each
	/// load.
	/// </summary>
	public class QDBMS
	{
		// Define various constants.
		public const short QUANT_NUM_CALIB_LEVELS = 200;
		/// <summary>
		/// Number of qualifier slots walked by MakeNullRecord and by FillTargetCompoundRow when it
		/// adds new qualifier rows.
		/// </summary>
		public const short QUANT_NUM_QUALIFIER_IONS = 10;

        /// <summary>
        /// SpecialEntryCount counts only QUANT_TIMEREF and QUANT_ISTD, and the peak-selection codes
        /// saved by FillTargetCompoundRow reuse QUANT_ANY, QUANT_TIMEREF and QUANT_SELECT.
        /// </summary>
        public const ushort QUANT_ANY = 0;
        public const ushort QUANT_TIMEREF = 1;
        public const ushort QUANT_ISTD = 2;
        public const ushort QUANT_SELECT = 3;

		/// <summary>
		/// Sentinel for an empty calibration slot: a level counts as present only when neither its
		/// response nor its concentration equals -1, and LevelIdToLevelIndex treats a slot with
		/// both at -1 as free.
		/// </summary>
		public const double QUANT_NULL_RESPONSE = -1;
		public const double QUANT_NULL_CONC = -1;

		/// <summary>
		/// The constructor stores QUANT_RELATIVE as the window type for windows given in minutes
		/// and QUANT_ABSOLUTE for percent; as an uncertainty mode, QUANT_ABSOLUTE is saved as
		/// Absolute and anything else as Percent.
		/// </summary>
		public const ushort QUANT_RELATIVE = 0; //rtwindow percent or minutes
		public const ushort QUANT_ABSOLUTE = 1;

		/// <summary>
		/// Values of rt_win_modifier: FillTargetCompoundRow saves 0 as Minutes and every other
		/// value as Percent, and MakeNullRecord defaults to minutes.
		/// </summary>
		public const ushort QUANT_MINUTES = 0; //rtwindow units
		public const ushort QUANT_PERCENT = 1;

		public const ushort QUANT_EXTENDED_AREA = 0; //AreaSubtractionMethod
		public const ushort QUANT_NO_SUBTRACTION = 1;
		public const ushort QUANT_LOW_FIRST_LAST = 2;
		public const ushort QUANT_AVG_FIRST_LAST = 3;

        /// <summary>
        /// Default hit count placed in maxHits by MakeNullRecord.
        /// </summary>
        public const ushort QUANT_DEFAULT_QHITS_MAX = 9;

		public const ushort QUANT_CLOSE_RT = 0; //peak selection
		public const ushort QUANT_CLOSE_RT_QUAL = 1;
		public const ushort QUANT_GREATEST_RESP = 2;
		public const ushort QUANT_GREATEST_QVALUE = 3;
		public const ushort QUANT_REPORTALL = 4;

		/// <summary>
		/// Backing data set; loads and saves go through its TargetCompound, Calibration,
		/// TargetQualifier and Peak tables.
		/// </summary>
		internal QuantitationDataSet m_qds;
		/// <summary>
		/// Points at either m_target_cpndentry or m_istd_cpndentry; the per-compound getters and
		/// setters read and write through it, and FillTargetCompoundRow saves from it.
		/// </summary>
		private QUANT_CPNDENTRY m_cpndentry;
		private QUANT_CPNDENTRY m_target_cpndentry;
		/// <summary>
		/// Cache slot for the last ISTD compound loaded; loading a target that has a related ISTD
		/// also overwrites this slot's calibration levels with that ISTD's levels.
		/// </summary>
		private QUANT_CPNDENTRY m_istd_cpndentry;
		/// <summary>
		/// Set by the setters and cleared only at the end of LoadCompoundEntryFromCompoundRow;
		/// while it is set, switching compounds or calling InsertEntry first writes the current
		/// entry to its row.
		/// </summary>
		private bool m_bDirty;
		/// <summary>
		/// Shared settings: window values from the constructor, defaults used by MakeNullRecord,
		/// the integrator flag set on each load and the timestamp.
		/// </summary>
		internal QUANT_ENVIRONMENT m_qe;

		/// <summary>
		/// Creates an empty data set; the constructor uses it when given null.
		/// </summary>
		public static QuantitationDataSet NewQuantitationDataSet()
		{
			return new QuantitationDataSet();
		}

		/// <summary>
		/// These three ids start at int.MaxValue, which no short id can equal, so the first request
		/// for any compound misses both cache slots and loads from the data set.
		/// </summary>
		private int m_CurrentCompoundId = int.MaxValue;
		private int m_targetCompoundId = int.MaxValue;
		private int m_istdCompoundId = int.MaxValue;

		/// <summary>
		/// A null data set is replaced by a new empty one, and the target slot starts as the
		/// current entry.
		/// </summary>
		public QDBMS(QuantitationDataSet qds)
		{
			m_qds = qds;

			if (m_qds == null)
			{
				m_qds = NewQuantitationDataSet();
			}

			m_target_cpndentry = new QUANT_CPNDENTRY();
			m_istd_cpndentry = new QUANT_CPNDENTRY();
			m_cpndentry = m_target_cpndentry;

			m_qe = new QUANT_ENVIRONMENT();

			// Window settings are read only when the data set carries extended properties; the
			// code then reads all five keys.
			if (m_qds.ExtendedProperties.Count > 0)
			{
				var correlationWindow = Convert.ToUInt16(m_qds.ExtendedProperties["CorrelationWindow"], System.Globalization.CultureInfo.InvariantCulture);

				// A zero correlation window leaves the environment's existing value in place.
				if (correlationWindow != 0)
				{
					m_qe.corrWin = correlationWindow;
				}

				var refWinUnits = (RTRecognitionWindowUnits)m_qds.ExtendedProperties["ReferenceWindowPercentOrMinutes"];
				double refWindow = Convert.ToDouble(m_qds.ExtendedProperties["ReferenceWindow"], System.Globalization.CultureInfo.InvariantCulture);

				// A zero window leaves the reference window settings unchanged. In minutes it is
				// kept as milliseconds with type QUANT_RELATIVE, e.g. 0.5 min gives 30000; in
				// percent it is kept in hundredths with type QUANT_ABSOLUTE, e.g. 2.5 % gives 250.
				// The scaled value must fit a ushort, up to 65535, which is about 1.09 minutes.
				if (0 != refWindow)
				{
					if (refWinUnits == RTRecognitionWindowUnits.Minutes)
					{
						m_qe.refWinType = QUANT_RELATIVE;
						m_qe.refWin = (ushort)Math.Round(refWindow * 60000);
					}
					else if (RTRecognitionWindowUnits.Percent == refWinUnits)
					{
						m_qe.refWinType = QUANT_ABSOLUTE;
						m_qe.refWin = (ushort)Math.Round(refWindow * 100);
					}
				}

				var nonRefWinUnits = (RTRecognitionWindowUnits)m_qds.ExtendedProperties["NonReferenceWindowPercentOrMinutes"];
				double nonRefWindow = Convert.ToDouble(m_qds.ExtendedProperties["NonReferenceWindow"], System.Globalization.CultureInfo.InvariantCulture);

				// Same conversion for the non-reference window, e.g. 0.2 min gives 12000 and 10 %
				// gives 1000.
				if (0 != nonRefWindow)
				{
					if (nonRefWinUnits == RTRecognitionWindowUnits.Minutes)
					{
						m_qe.nonRefWinType = QUANT_RELATIVE;
						m_qe.nonRefWin = (ushort)Math.Round(nonRefWindow * 60000);
					}
					else if (RTRecognitionWindowUnits.Percent == nonRefWinUnits)
					{
						m_qe.nonRefWinType = QUANT_ABSOLUTE;
						m_qe.nonRefWin = (ushort)Math.Round(nonRefWindow * 100);
					}
				}
			}
		}

		/// <summary>
		/// True when the compound names an ISTD other than itself; this compound is left loaded.
		/// </summary>
		public bool IsIstdAnalyte(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			short piRelatedIstdCpndNum;
			return GetRelatedIstdCpndNum(compoundId, out piRelatedIstdCpndNum);
		}

		/// <summary>
		/// Reads the flag loaded from the row's ISTDFlag column.
		/// </summary>
		public bool IsIstd(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.bISTDPeak;
		}

		/// <summary>
		/// Nothing happens if the id is already current. Otherwise a dirty entry is saved under the
		/// old id before GetCompoundNumber replaces it; since PutCompoundNumber saves whatever
		/// entry is current, reversing the two calls would write the new compound's data into the
		/// old compound's row.
		/// </summary>
		private void CheckCurrentCompoundId(short compoundID)
		{
			if (m_CurrentCompoundId != compoundID)
			{
				if (m_bDirty)
				{
					PutCompoundNumber((short)m_CurrentCompoundId);
				}
				GetCompoundNumber(compoundID);
			}
		}

		public bool IsTimeReference(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.bTimeRefPeak_;
		}

		/// <summary>
		/// Setters change only the cached entry and mark it dirty; the row is updated when another
		/// compound is requested, or by PutCompoundNumber or UpdateEntry.
		/// </summary>
		public void SetTimeReference(short compoundId, bool bTimeReference)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.bTimeRefPeak_ = bTimeReference;
			m_bDirty = true;
		}

		/// <summary>
		/// Retention time in milliseconds, loaded as the row's minutes times 60000 rounded, e.g.
		/// 5.25 min gives 315000.
		/// </summary>
		public uint GetTargetRTMsec(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.target_signal.actual_rt;
		}

		public void SetTargetRTMsec(short compoundId, uint ulTargetRTMsec)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.target_signal.actual_rt = ulTargetRTMsec;
			m_bDirty = true;
		}

		public string GetCompoundName(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.compound_name;
		}

		public void SetCompoundName(short compoundId, string name)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.compound_name = name;
			m_bDirty = true;
		}

		/// <summary>
		/// A slot counts only if it is enabled and neither value is the -1 sentinel. A level whose
		/// row had a null response was loaded with response 0.0, so it still counts.
		/// </summary>
		public bool LevelInfoExists(short compoundId, ushort usLevelNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			if (usLevelNo0Based < QUANT_NUM_CALIB_LEVELS)
			{
				if ((m_cpndentry.calib_level_info[usLevelNo0Based].response != QUANT_NULL_RESPONSE) && 
					(m_cpndentry.calib_level_info[usLevelNo0Based].conc != QUANT_NULL_CONC) &&
					m_cpndentry.calib_level_info[usLevelNo0Based].enabled)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Out-of-range indexes return 0.0, while in-range empty slots return the -1 sentinel.
		/// </summary>
		public double GetLevelResponse(short compoundId, ushort usLevelNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			if (usLevelNo0Based < QUANT_NUM_CALIB_LEVELS)
			{
				return m_cpndentry.calib_level_info[usLevelNo0Based].response;
			}
			else
			{
				return 0.0;
			}
		}

		/// <summary>
		/// An out-of-range index is ignored but still marks the entry dirty, unlike
		/// SetLevelConcentration, which marks it only for an in-range index.
		/// </summary>
		public void SetLevelResponse(short compoundId, ushort usLevelNo0Based, double dResp)
		{
			CheckCurrentCompoundId(compoundId);
			if (usLevelNo0Based < QUANT_NUM_CALIB_LEVELS)
			{
				m_cpndentry.calib_level_info[usLevelNo0Based].response = dResp;
			}
			m_bDirty = true;
		}

		public double GetLevelConcentration(short compoundId, ushort usLevelNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			if (usLevelNo0Based < QUANT_NUM_CALIB_LEVELS)
			{
				return m_cpndentry.calib_level_info[usLevelNo0Based].conc;
			}
			else
			{
				return 0.0;
			}

		}

		public void SetLevelConcentration(short compoundId, ushort usLevelNo0Based, double dConc)
		{
			CheckCurrentCompoundId(compoundId);
			if (usLevelNo0Based < QUANT_NUM_CALIB_LEVELS)
			{
				m_cpndentry.calib_level_info[usLevelNo0Based].conc = dConc;
				m_bDirty = true;
			}
		}

		/// <summary>
		/// No range check here: the index goes straight into the level array, so a value past its
		/// end throws IndexOutOfRangeException.
		/// </summary>
		public ushort GetLevelAverageCount(short compoundId, ushort usLevelNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.calib_level_info[usLevelNo0Based].avg_counter;
		}

		public void SetLevelAverageCount(short compoundId, ushort usLevelNo0Based,
											ushort usAverageCount)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.calib_level_info[usLevelNo0Based].avg_counter = usAverageCount;
			m_bDirty = true;
		}

		/// <summary>
		/// Each slot in order is tested for a matching id first and then, when creating, for being
		/// empty, so the first empty slot before any match is claimed and given levelId. Claiming a
		/// slot does not mark the entry dirty. Example: with slot 0 holding id 4 and slot 1 empty,
		/// asking for 4 returns 0 and asking for 9 with bCreateAlways returns 1. When no slot
		/// qualifies, IndexOutOfRangeException is thrown with a message naming which case failed.
		/// </summary>
		public ushort LevelIdToLevelIndex(short compoundId, short levelId, bool bCreateAlways)
		{
			CheckCurrentCompoundId(compoundId);
			for (ushort i = 0; i < QUANT_NUM_CALIB_LEVELS; ++i)
			{
				// If level id matches, return it
				if (m_cpndentry.calib_level_info[i].LevelID == levelId)
				{
					return i;
				}
				
				// If we're creating a new calib level, check to see if level is empty
				if (bCreateAlways &&
					(m_cpndentry.calib_level_info[i].conc == QUANT_NULL_CONC &&
					m_cpndentry.calib_level_info[i].response == QUANT_NULL_RESPONSE))
				{
					// If level is empty, set level id and return this as the new index
					m_cpndentry.calib_level_info[i].LevelID = levelId;
					return i;
				}
			}
			throw new IndexOutOfRangeException(bCreateAlways ? "out of room for new levels" : "calib level does not exist");
		}

		public ushort GetMaxHitsToReport(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			// Loaded from the row's MaximumNumberOfHits column.
			return m_cpndentry.maxHits;
		}

		public void SetMaxHitsToReport(short compoundId, ushort maxHitsToReport)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.maxHits = maxHitsToReport;
			m_bDirty = true;
		}

		public CurveFitType GetCurveFitType(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.curvefit_type;
		}

		/// <summary>
		/// With bSuppressSetDirtyFlag true the value changes only in the cache; it reaches the row
		/// only if a later setter marks the entry dirty before the compound is switched, or if
		/// PutCompoundNumber is called.
		/// </summary>
		public void SetCurveFitType(short compoundId, CurveFitType curveFitType, bool bSuppressSetDirtyFlag)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.curvefit_type = curveFitType;
			if (!bSuppressSetDirtyFlag)
			{
				m_bDirty = true;
			}
		}

		public CurveFitWeighting GetCurveWeightType(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.curveFitWeight;
		}

		public void SetCurveWeightType(short compoundId, CurveFitWeighting curveWeightType, bool bSuppressSetDirtyFlag)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.curveFitWeight = curveWeightType;
			if (!bSuppressSetDirtyFlag)
			{
				m_bDirty = true;
			}
		}

		public CurveFitOrigin GetCurveOriginType(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.curveFitOrigin;
		}

		public void SetCurveOriginType(short compoundId, CurveFitOrigin curveOriginType, bool bSuppressSetDirtyFlag)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.curveFitOrigin = curveOriginType;
			if (!bSuppressSetDirtyFlag)
			{
				m_bDirty = true;
			}
		}

		public QUANT_ENVIRONMENT GetEnv()
		{
			return m_qe;
		}
			
		/// <summary>
		/// When a related ISTD exists it is left loaded as the current compound and its id
		/// returned; otherwise the requested compound stays loaded and NoInternalStandardReference
		/// is returned. The reference is read twice, once by IsIstdAnalyte and again for the out
		/// value.
		/// </summary>
		public short GetRelatedIstd(short compoundId)
		{
			short retRelatedIstdCpndNum = QUANT_CPNDENTRY.NoInternalStandardReference;
			short relatedIstdCpndNum;
			if (IsIstdAnalyte(compoundId) && GetRelatedIstdCpndNum(compoundId, out relatedIstdCpndNum))
			{
				CheckCurrentCompoundId(relatedIstdCpndNum);
				retRelatedIstdCpndNum = relatedIstdCpndNum;
			}

			return retRelatedIstdCpndNum;
		}

		public double GetSampleIstdConc(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			// Loaded from the row's ISTDConcentration column, with null read as 0.0.
			return m_cpndentry.sampIstdConc;
		}

		public void SetSampleIstdConc(short compoundId, double dIstdConc)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.sampIstdConc = dIstdConc;
			m_bDirty = true;
		}

		public ushort GetPeakSelectCriterion(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			// Stored as the numeric value of the PeakSelectionCriterion name parsed from the row,
			// 0 when the column is null.
			return m_cpndentry.peakSelectCriterion;
		}

		public void SetPeakSelectCriterion(short compoundId, ushort peakSelectCriterion)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.peakSelectCriterion = peakSelectCriterion;
			m_bDirty = true;
		}

		/// <summary>
		/// Gets the left and right bounds for RT recognition window
		/// </summary>
		/// <param name="compoundId"></param>
		/// <param name="leftBound"></param>
		/// <param name="rightBound"></param>
		public void GetRetentionTimeBounds(short compoundId, out uint leftBound, out uint rightBound)
		{
			CheckCurrentCompoundId(compoundId);
            // The bounds come from QuantEngine using the cached centre time in milliseconds, the
            // two deltas and the unit flag; this method only loads the compound and passes the
            // values on.
            QuantEngine.qutil_GetRtBounds(m_cpndentry.target_signal.actual_rt, //retention time center
                                          m_cpndentry.rt_d_left, //left window (minutes if percent is 0)
                                          m_cpndentry.rt_d_right, //right window (minutes if percent is 0)
                                          m_cpndentry.rt_win_modifier, //0 is minutes, 1 is percent
                                          out leftBound, //left bound of RT window
                                          out rightBound); //right bound of RT window

		}

		/// <summary>
		/// A qualifier slot is treated as empty when its m/z is exactly 0.0, the value unused slots
		/// receive on load.
		/// </summary>
		public bool QualifierExists(short compoundId, ushort usQualNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			return (m_cpndentry.qualifier_ion[usQualNo0Based].mz != 0.0);
		}

		/// <summary>
		/// Relative responses are kept as parts per thousand, e.g. a stored 456 returns 0.456.
		/// </summary>
		public double GetQualifierRelResp(short compoundId, ushort usQualNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			return (m_cpndentry.qualifier_ion[usQualNo0Based].rel_response)/1000.0;
		}

		/// <summary>
		/// The index is a short here, unlike the other qualifier accessors, so
		/// RecalibrateQualifierRatios can pass its loop counter. The ratio is clamped to 0..60 and
		/// rounded to parts per thousand.
		/// </summary>
		public void SetQualifierRelResp(short compoundId, short iQualNo0Based, double dRelResp)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.qualifier_ion[iQualNo0Based].rel_response = ConvertTo16BitPartsPerThousand(dRelResp);
			m_bDirty = true;
		}

		/// <summary>
		/// Internal, used to get target mz and also get precursor mz
		/// </summary>
		/// <param name="compoundId"></param>
		/// <param name="dPrecursorMZ"></param>
		/// <returns></returns>
		internal double GetTargetMz(short compoundId, out double dPrecursorMZ)
		{
			CheckCurrentCompoundId(compoundId);
			dPrecursorMZ = m_cpndentry.target_signal.precursorMZ;
			return m_cpndentry.target_signal.mz;
		}

		/// <summary>
		/// Used to set target mz and also set precursor mz
		/// </summary>
		/// <param name="compoundId"></param>
		/// <param name="mz"></param>
		/// <param name="dPrecursorMZ"></param>
		internal void SetTargetMz(short compoundId, double mz, double dPrecursorMZ)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.target_signal.mz = mz;
			m_cpndentry.target_signal.precursorMZ = dPrecursorMZ;
			m_bDirty = true;
		}

		public bool IsQuantitatedByHeight(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.quantByHeight;
		}

		public void SetQuantByHeight(short compoundId, bool bQuantByHeight)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.quantByHeight = bQuantByHeight;
			m_bDirty = true;
		}

		public ushort GetQualifierRatioMethod(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.ratioMethod;
		}

		public void SetQualifierRatioMethod(short compoundId, ushort uiQualifierRatioMethod)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.ratioMethod = uiQualifierRatioMethod;
			m_bDirty = true;
		}

		public bool UsesAreaCorrection(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			// Area correction counts as in use whenever its m/z is non-zero; a null column loads
			// as 0.0, so it reads as off.
			return (0.0 != m_cpndentry.areaCorrMz);
		}

		/// <summary>
		/// Internal, used to get qualifier mz and also get precursor mz
		/// </summary>
		/// <param name="compoundId"></param>
		/// <param name="usQualNo0Based"></param>
		/// <param name="dPrecursorMZ"></param>
		/// <returns></returns>
		internal double GetQualifierMz(short compoundId, ushort usQualNo0Based, out double dPrecursorMZ)
		{
			CheckCurrentCompoundId(compoundId);
			dPrecursorMZ = m_cpndentry.qualifier_ion[usQualNo0Based].precursorMZ;
			return m_cpndentry.qualifier_ion[usQualNo0Based].mz;
		}

		/// <summary>
		/// Internal, this lets us set the qualifier mz values (mz along with precursor mz)
		/// </summary>
		/// <param name="compoundId"></param>
		/// <param name="usQualNo0Based"></param>
		/// <param name="mz"></param>
		/// <param name="dPrecursorMZ"></param>
		internal void SetQualifierMz(short compoundId, ushort usQualNo0Based, double mz, double dPrecursorMZ)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.qualifier_ion[usQualNo0Based].mz = mz;
			m_cpndentry.qualifier_ion[usQualNo0Based].precursorMZ = dPrecursorMZ;
			m_bDirty = true;
		}

		public bool IsQualifierAreaSummed(short compoundId, ushort usQualNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.qual_addl_info[usQualNo0Based].areaSum;
		}

		public void SetQualifierAreaSummed(short compoundId, ushort usQualNo0Based, bool areaSum)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.qual_addl_info[usQualNo0Based].areaSum = areaSum;
			m_bDirty = true;
		}

		public string GetQualifierIntegrationParameterFile(short compoundId, ushort usQualNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.qual_addl_info[usQualNo0Based].paramFile;
		}

		public void SetQualifierIntegrationParameterFile(short compoundId, ushort usQualNo0Based, string paramFile)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.qual_addl_info[usQualNo0Based].paramFile = paramFile;
			m_bDirty = true;
		}

		public bool IsQuantitatedWithTIC(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
            return 0.0 == m_cpndentry.target_signal.mz;
		}

		internal double GetAreaCorrectionMz(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.areaCorrMz;
		}

		internal void SetAreaCorrectionMz(short compoundId, double areaCorrMz)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.areaCorrMz = areaCorrMz;
			m_bDirty = true;
		}

		public double GetAreaCorrectionFactor(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			// Read-only here: the factor comes from the row's AreaCorrectionFactor, null read as
			// 0.0, and FillTargetCompoundRow writes it back unchanged.
			return m_cpndentry.areaCorrFactor;
		}


		public double GetQualifierPctUncertainty(short compoundId, ushort usQualNo0Based)
		{
			CheckCurrentCompoundId(compoundId);
			// pct_uncertain is kept in parts per thousand of a fraction, so the default 200
			// returns 0.2, i.e. 20 %.
			return m_cpndentry.qual_addl_info[usQualNo0Based].pct_uncertain/1000.0;
		}

		/// <summary>
		/// The value is a fraction, clamped to 0..60 before scaling; e.g. 0.15 stores 150 and is
		/// saved to the row as 15.0.
		/// </summary>
		public void SetQualifierPctUncertainty(short compoundId, ushort usQualNo0Based, double dPercentUncertainty)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.qual_addl_info[usQualNo0Based].pct_uncertain = ConvertTo16BitPartsPerThousand(dPercentUncertainty);
			m_bDirty = true;
		}

		public ushort GetQualifierUncertaintyType(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			return m_cpndentry.uncert_modifier;
		}

		public void SetQualifierUncertaintyType(short compoundId, ushort qualifierUncertaintyType)
		{
			CheckCurrentCompoundId(compoundId);
			m_cpndentry.uncert_modifier = qualifierUncertaintyType;
			m_bDirty = true;
		}

		public bool UsesLinearCurveFit(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			// Both Linear and LinearThroughOrigin count as linear.
			return m_cpndentry.curvefit_type == CurveFitType.Linear || CurveFitType.LinearThroughOrigin == m_cpndentry.curvefit_type;
		}


		public double GetUserDefinedScalar(short compoundId, ushort iIndex1Based)
		{
			CheckCurrentCompoundId(compoundId);
			// The index is 1-based: 1 reads auxRep[0], and 8 and 9 read slots 7 and 8, which load
			// from the isotopic dilution columns. An index of 0 becomes -1 and throws.
			return m_cpndentry.aux.auxRep[(iIndex1Based - 1)];
		}

		public void SetUserDefinedScalar(short compoundId, ushort iIndex1Based, double dValue)
		{
			CheckCurrentCompoundId(compoundId);
			// Unlike the other setters this one leaves the dirty flag alone, so the value is
			// written only if the entry is saved for another reason; of the aux slots only 7 and 8
			// are saved.
			m_cpndentry.aux.auxRep[(iIndex1Based - 1)] = dValue;
		}

		internal double GetBlankOffset(short compoundId)
		{
			CheckCurrentCompoundId(compoundId);
			// Blank response offset; ISTD loads skip it, so the slot keeps whatever value it held
			// before.
			return m_cpndentry.dCurveFitOffset;
		}

		/// <summary>
		/// Count entries of a certain cpndType that exist in the database.
		/// </summary>
		/// <param name="cpndType"></param>
		/// <returns></returns>
		public ushort SpecialEntryCount(ushort cpndType)
		{
			short i;
			ushort entryCount = 0;

			// Each row is visited in table order. For QUANT_TIMEREF and QUANT_ISTD each compound
			// is loaded through IsTimeReference or IsIstd, which saves a dirty entry first and
			// leaves the last tested compound loaded; any other cpndType loads nothing and returns
			// 0.
			var indexSize = m_qds.TargetCompound.Rows.Count;
			for (i = 0; i < indexSize; i++)
			{
				var compoundId = (short)GetCompoundIdByIndex(i);
				if ((cpndType == QDBMS.QUANT_TIMEREF && IsTimeReference(compoundId)) ||
                    (cpndType == QDBMS.QUANT_ISTD && IsIstd(compoundId)))
				{
					entryCount++;
				}
			}
			return entryCount;
		}
		public ushort GetIndexSize()
		{
			// Number of compound rows, cast to ushort; GetAllCompoundIds sizes its result from it.
			return (ushort) m_qds.TargetCompound.Rows.Count;
		}

		public int CurrentIstdID
		{
			get
			{
				// Id cached in the ISTD slot, int.MaxValue before any ISTD load and after
				// InsertEntry clears the cache.
				return m_istdCompoundId;
			}
		}

		/// <summary>
		/// get the whole row for a certain compound (ISTD or target)
		/// </summary>
		public short GetCompoundNumber(short compoundId)
		{
			// Makes compoundId current unconditionally, without saving; callers that may hold
			// unsaved edits go through CheckCurrentCompoundId instead. An id matching a cached
			// slot reuses that slot without reading the data set.
			m_CurrentCompoundId = compoundId;

			if (compoundId == m_targetCompoundId)
			{
				m_cpndentry = m_target_cpndentry;
			}
			else if (compoundId == m_istdCompoundId)
			{
				m_cpndentry = m_istd_cpndentry;
			}
			else
			{
				// A missing row leaves compoundRow null and the next line throws. A null ISTD flag
				// is treated as a target.
				QuantitationDataSet.TargetCompoundRow compoundRow = m_qds.TargetCompound.FindByBatchIDSampleIDCompoundID(-1, -1, compoundId);

				if (compoundRow.IsISTDFlagNull() || (compoundRow.ISTDFlag == false))
				{
					m_targetCompoundId = compoundId;
					LoadCompoundEntryFromCompoundRow(m_target_cpndentry, compoundRow);
					LoadCalibLevelInfoFromCompoundRow(m_target_cpndentry, compoundRow);

					m_cpndentry = m_target_cpndentry;

					// Now fetch calib levels from the related ISTD, if there is one
					QuantitationDataSet.TargetCompoundRow istdCompoundRow = m_qds.FindRelatedISTDCompoundRow(compoundRow);

					// Only the ISTD slot's calibration levels are replaced; m_istdCompoundId and
					// the slot's other fields keep their previous values.
					if (istdCompoundRow != null)
					{
						LoadCalibLevelInfoFromCompoundRow(m_istd_cpndentry, istdCompoundRow);
					}
				}
				else
				{
					// An ISTD load fills the ISTD slot and records its id, leaving the target slot
					// and its id as they were.
					m_istdCompoundId = compoundId;
					LoadCompoundEntryFromCompoundRow(m_istd_cpndentry, compoundRow);
					LoadCalibLevelInfoFromCompoundRow(m_istd_cpndentry, compoundRow);
					m_cpndentry = m_istd_cpndentry;
				}
			}

			return compoundId;
		}

		private void LoadCalibLevelInfoFromCompoundRow(QUANT_CPNDENTRY cpndentry, QuantitationDataSet.TargetCompoundRow compoundRow)
		{
			var calibrationRows = compoundRow.GetCalibrationRows();
            // Rows are copied in the order GetCalibrationRows returns them, up to the number of
            // slots, and extra rows are dropped. A null response loads as 0.0 and a null average
            // counter as 0.
            var arraySize = Math.Min(calibrationRows.Length, cpndentry.calib_level_info.Length);
			for (int i = 0; i < arraySize; i++)
			{
				cpndentry.calib_level_info[i].conc = calibrationRows[i].LevelConcentration;
				cpndentry.calib_level_info[i].response = calibrationRows[i].IsLevelResponseNull() ? 0.0 : calibrationRows[i].LevelResponse;
				cpndentry.calib_level_info[i].enabled = calibrationRows[i].LevelEnable;
				cpndentry.calib_level_info[i].avg_counter = calibrationRows[i].IsLevelAverageCounterNull() ? (ushort)0 : (ushort)calibrationRows[i].LevelAverageCounter;
				cpndentry.calib_level_info[i].LevelID = calibrationRows[i].LevelID;
				cpndentry.calib_level_info[i].LevelName = calibrationRows[i].LevelName;
				cpndentry.calib_level_info[i].CalibrationSTDFileName = calibrationRows[i].CalibrationSTDPathName;
			}
			// Remaining slots are marked empty with the -1 sentinels and LevelID -1 so
			// LevelIdToLevelIndex can reuse them; their enabled flag is left as it was.
			for (int i = arraySize; i < cpndentry.calib_level_info.Length; i++)
			{
				cpndentry.calib_level_info[i].conc = QUANT_NULL_CONC;
				cpndentry.calib_level_info[i].response = QUANT_NULL_RESPONSE;
				cpndentry.calib_level_info[i].avg_counter = 0;
				cpndentry.calib_level_info[i].LevelID = -1;
				cpndentry.calib_level_info[i].LevelName = "";
				cpndentry.calib_level_info[i].CalibrationSTDFileName = "";
			}
		}

		private void LoadCompoundEntryFromCompoundRow(QUANT_CPNDENTRY cpndentry, QuantitationDataSet.TargetCompoundRow compoundRow)
		{
			var qualifierRows = compoundRow.GetTargetQualifierRows();
			short i;
			// Null numeric columns load as 0.0, which for the area correction m/z means no
			// correction.
			cpndentry.areaCorrFactor = compoundRow.IsAreaCorrectionFactorNull() ? 0.0 : compoundRow.AreaCorrectionFactor;
			cpndentry.areaCorrMz = compoundRow.IsAreaCorrectionMZNull() ? 0.0 : compoundRow.AreaCorrectionMZ;

			// All aux values are zeroed, then only slots 7 and 8 are filled from the two isotopic
			// dilution columns; FillTargetCompoundRow writes the same two slots back.
			for (i = 0; i < cpndentry.aux.auxRep.Length; i++)
				cpndentry.aux.auxRep[i] = 0.0;
			if (!compoundRow.IsNull("RxUnlabeledIsotopicDilution"))
				cpndentry.aux.auxRep[7] =
					compoundRow.RxUnlabeledIsotopicDilution;
			if (!compoundRow.IsNull("RyLabeledIsotopicDilution"))
				cpndentry.aux.auxRep[8] =
					compoundRow.RyLabeledIsotopicDilution;

			//set default as FALSE
			cpndentry.bTimeRefPeak_ = false;



			// Curve-fit settings and the blank offset are loaded only for non-ISTD rows; for an
			// ISTD these fields keep whatever the slot held before. The names are parsed with
			// Enum.Parse, which throws for a name that is not a member.
			if(!compoundRow.ISTDFlag)
			{
				cpndentry.curvefit_type = GetCurveFitFromString( compoundRow.CurveFit );
				cpndentry.curveFitWeight = GetCurveFitWeightingFromString( compoundRow.CurveFitWeight );
				cpndentry.curveFitOrigin = GetCurveFitOriginFromString( compoundRow.CurveFitOrigin );
				cpndentry.dCurveFitOffset = compoundRow.IsBlankResponseOffsetNull() ? 0.0 : compoundRow.BlankResponseOffset;
			}
			cpndentry.compound_name = compoundRow.CompoundName;
			cpndentry.bISTDPeak = compoundRow.ISTDFlag;
			cpndentry.bTimeRefPeak_ = compoundRow.TimeReferenceFlag;
			cpndentry.maxHits = (ushort)compoundRow.MaximumNumberOfHits;
			// Enum names in the row are kept in the entry as their numeric enum values, 0 when the
			// column is null.
			cpndentry.peakSelectCriterion = compoundRow.IsPeakSelectionCriterionNull() ? (ushort)0 : (ushort)(int)Enum.Parse(typeof(PeakSelectionCriterion), compoundRow.PeakSelectionCriterion);
			// Qualifier rows fill slots in row order up to the slot count. Percentages in the row
			// are divided by 100 before conversion, e.g. RelativeResponse 45.6 gives 0.456 and is
			// kept as 456.
			var arraySize = Math.Min(qualifierRows.Length, cpndentry.qual_addl_info.Length);
			for (i = 0; i < arraySize; i++)
			{
				cpndentry.qual_addl_info[i].areaSum = qualifierRows[i].AreaSum;
				cpndentry.qual_addl_info[i].paramFile = qualifierRows[i].IsIntegrationParametersNull() ? "" : qualifierRows[i].IntegrationParameters;
				cpndentry.qual_addl_info[i].pct_uncertain = ConvertTo16BitPartsPerThousand(qualifierRows[i].Uncertainty/100.0);
				cpndentry.qualifier_ion[i].mz = qualifierRows[i].MZ;
				cpndentry.qualifier_ion[i].precursorMZ = qualifierRows[i].SelectedMZ;
				cpndentry.qualifier_ion[i].rel_response = ConvertTo16BitPartsPerThousand(qualifierRows[i].RelativeResponse/100.0);
			}
			// Unused qualifier slots get m/z 0.0, which QualifierExists reads as absent; their
			// precursor m/z is not reset.
			for (i = (short)arraySize; i < cpndentry.qual_addl_info.Length; i++)
			{
				cpndentry.qual_addl_info[i].areaSum = false;
				cpndentry.qual_addl_info[i].paramFile = "";
				cpndentry.qual_addl_info[i].pct_uncertain = 0;
				cpndentry.qualifier_ion[i].mz = 0.0;
				cpndentry.qualifier_ion[i].rel_response = 0;
			}
			cpndentry.quantByHeight = compoundRow.QuantitateByHeight;
			cpndentry.ratioMethod = compoundRow.IsQualifierRatioMethodNull() ? (ushort)0 : (ushort)compoundRow.QualifierRatioMethod;
			cpndentry.refSpecName = compoundRow.IsReferenceMSPathNameNull() ? "" : compoundRow.ReferenceMSPathName;
			cpndentry.rt_d_left = compoundRow.LeftRetentionTimeDelta;
			cpndentry.rt_d_right = compoundRow.RightRetentionTimeDelta;
			cpndentry.rt_win_modifier = compoundRow.IsRetentionTimeDeltaUnitsNull() ? (ushort)0 : (ushort)(int)Enum.Parse(typeof(RTRecognitionWindowUnits), compoundRow.RetentionTimeDeltaUnits);
			cpndentry.sampIstdConc = compoundRow.IsISTDConcentrationNull() ? 0.0 : compoundRow.ISTDConcentration;
			// Minutes to rounded milliseconds, e.g. 2.5 min gives 150000.
			cpndentry.target_signal.actual_rt = (uint)Math.Round(compoundRow.RetentionTime*60000);
			cpndentry.target_signal.mz = compoundRow.MZ;
			cpndentry.target_signal.precursorMZ = compoundRow.SelectedMZ;
			cpndentry.tgt_addl_info.paramFile = compoundRow.IsIntegrationParametersNull() ? "" : compoundRow.IntegrationParameters;

			cpndentry.uncert_modifier = compoundRow.IsUncertaintyRelativeOrAbsoluteNull() ? (ushort)0 : (ushort)(int)Enum.Parse(typeof(UncertaintyMode), compoundRow.UncertaintyRelativeOrAbsolute);
			cpndentry.units_descriptor = compoundRow.IsConcentrationUnitsNull() ? "" : compoundRow.ConcentrationUnits;
			// A null ISTD id becomes NoInternalStandardReference, which GetRelatedIstdCpndNum
			// treats as no related ISTD.
			cpndentry.ISTDCmpdRef = compoundRow.IsISTDCompoundIDNull() ? QUANT_CPNDENTRY.NoInternalStandardReference : compoundRow.ISTDCompoundID;

			// Loading clears the single dirty flag. The integrator choice goes to the shared
			// environment, 1 when the row names the RTE integrator and 0 otherwise, so it reflects
			// the last compound loaded.
			m_bDirty = false;
			m_qe.rteint = (ushort)(IntegratorType.RTE.ToString() == compoundRow.Integrator ? 1 : 0);
		}

		/// <summary>
		/// Writes the current cached entry, not one chosen by the row, into compoundEntry and its
		/// child rows, so the matching compound must be loaded first. Calibration rows are replaced
		/// wholesale, qualifier rows are updated or added, and milliseconds and parts per thousand
		/// are converted back to the row's units.
		/// </summary>
		protected void FillTargetCompoundRow(QuantitationDataSet.TargetCompoundRow compoundEntry)
		{
			int qual, cal;
			var qualifierRows = compoundEntry.GetTargetQualifierRows();
			QuantitationDataSet.TargetQualifierRow targetQualifierRow;
			var calibrationRows = compoundEntry.GetCalibrationRows();
			compoundEntry.AreaCorrectionFactor = m_cpndentry.areaCorrFactor;
			compoundEntry.AreaCorrectionMZ = m_cpndentry.areaCorrMz;
			// Aux slots 7 and 8 hold the isotopic dilution values, as they are loaded.
			compoundEntry.RxUnlabeledIsotopicDilution = m_cpndentry.aux.auxRep[7];
			compoundEntry.RyLabeledIsotopicDilution = m_cpndentry.aux.auxRep[8];

			// Delete the calibration rows associated with this target, before adding the new ones
			foreach (var calibrationRow in calibrationRows)
			{
				// Removal comes before the rebuild so that a level cleared in the cache leaves no
				// row behind.
				m_qds.Calibration.RemoveCalibrationRow(calibrationRow);
			}
			// Every level slot with a concentration is written as a new row.
			for (cal = 0; cal < QUANT_NUM_CALIB_LEVELS; ++cal)
			{
				// A slot with a concentration but a response still at -1 is written with
				// LevelResponse -1.
				if (QDBMS.QUANT_NULL_CONC != m_cpndentry.calib_level_info[cal].conc)
				{
					var calibrationRow = m_qds.Calibration.NewCalibrationRow();
					calibrationRow.BatchID = compoundEntry.BatchID;
					calibrationRow.SampleID = compoundEntry.SampleID;
					calibrationRow.CompoundID = compoundEntry.CompoundID;
					calibrationRow.LevelEnable = m_cpndentry.calib_level_info[cal].enabled;
					calibrationRow.LevelName = m_cpndentry.calib_level_info[cal].LevelName;
					calibrationRow.LevelConcentration = m_cpndentry.calib_level_info[cal].conc;
					calibrationRow.LevelResponse = m_cpndentry.calib_level_info[cal].response;
					calibrationRow.LevelAverageCounter = m_cpndentry.calib_level_info[cal].avg_counter;
					calibrationRow.LevelID = m_cpndentry.calib_level_info[cal].LevelID;
					calibrationRow.CalibrationSTDPathName = m_cpndentry.calib_level_info[cal].CalibrationSTDFileName;
					m_qds.Calibration.AddCalibrationRow(calibrationRow);
				}
			}

			compoundEntry.CompoundName = m_cpndentry.compound_name;

			compoundEntry.CurveFit = GetStringFromCurveFit(m_cpndentry.curvefit_type);
			compoundEntry.CurveFitOrigin = GetStringFromCurveFitOrigin(m_cpndentry.curveFitOrigin);
			compoundEntry.CurveFitWeight = GetStringFromCurveFitWeighting(m_cpndentry.curveFitWeight);
			compoundEntry.BlankResponseOffset = m_cpndentry.dCurveFitOffset;
			compoundEntry.ISTDFlag = m_cpndentry.bISTDPeak;
			compoundEntry.TimeReferenceFlag = m_cpndentry.bTimeRefPeak_;
			compoundEntry.MaximumNumberOfHits = m_cpndentry.maxHits;
			// Codes 0, 1 and 3 map to Any, TRef and Select; every other value, including 2, is
			// saved as GreatestResponse.
			switch (m_cpndentry.peakSelectCriterion)
			{
				case QDBMS.QUANT_ANY:
					compoundEntry.PeakSelectionCriterion = PeakSelectionCriterion.Any.ToString();
					break;
				case QDBMS.QUANT_TIMEREF:
					compoundEntry.PeakSelectionCriterion = PeakSelectionCriterion.TRef.ToString();
					break;
				case QDBMS.QUANT_SELECT:
					compoundEntry.PeakSelectionCriterion = PeakSelectionCriterion.Select.ToString();
					break;
				default:
					compoundEntry.PeakSelectionCriterion = PeakSelectionCriterion.GreatestResponse.ToString();
					break;
			}
			// Existing qualifier rows are updated in place. Slots at or beyond the old row count
			// are added as new rows.
			var arraySize = qualifierRows.Length;
			// Stored parts per thousand become percentages with one decimal, e.g. 456 gives 45.6.
			// A slot cleared to m/z 0 still updates its existing row, which stays in the table
			// with MZ 0.
			for (qual = 0; qual < arraySize; ++qual)
			{
				qualifierRows[qual].AreaSum = m_cpndentry.qual_addl_info[qual].areaSum;
				qualifierRows[qual].IntegrationParameters = m_cpndentry.qual_addl_info[qual].paramFile;
				qualifierRows[qual].Uncertainty = m_cpndentry.qual_addl_info[qual].pct_uncertain/10.0;
				qualifierRows[qual].MZ = m_cpndentry.qualifier_ion[qual].mz;
				qualifierRows[qual].SelectedMZ = m_cpndentry.qualifier_ion[qual].precursorMZ;
				qualifierRows[qual].RelativeResponse = m_cpndentry.qualifier_ion[qual].rel_response/10.0;

			}

			// Fill the newly allocated rows
			for (qual = (short)arraySize; qual < QDBMS.QUANT_NUM_QUALIFIER_IONS; ++qual)
			{
				// New rows are added only for slots with a positive m/z. Each row joins the table
				// before its fields are set, and CompoundID is the only key assigned here.
				if (0.0 < m_cpndentry.qualifier_ion[qual].mz)
				{
					targetQualifierRow = m_qds.TargetQualifier.NewTargetQualifierRow();
					m_qds.TargetQualifier.AddTargetQualifierRow(targetQualifierRow);
					targetQualifierRow.CompoundID = compoundEntry.CompoundID;

					targetQualifierRow.AreaSum = m_cpndentry.qual_addl_info[qual].areaSum;
					targetQualifierRow.IntegrationParameters = m_cpndentry.qual_addl_info[qual].paramFile;
					targetQualifierRow.Uncertainty = m_cpndentry.qual_addl_info[qual].pct_uncertain / 10.0;
					targetQualifierRow.MZ = m_cpndentry.qualifier_ion[qual].mz;
					targetQualifierRow.SelectedMZ = m_cpndentry.qualifier_ion[qual].precursorMZ;
					targetQualifierRow.RelativeResponse = m_cpndentry.qualifier_ion[qual].rel_response / 10.0;
				}

			}
			compoundEntry.QuantitateByHeight = m_cpndentry.quantByHeight;
			compoundEntry.QualifierRatioMethod = m_cpndentry.ratioMethod;
			compoundEntry.ReferenceMSPathName = m_cpndentry.refSpecName;
			compoundEntry.LeftRetentionTimeDelta = m_cpndentry.rt_d_left;
			compoundEntry.RightRetentionTimeDelta = m_cpndentry.rt_d_right;
			switch (m_cpndentry.rt_win_modifier)
			{
				case QDBMS.QUANT_MINUTES:
					compoundEntry.RetentionTimeDeltaUnits = RTRecognitionWindowUnits.Minutes.ToString();
					break;
				case QDBMS.QUANT_PERCENT:
				default:
					compoundEntry.RetentionTimeDeltaUnits = RTRecognitionWindowUnits.Percent.ToString();
					break;
			}
			compoundEntry.ISTDConcentration = m_cpndentry.sampIstdConc;
			// Milliseconds back to minutes, e.g. 150000 gives 2.5.
			compoundEntry.RetentionTime = m_cpndentry.target_signal.actual_rt / 60000.0;
			compoundEntry.MZ = m_cpndentry.target_signal.mz;
			compoundEntry.SelectedMZ = m_cpndentry.target_signal.precursorMZ;
			compoundEntry.IntegrationParameters = m_cpndentry.tgt_addl_info.paramFile;
			// uncert_modifier 1 is saved as Absolute and any other value as Percent.
			switch (m_cpndentry.uncert_modifier)
			{
				case QDBMS.QUANT_ABSOLUTE:
					compoundEntry.UncertaintyRelativeOrAbsolute = UncertaintyMode.Absolute.ToString();
					break;
				case QDBMS.QUANT_RELATIVE:
				default:
					compoundEntry.UncertaintyRelativeOrAbsolute = UncertaintyMode.Percent.ToString();
					break;
			}
			compoundEntry.ConcentrationUnits = m_cpndentry.units_descriptor;
			compoundEntry.ISTDCompoundID = m_cpndentry.ISTDCmpdRef;
		}


		/// <summary>
		/// Saves the current entry into the row found for compoundId; the id only locates the row,
		/// so it must be the id the entry was loaded for. The dirty flag is not cleared.
		/// </summary>
		public int PutCompoundNumber(short compoundId)
		{
			var compoundEntry = m_qds.TargetCompound.FindByBatchIDSampleIDCompoundID(-1, -1, compoundId);
			FillTargetCompoundRow(compoundEntry);
			return compoundId;
		}

		/// <summary>
		/// Resets the current cache slot to defaults in memory; nothing is written and the dirty
		/// flag is left as it was.
		/// </summary>
		public void NewCompound() // was QDbCpnd_FlushNew
		{
			MakeNullRecord();
		}

		/// <summary>
		/// Pending edits are saved first. A new row is added and filled from the current entry
		/// after its ISTD reference is set; with useDefaultValues the entry is reset first,
		/// otherwise the new row copies the previously loaded compound's settings. MakeNullRecord
		/// does not touch ISTDCmpdRef, so the reference survives either way.
		/// </summary>
		public short InsertEntry(short iISTDCmpdRef, bool useDefaultValues)
		{
			if (m_bDirty)
			{
				PutCompoundNumber((short)m_CurrentCompoundId);
			}
			var compoundEntry = m_qds.TargetCompound.NewTargetCompoundRow();
			m_qds.TargetCompound.AddTargetCompoundRow(compoundEntry);
			m_cpndentry.ISTDCmpdRef = iISTDCmpdRef;
			if (useDefaultValues)
			{
				MakeNullRecord();
			}
			FillTargetCompoundRow(compoundEntry);
			// The cache slots no longer hold the compounds they were read for.
			m_targetCompoundId = int.MaxValue;
			m_istdCompoundId = int.MaxValue;
			// The new row's CompoundID becomes current without a reload; the cached entry already
			// holds what was just written.
			SetDbTimeStamp();
			m_CurrentCompoundId = compoundEntry.CompoundID;
			return compoundEntry.CompoundID;
		}

		/// <summary>
		/// Same as PutCompoundNumber, but always returns 0.
		/// </summary>
		public short UpdateEntry(short compoundId)
		{
			PutCompoundNumber(compoundId);
			return 0;
		}

		/// <summary>
		/// True only when a reference is set and it is not the compound itself, so an ISTD that
		/// references its own id reports no related ISTD. The out value is the raw reference in
		/// either case.
		/// </summary>
		public bool GetRelatedIstdCpndNum(short compoundId, out short piRelatedIstdCpndNum)
		{
			CheckCurrentCompoundId(compoundId);
			piRelatedIstdCpndNum = m_cpndentry.ISTDCmpdRef;
			return ((QUANT_CPNDENTRY.NoInternalStandardReference != piRelatedIstdCpndNum) && (m_cpndentry.ISTDCmpdRef != compoundId));
		}

		/// <summary>
		/// Resets whichever slot is current, using defaults from m_qe. Fields not set here keep
		/// their old values, among them ISTDCmpdRef, curveFitOrigin, the target precursor m/z and
		/// each level's LevelID, name and enabled flag.
		/// </summary>
		protected void MakeNullRecord()
		{
			short i;
			QUANT_CPNDENTRY cpnd = m_cpndentry;
			QUANT_ENVIRONMENT qe = m_qe;

			cpnd.compound_name = "";
			cpnd.target_signal.mz = 0;
			cpnd.target_signal.actual_rt = 0;
			for (i = 0; i < QDBMS.QUANT_NUM_QUALIFIER_IONS; i++)
			{
				cpnd.qualifier_ion[i].mz = 0.0;
				cpnd.qualifier_ion[i].precursorMZ = 0.0;
				cpnd.qualifier_ion[i].rel_response = 0;
				cpnd.qual_addl_info[i].paramFile = qe.paramFile;
				cpnd.qual_addl_info[i].pct_uncertain = 200;//20% uncertainty
				cpnd.qual_addl_info[i].areaSum = false;
			}
			// rt_radius is in milliseconds; both deltas become minutes, e.g. 30000 gives 0.5 on
			// each side.
			cpnd.rt_d_left = qe.rt_radius / 60000.0;
			cpnd.rt_d_right = qe.rt_radius / 60000.0;
			cpnd.rt_win_modifier = QUANT_MINUTES;
			cpnd.tgt_addl_info.paramFile = qe.paramFile;

			cpnd.units_descriptor = qe.defUnitsStr;

			cpnd.curvefit_type = qe.defCurveFit;
			cpnd.curveFitWeight = qe.defCurveFitWeight;

			cpnd.dCurveFitOffset = 0.0;

			for (i = 0; i < QUANT_NUM_CALIB_LEVELS; i++)
			{
				cpnd.calib_level_info[i].conc = QUANT_NULL_CONC;
				cpnd.calib_level_info[i].response = QUANT_NULL_RESPONSE;
				cpnd.calib_level_info[i].avg_counter = 0;
			}

			cpnd.peakSelectCriterion = QUANT_TIMEREF;

			cpnd.uncert_modifier = QUANT_RELATIVE;

			cpnd.aux.cpndType = "";
			cpnd.aux.casNo = "";
			cpnd.aux.msDBname = "";
			cpnd.aux.entryNo = 0;
			// The loop bounds require userDefString to hold at least 3 entries and auxRep at least
			// 18.
			for (i = 0; i < 3; i++)
			{
				cpnd.aux.userDefString[i] = "";
			}

			for (i = 0; i < 18; i++)
			{
				cpnd.aux.auxRep[i] = 0;
			}

			cpnd.sampIstdConc = qe.defIstdConc;
			cpnd.quantByHeight = qe.quantByHeight;
            cpnd.maxHits = QDBMS.QUANT_DEFAULT_QHITS_MAX;
			cpnd.areaCorrMz = 0.0;
			cpnd.areaCorrFactor = 0.0;
			cpnd.ratioMethod = 0;

			cpnd.bTimeRefPeak_ = false;
			cpnd.bISTDPeak = false;
			cpnd.refSpecName = "";
		}

		//---------------------------------Function Info-----------------------------------
		//	NAME: QDbQR_GetQuantResult
		//	DESCRIPTION: This function retrieves a QUANT_RESULTS record for a single analyte
		//	      and a single result (hithNumber) based on the Primary Key of BatchID, SampleID,
		//	      CompoundID, and HitNumber.  Results higher than 1 represent LookUp Table
		//	      results that need to be retrieved based on least closeness to the
		//	      expected response in the sample
		//	INPUT:  short compoundId -- Compound Id for the analyte to collect results for
		//	       short quantHitNum -- The Hit Number of the result-set to retrieve
		//	OUTPUT:  QUANT_RESULTS returnStructure containing the result information for
		//	       a single analyte based on quantHitNum
		public QUANT_RESULTS GetQuantResult(short compoundId, short quantHitNum)
		{
			// The hit number is used as the PeakID key; a missing peak row leaves compoundPeakRow
			// null and the next line throws.
			var compoundPeakRow = m_qds.Peak.FindByBatchIDSampleIDCompoundIDPeakID(-1, -1, compoundId, quantHitNum);
			var compoundQualifierRows = compoundPeakRow.GetPeakQualifierRows();

			// Fields the data set does not hold are zeroed, with identified set to 0, qdel to
			// false, and nTotalHits and primaryHitNumber to 0.
			QUANT_RESULTS returnStructure = new QUANT_RESULTS();
			returnStructure.adjustedExpRt = 0;
			returnStructure.cpnd_rt_range_hi = 0;
			returnStructure.cpnd_rt_range_lo = 0;
			for (short i = 0; i < returnStructure.qual_ratio_hi.Length; ++i)
			{
				returnStructure.qual_ratio_hi[i] = 0.0;
			}
			for (short i = 0; i < returnStructure.qual_ratio_lo.Length; ++i)
			{
				returnStructure.qual_ratio_lo[i] = 0.0;
			}
			returnStructure.istdResponse = 0.0;

			for (short i = 0; i < returnStructure.rf.Length; ++i)
			{
				returnStructure.rf[i] = 0.0;
			}

			returnStructure.rho = 0.0;
			returnStructure.nTotalHits = 0;
			returnStructure.primaryHitNumber = 0;

			returnStructure.primaryHit.amtRatio = compoundPeakRow.ISTDConcentrationRatio;
			returnStructure.primaryHit.areaCorrResp = compoundPeakRow.AreaCorrectionResponse;
			returnStructure.primaryHit.determined_amt = compoundPeakRow.CalculatedConcentration;
			returnStructure.primaryHit.ending_baseline = compoundPeakRow.BaselineEnd;
			// Minutes become rounded milliseconds, e.g. 3.2 min gives 192000; the start and end
			// times go into int fields, the other times into uint.
			returnStructure.primaryHit.ending_time = (int)Math.Round(compoundPeakRow.IntegrationEndTime * 60000);
			returnStructure.primaryHit.group_rt = (uint)Math.Round(compoundPeakRow.SelectedGroupRetentionTime * 60000);
			returnStructure.primaryHit.groupIndex = (ushort)compoundPeakRow.GroupNumber;
			returnStructure.primaryHit.identified = 0;
			returnStructure.primaryHit.qdel = false;

			// Qualifier rows fill slots in row order up to the smaller of the two counts. The
			// response taken, height or area, follows the compound's quantByHeight setting, and
			// checking it loads this compound as current, saving a dirty entry first.
			var arraySize = Math.Min(returnStructure.primaryHit.qualifier_end_bl.Length, compoundQualifierRows.Length);
			for (short i = 0; i < arraySize; ++i)
			{
				returnStructure.primaryHit.qualifier_end_bl[i] = compoundQualifierRows[i].BaselineEnd;
				returnStructure.primaryHit.qualifier_end_time[i] = (uint)Math.Round(compoundQualifierRows[i].IntegrationEndTime * 60000);
				returnStructure.primaryHit.qualifier_resp[i] = IsQuantitatedByHeight(compoundId) ? compoundQualifierRows[i].Height : compoundQualifierRows[i].Area;
				returnStructure.primaryHit.qualifier_rt[i] = (uint)Math.Round(compoundQualifierRows[i].RetentionTime * 60000);
				returnStructure.primaryHit.qualifier_st_bl[i] = compoundQualifierRows[i].BaselineStart;
				returnStructure.primaryHit.qualifier_st_time[i] = (uint)Math.Round(compoundQualifierRows[i].IntegrationStartTime * 60000);
			}
			returnStructure.primaryHit.qValueComputed = (ushort)compoundPeakRow.QValueComputed;
			returnStructure.primaryHit.qValueKey = 0;
			returnStructure.primaryHit.response = IsQuantitatedByHeight(compoundId) ? compoundPeakRow.Height : compoundPeakRow.Area;
			returnStructure.primaryHit.respRatio = compoundPeakRow.ISTDResponseRatio;
			returnStructure.primaryHit.rtDiffKey = (uint)compoundPeakRow.RetentionTimeDifferenceKey;
			returnStructure.primaryHit.starting_baseline =  compoundPeakRow.BaselineStart;
			returnStructure.primaryHit.starting_time = (int)Math.Round(compoundPeakRow.IntegrationStartTime * 60000);
			returnStructure.primaryHit.tgt_rt = (uint)Math.Round(compoundPeakRow.RetentionTime * 60000);

			return returnStructure;
		}

		//---------------------------------Function Info-----------------------------------
		//	NAME: QDbQR_PutQuantResult
		//	DESCRIPTION: This function takes a QUANT_RESULTS structure and updates the
		//	DB Qualitative Results table with the information.
		//	INPUT:  QUANT_RESULTS rsltToUpdate -- Results record set to update
		//	       short compoundId -- Compound to which the record belongs
		//	       short hitNumber -- Hit number to which the record belongs
		//	OUTPUT:  void
		public void PutQuantResult(QUANT_RESULTS rsltToUpdate, short compoundId, short hitNumber) //hithNumber is 1-based
		{
			// Only primaryHit is written back, since the other result fields have no columns here.
			// Milliseconds become minutes, e.g. 192000 gives 3.2.
			var compoundPeakRow = m_qds.Peak.FindByBatchIDSampleIDCompoundIDPeakID(-1, -1, compoundId, hitNumber);
			var compoundQualifierRows = compoundPeakRow.GetPeakQualifierRows();

			compoundPeakRow.ISTDConcentrationRatio = rsltToUpdate.primaryHit.amtRatio;
			compoundPeakRow.AreaCorrectionResponse = rsltToUpdate.primaryHit.areaCorrResp;
			compoundPeakRow.CalculatedConcentration = rsltToUpdate.primaryHit.determined_amt;
			compoundPeakRow.BaselineEnd = rsltToUpdate.primaryHit.ending_baseline;
			compoundPeakRow.IntegrationEndTime = (rsltToUpdate.primaryHit.ending_time / 60000.0);
			compoundPeakRow.SelectedGroupRetentionTime = (rsltToUpdate.primaryHit.group_rt / 60000.0);
			compoundPeakRow.GroupNumber = rsltToUpdate.primaryHit.groupIndex;
			var n = Math.Min(compoundQualifierRows.Length, rsltToUpdate.primaryHit.qualifier_resp.Length);
			for (short i = 0; i < n; ++i)
			{
				compoundQualifierRows[i].BaselineEnd = rsltToUpdate.primaryHit.qualifier_end_bl[i];
				compoundQualifierRows[i].IntegrationEndTime = (rsltToUpdate.primaryHit.qualifier_end_time[i] / 60000.0);
				// Only the column that matches the compound's setting, height or area, is updated;
				// the other keeps its old value.
				if (IsQuantitatedByHeight(compoundId))
				{
					compoundQualifierRows[i].Height = rsltToUpdate.primaryHit.qualifier_resp[i];
				}
				else
				{
					compoundQualifierRows[i].Area = rsltToUpdate.primaryHit.qualifier_resp[i];
				}
				compoundQualifierRows[i].RetentionTime = (rsltToUpdate.primaryHit.qualifier_rt[i] / 60000.0);
				compoundQualifierRows[i].BaselineStart = rsltToUpdate.primaryHit.qualifier_st_bl[i];
				compoundQualifierRows[i].IntegrationStartTime = (rsltToUpdate.primaryHit.qualifier_st_time[i] / 60000.0);
			}
			compoundPeakRow.QValueComputed = rsltToUpdate.primaryHit.qValueComputed;
			if (IsQuantitatedByHeight(compoundId))
			{
				compoundPeakRow.Height = rsltToUpdate.primaryHit.response;
			}
			else
			{
				compoundPeakRow.Area = rsltToUpdate.primaryHit.response;
			}
			compoundPeakRow.ISTDResponseRatio = rsltToUpdate.primaryHit.respRatio;
			compoundPeakRow.RetentionTimeDifferenceKey = (int)rsltToUpdate.primaryHit.rtDiffKey;
			compoundPeakRow.BaselineStart = rsltToUpdate.primaryHit.starting_baseline;
			compoundPeakRow.IntegrationStartTime = (rsltToUpdate.primaryHit.starting_time / 60000.0);
			compoundPeakRow.RetentionTime = (rsltToUpdate.primaryHit.tgt_rt / 60000.0);
		}

		internal void SetTimeStamp()
		{
			SetDbTimeStamp();
		}

		private void SetDbTimeStamp()
		{
			// Stores the same fixed text on every call; no clock is read.
			m_qe.db_timestamp = "today, now";
		}

		public int[] GetAllCompoundIds()
		{
			// Ids come out in table row order; the array length comes from GetIndexSize.
			var n = GetIndexSize();
			var retList = new int[n];
			for (int i = 0; i < n; ++i)
			{
				retList[i] = m_qds.TargetCompound[i].CompoundID;
			}
			return retList;
		}

		public int GetCompoundIdByIndex(short iIndex)
		{
			return m_qds.TargetCompound[iIndex].CompoundID;
		}

		private static CurveFitType GetCurveFitFromString(string curveFitTypeString)
		{
			// Enum.Parse here is case-sensitive and throws ArgumentException for an unknown name
			// and ArgumentNullException for null; the two helpers below work the same way.
			return (CurveFitType)Enum.Parse(typeof (CurveFitType), curveFitTypeString);
		}

		private static CurveFitWeighting GetCurveFitWeightingFromString(string curveFitWeightString)
		{
			return (CurveFitWeighting)Enum.Parse(typeof(CurveFitWeighting), curveFitWeightString);
		}

		private static CurveFitOrigin GetCurveFitOriginFromString (string curveFitOriginString) 
		{
			return (CurveFitOrigin)Enum.Parse(typeof(CurveFitOrigin), curveFitOriginString);
		}

		
		private string GetStringFromCurveFitWeighting(CurveFitWeighting p)
		{
			return BaseUtilities.GetEnumString(p, false);
		}

		private string GetStringFromCurveFit(CurveFitType p)
		{
			return BaseUtilities.GetEnumString(p, false);
		}

		private string GetStringFromCurveFitOrigin(CurveFitOrigin p)
		{
			return BaseUtilities.GetEnumString(p, false);
		}

		public short AddLevel(short compoundId, string calibName, short levelId, string levelName, double dLevelConcentration, double dLevelResponse)
		{
			// Adds the level as a calibration row, and always returns 0.
			var calibrationRow = m_qds.Calibration.NewCalibrationRow();
			// The cached entry is not touched, so its level slots do not show this row until the
			// compound is loaded again. LevelEnable and LevelAverageCounter are not set here.
			calibrationRow.CompoundID = compoundId;
			calibrationRow.LevelID = levelId;
			calibrationRow.LevelName = levelName;
			calibrationRow.BatchID = -1;
			calibrationRow.SampleID = -1;
			calibrationRow.CalibrationType = calibName;
			calibrationRow.LevelConcentration = dLevelConcentration;
			calibrationRow.LevelResponse = dLevelResponse;
			m_qds.Calibration.AddCalibrationRow(calibrationRow);
			return 0;
		}


		public short GetLevelId(string levelName)
		{
			// Builds a DataTable.Select filter; single quotes are doubled, so the name a'b is
			// written as 'a''b'. A null name matches the empty string.
			var builder = new System.Text.StringBuilder();
			builder.Append("LevelName='");
			builder.Append((levelName ?? "").Replace("'", "''"));
			builder.Append("'");

			var calibrationRows = (QuantitationDataSet.CalibrationRow[])(m_qds.Calibration.Select(builder.ToString()));
			// The search spans every compound's levels; the first match in Select's order gives
			// the id, and -1 is returned when nothing matches.
			if (calibrationRows.Length == 0)
			{
				return -1;
			}
			return calibrationRows[0].LevelID;
		}

		public short UpdateLevel(short compoundId, short levelId, double dLevelConcentration, double dLevelResponse, bool bAverageResponses)
		{
			// Works on the calibration row directly, not on the cached entry. With averaging, the
			// new response joins a running mean: 100 over 3 readings plus 140 gives (300+140)/4 =
			// 110 and a counter of 4. A null response and counter give just the new response and a
			// counter of 1. Without averaging, the response is replaced and the counter reset to
			// 1. A missing row throws.
			var calibrationRow = m_qds.Calibration.FindByBatchIDSampleIDCompoundIDLevelID(-1, -1, compoundId, levelId);
			calibrationRow.LevelConcentration = dLevelConcentration;
			if (bAverageResponses)
			{
				double dExistingResponse = calibrationRow.IsLevelResponseNull() ? 0 : calibrationRow.LevelResponse;
				short avgCounter = calibrationRow.IsLevelAverageCounterNull() ? (short)0 : (short)(calibrationRow.LevelAverageCounter);
				calibrationRow.LevelResponse = ((dExistingResponse*avgCounter) + dLevelResponse)/(avgCounter + 1.0);
				if (calibrationRow.IsLevelAverageCounterNull())
				{
					calibrationRow.LevelAverageCounter = 1;
				}
				else
				{
					calibrationRow.LevelAverageCounter = calibrationRow.LevelAverageCounter + 1;
				}
			}
			else
			{
				calibrationRow.LevelResponse = dLevelResponse;
				calibrationRow.LevelAverageCounter = 1;
			}
			return 0;
		}


		public void DeleteLevel(short compoundId, short levelId)
		{
			// Delete marks the row as deleted, and a row added since the last AcceptChanges is
			// removed outright. A missing row throws.
			var calibrationRow = m_qds.Calibration.FindByBatchIDSampleIDCompoundIDLevelID(-1, -1, compoundId, levelId);
			calibrationRow.Delete();
		}

		/// <summary>
		/// Sets each qualifier's relative response to the peak qualifier's response divided by the
		/// peak's, using height or area as the compound row says; a zero peak response gives 0.
		/// Target and peak qualifier rows are paired by index, so the peak needs at least as many
		/// qualifier rows. Ratios go into the cached entry and reach the row only when it is saved.
		/// Example: area 450 over 1000 gives 0.45, kept as 450 and saved as 45.0.
		/// </summary>
		public void RecalibrateQualifierRatios(short peakId, short compoundId)
		{
			var compoundRow = m_qds.TargetCompound.FindByBatchIDSampleIDCompoundID(-1, -1, compoundId);
			var peakRow = m_qds.Peak.FindByBatchIDSampleIDCompoundIDPeakID(-1, -1, compoundId, peakId);
			var qualifierRows = compoundRow.GetTargetQualifierRows();

			var compoundQualifierRows = peakRow.GetPeakQualifierRows();

			for (short qual = 0; qual < qualifierRows.Length; ++qual)
			{
				double flNewRatio;
				if (compoundRow.QuantitateByHeight)
				{
					if (0.0 == peakRow.Height)
					{
						flNewRatio = 0.0;
					}
					else
					{
						flNewRatio = compoundQualifierRows[qual].Height/peakRow.Height;
					}
					SetQualifierRelResp(compoundId, qual, flNewRatio); //in current cpnd loaded
				}
				else
				{
					if (0.0 == peakRow.Area)
					{
						flNewRatio = 0.0;
					}
					else
					{
						flNewRatio = compoundQualifierRows[qual].Area/peakRow.Area;
					}
					SetQualifierRelResp(compoundId, qual, flNewRatio); //in current cpnd loaded
				}
			}
		}

		/// <summary>
		/// Clamps to 0..60, then scales by 1000 and adds 0.5 before truncating, which rounds halves
		/// up: 0.4567 gives 457, 60 gives 60000, within the ushort range, and -0.2 gives 0.
		/// </summary>
		private ushort ConvertTo16BitPartsPerThousand(double dRelResp)
		{
			if (dRelResp > 60.0)
			{
				dRelResp = 60.0;
			}
			if (dRelResp < 0.0)
			{
				dRelResp = 0.0;
			}
			return(ushort) (dRelResp*1000.0 + 0.5);
		}
	}
}
