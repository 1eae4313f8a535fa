namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Weighting of the calibration points; saved into the method by name.
    /// </summary>
    public enum CurveFitWeighting
    {
        None
    }
}
