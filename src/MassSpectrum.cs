namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A spectrum read from a data file; SpectralDataFile returns an empty one.
    /// </summary>
    public class MassSpectrum
    {
    }
}
