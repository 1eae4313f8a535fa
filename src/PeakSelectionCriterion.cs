namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Peak selection saved in the method, with the values of QDBMS.QUANT_ANY, QUANT_TIMEREF,
    /// QUANT_ISTD and QUANT_SELECT.
    /// </summary>
    public enum PeakSelectionCriterion
    {
        Any = 0,
        TRef = 1,
        GreatestResponse = 2,
        Select = 3
    }
}
