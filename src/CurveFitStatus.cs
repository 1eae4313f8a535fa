namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// State of a curve fit, kept with the plot data and the results.
    /// </summary>
    public enum CurveFitStatus
    {
    }
}
