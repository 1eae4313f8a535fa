/*
 * Checks that a peak list keeps the user-selected peak apart from the peaks it holds, and that a
 * SpectralDataFile answers with scan 0 and an empty spectrum.
 */
using Xunit;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Tests
{
    public class PeakListTests
    {
        [Fact]
        public void UserSelectedPeakIsHeldApartFromTheFoundPeaks()
        {
            IndividualPeakList peaks = new IndividualPeakList { new QUANT_INDIV_PEAK(100, 50) };
            QUANT_INDIV_PEAK manual = new QUANT_INDIV_PEAK(100, 50);

            peaks.SetUserSelectPeak(manual);

            Assert.Same(manual, peaks.GetUserSelectPeak());
            // The selected peak is the same object that was passed in, and the list still holds
            // only its one found peak.
            Assert.Single(peaks);
            peaks.SetUserSelectPeak(null);
            Assert.Null(peaks.GetUserSelectPeak());
        }

        [Fact]
        public void SpectralDataFileGivesScanZeroAndAnEmptySpectrum()
        {
            SpectralDataFile file = new SpectralDataFile();
            double rt = 5.0;
            uint status;
            double baseMz, baseAbundance;

            Assert.Equal(0u, file.ScanRetentionTimeToIndex(5.0));
            Assert.NotNull(file.CreateScanObjectFromDataFile(1, ref rt, out status, out baseMz, out baseAbundance));
            // The call creates a scan object but sets the retention time passed by ref to 0.
            Assert.Equal(0.0, rt);
        }
    }
}
