namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Units of a retention-time window, with the values of QDBMS.QUANT_MINUTES and QUANT_PERCENT.
    /// </summary>
    public enum RTRecognitionWindowUnits
    {
        Minutes = 0,
        Percent = 1
    }
}
