/*
 * Exercises QDBMS calibration-level editing on the loaded method: adding levels, finding them by
 * name, updating with and without averaging, deleting, and reading back through a new QDBMS.
 */
using Xunit;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Tests
{
    public class CalibrationLevelTests
    {
        [Fact]
        public void LevelsAreAddedFoundAveragedAndDeleted()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);
            Assert.Equal(2, qdbms.GetLevelId("L2"));

            qdbms.AddLevel(1, "Initial", 4, "L4", 20, 2.0);
            qdbms.AddLevel(1, "Initial", 5, "L5", 40, 4.0);
            Assert.Equal(5, qdbms.GetLevelId("L5"));

            QuantitationDataSet.CalibrationRow level = dataSet.Calibration.FindByBatchIDSampleIDCompoundIDLevelID(-1, -1, 1, 5);
            qdbms.UpdateLevel(1, 5, 40, 100, false);
            Assert.Equal((100.0, 1.0), (level.LevelResponse, level.LevelAverageCounter));
            qdbms.UpdateLevel(1, 5, 40, 130, true);
            // The test expects a running mean. Averaging 130 into 100 gives 115 with count 2, then
            // averaging 160 gives (115*2+160)/3 = 130 with count 3.
            qdbms.UpdateLevel(1, 5, 40, 160, true);
            Assert.Equal((130.0, 3.0), (level.LevelResponse, level.LevelAverageCounter));

            qdbms.DeleteLevel(1, 4);
            Assert.Equal(-1, qdbms.GetLevelId("L4"));

            // After L4 is gone, a new QDBMS is expected to find L5's response of 130 at slot 3 and
            // nothing at slot 4.
            QDBMS reloaded = new QDBMS(dataSet);
            Assert.True(reloaded.LevelInfoExists(1, 3));
            Assert.Equal(130.0, reloaded.GetLevelResponse(1, 3));
            Assert.False(reloaded.LevelInfoExists(1, 4));
        }
    }
}
