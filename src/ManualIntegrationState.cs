/*
 * Flag values recording whether integration was done by hand directly, through a related ISTD, or
 * not at all.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    using System;

    [Flags]
    public enum ManualIntegrationState : short
    {
        DirectlyManuallyIntegrated = 1,
        NotManuallyIntegrated = 0,
        RelatedISTDIsManuallyIntegrated = 2
    }
}
