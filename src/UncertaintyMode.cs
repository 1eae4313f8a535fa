namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// How qualifier uncertainty is given, with the values of QDBMS.QUANT_RELATIVE and
    /// QUANT_ABSOLUTE.
    /// </summary>
    public enum UncertaintyMode
    {
        Percent = 0,
        Absolute = 1
    }
}
