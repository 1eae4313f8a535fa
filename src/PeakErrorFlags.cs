namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Errors found while integrating a peak.
    /// </summary>
    public enum PeakErrorFlags
    {
    }
}
