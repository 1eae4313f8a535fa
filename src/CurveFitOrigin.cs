namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Treatment of the origin in a curve fit; saved into the method by name.
    /// </summary>
    public enum CurveFitOrigin
    {
        None
    }
}
