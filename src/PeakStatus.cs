namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// State of an integrated peak.
    /// </summary>
    public enum PeakStatus
    {
    }
}
