/*
 * Each test loads a fresh method, edits compounds through one QDBMS, then opens a second QDBMS on
 * the same data set to show which edits reached the tables. Edits are held for the current
 * compound and are expected to be written back when another compound is read, when GetRelatedIstd
 * moves to the ISTD, or when UpdateEntry is called. The tests also check that saving changes only
 * the edited values and leaves the other rows and columns as they were.
 */
using System;
using Xunit;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Tests
{
    public class MethodEditTests
    {
        [Fact]
        public void EditsAreSavedOnSwitchingCompoundAndReadBack()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);
            qdbms.SetCompoundName(1, "Naphthalene-2");
            qdbms.SetTargetRTMsec(1, 310000);
            qdbms.SetTimeReference(1, true);
            qdbms.SetMaxHitsToReport(1, 4);
            qdbms.SetLevelResponse(1, 1, 0.55);
            qdbms.SetQualifierRelResp(1, 0, 0.125);
            qdbms.SetUserDefinedScalar(1, 9, 0.5);
            // Reading compound 2 leaves compound 1, which is what writes the pending edits to the
            // tables before the second QDBMS reads them.
            qdbms.GetCompoundName(2);

            QDBMS reloaded = new QDBMS(dataSet);
            Assert.Equal("Naphthalene-2", reloaded.GetCompoundName(1));
            Assert.Equal(310000u, reloaded.GetTargetRTMsec(1));
            Assert.True(reloaded.IsTimeReference(1));
            Assert.Equal(4, reloaded.GetMaxHitsToReport(1));
            Assert.Equal(0.55, reloaded.GetLevelResponse(1, 1));
            Assert.Equal(0.125, reloaded.GetQualifierRelResp(1, 0), 6);
            // Qualifier 1 was not edited, so it still has the method's ratio; only qualifier 0
            // changed.
            Assert.Equal(0.078, reloaded.GetQualifierRelResp(1, 1), 6);
            Assert.Equal(0.5, reloaded.GetUserDefinedScalar(1, 9));
            // The counts show that saving rewrote the existing two qualifier rows and three
            // calibration rows without adding any.
            Assert.Equal(2, dataSet.TargetCompound[1].GetTargetQualifierRows().Length);
            Assert.Equal(3, dataSet.TargetCompound[1].GetCalibrationRows().Length);
            Assert.Equal(2, reloaded.GetLevelId("Mid"));
            // Editing level 1's response keeps the other columns of that calibration row, such as
            // its standard's path.
            Assert.Equal("cal1.d", dataSet.Calibration.FindByBatchIDSampleIDCompoundIDLevelID(-1, -1, 1, 1).CalibrationSTDPathName);
        }

        [Fact]
        public void AnEditIsSavedWhenGetRelatedIstdSwitchesToTheIstd()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);
            qdbms.SetCompoundName(2, "x");

            // Looking up the ISTD moves the current compound away from 2, so the pending name is
            // written before the assertion below reads the row.
            Assert.Equal(0, qdbms.GetRelatedIstd(2));

            Assert.Equal("x", dataSet.TargetCompound[2].CompoundName);
        }

        [Fact]
        public void ALevelMadeInTheCacheIsSavedByUpdateEntry()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);
            // Level id 2 sits at index 1 of the method's three levels, indexes 0 to 2.
            Assert.Equal(1, qdbms.LevelIdToLevelIndex(1, 2, false));

            // With create set, an unknown id 7 gets the next free index, 3, but the level reports
            // no data until its values are set.
            ushort index = qdbms.LevelIdToLevelIndex(1, 7, true);
            Assert.Equal(3, index);
            Assert.False(qdbms.LevelInfoExists(1, index));
            qdbms.SetLevelConcentration(1, index, 20);
            qdbms.SetLevelResponse(1, index, 2.1);
            qdbms.SetLevelAverageCount(1, index, 2);
            Assert.True(qdbms.LevelInfoExists(1, index));
            qdbms.UpdateEntry(1);

            QDBMS reloaded = new QDBMS(dataSet);
            Assert.Equal(index, reloaded.LevelIdToLevelIndex(1, 7, false));
            Assert.Equal(20.0, reloaded.GetLevelConcentration(1, index));
            Assert.Equal(2.1, reloaded.GetLevelResponse(1, index));
            Assert.Equal(2, reloaded.GetLevelAverageCount(1, index));
            // Without create, an id that no level has throws rather than returning an index.
            Assert.Throws<IndexOutOfRangeException>(() => reloaded.LevelIdToLevelIndex(1, 99, false));
        }

        [Fact]
        public void AnIstdReadDirectlyHasItsOwnLevelsAndKeepsThemWhenSaved()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);
            Assert.Equal(5100.0, qdbms.GetLevelResponse(0, 1));

            qdbms.UpdateEntry(0);

            QDBMS reloaded = new QDBMS(dataSet);
            Assert.Equal(5100.0, reloaded.GetLevelResponse(0, 1));
            // After saving, the ISTD still answers level 1 but reports no level info at index 2,
            // even though its three calibration rows remain.
            Assert.False(reloaded.LevelInfoExists(0, 2));
            Assert.Equal(3, dataSet.TargetCompound[0].GetCalibrationRows().Length);
        }
    }
}
