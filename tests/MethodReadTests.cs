/*
 * Builds a QDBMS from the example method and checks what it reads on opening. Window settings come
 * from the data set's extended properties when present, with fixed defaults otherwise. Other tests
 * read one compound's fields, retention time bounds, the ISTD and time reference flags, and the
 * list of compound ids.
 */
using Xunit;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Tests
{
    public class MethodReadTests
    {
        /// <summary>
        /// Minutes turn into milliseconds, so 0.5 gives 30000 and 0.25 gives 15000; Percent scales
        /// by 100, so 0.5 gives 50 and 0.25 gives 25. Each unit also sets its own window type,
        /// QUANT_RELATIVE for minutes and QUANT_ABSOLUTE for percent.
        /// </summary>
        [Theory]
        [InlineData(RTRecognitionWindowUnits.Minutes, QDBMS.QUANT_RELATIVE, 30000u, 15000u)]
        [InlineData(RTRecognitionWindowUnits.Percent, QDBMS.QUANT_ABSOLUTE, 50u, 25u)]
        public void OpeningReadsTheWindowsFromTheExtendedProperties(RTRecognitionWindowUnits units, ushort windowType, uint refWin, uint nonRefWin)
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            dataSet.ExtendedProperties["CorrelationWindow"] = 900;
            dataSet.ExtendedProperties["ReferenceWindow"] = 0.5;
            dataSet.ExtendedProperties["ReferenceWindowPercentOrMinutes"] = units;
            dataSet.ExtendedProperties["NonReferenceWindow"] = 0.25;
            dataSet.ExtendedProperties["NonReferenceWindowPercentOrMinutes"] = units;

            QUANT_ENVIRONMENT env = new QDBMS(dataSet).GetEnv();

            // The correlation window is used as given, with no unit conversion.
            Assert.Equal(900u, env.corrWin);
            Assert.Equal(windowType, env.refWinType);
            Assert.Equal(refWin, env.refWin);
            Assert.Equal(windowType, env.nonRefWinType);
            Assert.Equal(nonRefWin, env.nonRefWin);
        }

        [Fact]
        public void OpeningWithoutExtendedPropertiesKeepsTheDefaultWindows()
        {
            QUANT_ENVIRONMENT env = new QDBMS(MethodFile.Load()).GetEnv();

            // These are the values the environment keeps when no extended property is set.
            Assert.Equal(1200u, env.corrWin);
            Assert.Equal(1000u, env.refWin);
            Assert.Equal(500u, env.nonRefWin);
        }

        [Fact]
        public void ReadsACompoundsMethod()
        {
            QDBMS qdbms = new QDBMS(MethodFile.Load());

            // Retention times come back in milliseconds, so 303000 is 5.05 minutes.
            Assert.Equal("Naphthalene", qdbms.GetCompoundName(1));
            Assert.Equal(303000u, qdbms.GetTargetRTMsec(1));
            // The two qualifiers of each compound have indexes 0 and 1, so index 2 does not exist;
            // the same holds for level indexes 0 to 2.
            Assert.True(qdbms.QualifierExists(1, 1));
            Assert.False(qdbms.QualifierExists(1, 2));
            Assert.Equal(0.078, qdbms.GetQualifierRelResp(1, 1), 6);
            Assert.Equal(0.25, qdbms.GetQualifierPctUncertainty(1, 1), 6);
            Assert.Equal(CurveFitType.Linear, qdbms.GetCurveFitType(1));
            Assert.Equal(QDBMS.QUANT_TIMEREF, qdbms.GetPeakSelectCriterion(1));
            Assert.True(qdbms.LevelInfoExists(1, 2));
            Assert.False(qdbms.LevelInfoExists(1, 3));
            Assert.Equal(10.0, qdbms.GetLevelConcentration(1, 2));
            // User-defined scalars are read by slot number, here slot 8.
            Assert.Equal(0.02, qdbms.GetUserDefinedScalar(1, 8));

            Assert.True(qdbms.IsQuantitatedByHeight(2));
            Assert.True(qdbms.IsQualifierAreaSummed(2, 1));
            Assert.True(qdbms.UsesLinearCurveFit(2));
        }

        [Fact]
        public void RetentionTimeBoundsFollowTheWindowUnits()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            // A 10 minute left window around 5 minutes reaches below zero.
            dataSet.TargetCompound[0].LeftRetentionTimeDelta = 10;
            QDBMS qdbms = new QDBMS(dataSet);
            uint left, right;

            qdbms.GetRetentionTimeBounds(1, out left, out right);
            // Compound 1's bounds lie 15000 ms on either side of its 303000 ms target.
            Assert.Equal((288000u, 318000u), (left, right));

            qdbms.GetRetentionTimeBounds(2, out left, out right);
            Assert.Equal((441000u, 459000u), (left, right));

            qdbms.GetRetentionTimeBounds(0, out left, out right);
            // With a left delta of 10 minutes, 300000 − 600000 would go negative, and the left
            // bound is held at 0 instead; the right bound is 300000 + 30000.
            Assert.Equal((0u, 330000u), (left, right));
        }

        [Fact]
        public void FindsInternalStandardsAndTimeReferences()
        {
            QDBMS qdbms = new QDBMS(MethodFile.Load());

            Assert.True(qdbms.IsIstd(0));
            Assert.False(qdbms.IsIstd(1));
            Assert.True(qdbms.IsIstdAnalyte(2));
            Assert.False(qdbms.IsIstdAnalyte(0));
            Assert.Equal(0, qdbms.GetRelatedIstd(2));
            // An ISTD refers to no other ISTD, which is reported as -1.
            Assert.Equal(-1, qdbms.GetRelatedIstd(0));
            Assert.True(qdbms.IsTimeReference(0));
            Assert.Equal(1, qdbms.SpecialEntryCount(QDBMS.QUANT_ISTD));
            Assert.Equal(1, qdbms.SpecialEntryCount(QDBMS.QUANT_TIMEREF));

            // Without the ISTD row the compound ids are 1 and 2.
            QuantitationDataSet dataSet = MethodFile.Load();
            dataSet.TargetCompound.Rows.RemoveAt(0);
            // The removed row was the only time reference, so flagging another row keeps the count
            // of time references at one.
            dataSet.TargetCompound[1].TimeReferenceFlag = true;
            qdbms = new QDBMS(dataSet);
            Assert.Equal(0, qdbms.SpecialEntryCount(QDBMS.QUANT_ISTD));
            Assert.Equal(1, qdbms.SpecialEntryCount(QDBMS.QUANT_TIMEREF));
        }

        [Fact]
        public void ListsTheCompounds()
        {
            QDBMS qdbms = new QDBMS(MethodFile.Load());

            Assert.Equal(3, qdbms.GetIndexSize());
            Assert.Equal(new[] { 0, 1, 2 }, qdbms.GetAllCompoundIds());
            Assert.Equal(2, qdbms.GetCompoundIdByIndex(2));
            // Reading the ISTD compound makes it the current ISTD, which is what CurrentIstdID
            // reports.
            qdbms.GetCompoundName(0);
            Assert.Equal(0, qdbms.CurrentIstdID);
        }
    }
}
