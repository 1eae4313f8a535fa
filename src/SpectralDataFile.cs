/*
 * Maps retention times to scan indices and builds spectrum objects for a scan index. As written,
 * each method ignores its inputs, reports zero for every numeric result, and returns a new default
 * spectrum.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class SpectralDataFile
    {
        public SpectralDataFile()
        {
        }

        public uint ScanRetentionTimeToIndex(double dRetentionTimeMin)
        {
            return 0;
        }

        public Agilent.MassSpectrometry.DataAnalysis.MassSpectrum CreateScanObjectFromDataFile(uint ulScanIndex1Based, ref double dRetTimeMin, out uint pulScanStatusCode, out double pdBasePeakMZ, out double pdBasePeakAbund)
        {
            pulScanStatusCode = 0u;
            pdBasePeakMZ = 0;
            pdBasePeakAbund = 0;
            // The caller's retention time, passed by ref, is overwritten with zero rather than
            // kept.
            dRetTimeMin = 0;
            return new Agilent.MassSpectrometry.DataAnalysis.MassSpectrum();
        }
    }
}
