namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Integrator named by a compound's method row.
    /// </summary>
    public enum IntegratorType
    {
        RTE
    }
}
