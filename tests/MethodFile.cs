using System;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Tests
{
    /// <summary>
    /// Reads a fresh copy of the example's method file: an ISTD (0) and two targets (1, 2) that
    /// refer to it, each with two qualifiers, three calibration levels and a peak 1.
    /// </summary>
    internal static class MethodFile
    {
        internal static QuantitationDataSet Load()
        {
            QuantitationDataSet dataSet = QDBMS.NewQuantitationDataSet();
            dataSet.ReadXml(Path.Combine(AppContext.BaseDirectory, "method.xml"));
            return dataSet;
        }
    }
}
