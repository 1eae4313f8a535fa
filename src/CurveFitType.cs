namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Calibration curve fit; both members count as a linear fit.
    /// </summary>
    public enum CurveFitType
    {
        Linear,
        LinearThroughOrigin
    }
}
