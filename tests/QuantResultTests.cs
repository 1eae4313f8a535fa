/*
 * Reads a compound's quantitation result from the peak tables and writes it back, using area or
 * height according to the compound's response measure. Recalibration sets qualifier ratios from a
 * stored peak's responses.
 */
using Xunit;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Tests
{
    public class QuantResultTests
    {
        [Theory]
        [InlineData(1, "Area", 25000.0, 3000.0)]
        [InlineData(2, "Height", 6000.0, 5400.0)]
        public void QuantResultsGoBetweenThePeakRowsAndTheResponseMeasure(short compoundId, string measure, double response, double qualifierResponse)
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);

            QUANT_RESULTS result = qdbms.GetQuantResult(compoundId, 1);
            Assert.Equal(response, result.primaryHit.response);
            Assert.Equal(qualifierResponse, result.primaryHit.qualifier_resp[0]);

            result.primaryHit.response = 12345;
            result.primaryHit.qualifier_resp[1] = 678;
            result.primaryHit.tgt_rt = 360000;
            // The response goes to the compound's measure column, each qualifier response to the
            // matching PeakQualifier row, and the 360000 ms target time becomes a RetentionTime of
            // 6.0 minutes.
            qdbms.PutQuantResult(result, compoundId, 1);

            QuantitationDataSet.PeakRow peak = dataSet.Peak.FindByBatchIDSampleIDCompoundIDPeakID(-1, -1, compoundId, 1);
            Assert.Equal(12345.0, peak[measure]);
            Assert.Equal(6.0, peak.RetentionTime);
            Assert.Equal(678.0, peak.GetPeakQualifierRows()[1][measure]);
            Assert.Equal(12345.0, qdbms.GetQuantResult(compoundId, 1).primaryHit.response);
        }

        [Fact]
        public void RecalibratingSetsQualifierRatiosFromThePeak()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);

            // Each ratio is the qualifier's response over the peak's response; with the method's
            // area 25000, qualifier 0 gives 3000 / 25000 = 0.12.
            qdbms.RecalibrateQualifierRatios(1, 1);
            Assert.Equal(0.12, qdbms.GetQualifierRelResp(1, 0), 6);
            Assert.Equal(0.08, qdbms.GetQualifierRelResp(1, 1), 6);

            // Compound 2 is quantitated by height.
            qdbms.RecalibrateQualifierRatios(1, 2);
            // Compound 2 uses heights, so qualifier 0 gives 5400 / 6000 = 0.9.
            Assert.Equal(0.9, qdbms.GetQualifierRelResp(2, 0), 6);
            Assert.Equal(0.5, qdbms.GetQualifierRelResp(2, 1), 6);

            dataSet.Peak.FindByBatchIDSampleIDCompoundIDPeakID(-1, -1, 1, 1).Area = 0;
            qdbms.RecalibrateQualifierRatios(1, 1);
            // With a zero peak area the ratio is set to 0 rather than dividing by zero.
            Assert.Equal(0.0, qdbms.GetQualifierRelResp(1, 0));
        }
    }
}
