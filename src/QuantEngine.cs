using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    internal static class QuantEngine
    {
        /// <summary>
        /// Bounds of a retention-time window around rtCenter (milliseconds), rounded to whole
        /// milliseconds. With modifier QUANT_MINUTES left and right are minutes, otherwise percent
        /// of the centre. A left bound below zero is 0.
        /// </summary>
        internal static void qutil_GetRtBounds(uint rtCenter, double left, double right, ushort modifier, out uint leftBound, out uint rightBound)
        {
            double scale = modifier == QDBMS.QUANT_MINUTES ? 60000.0 : rtCenter / 100.0;
            leftBound = (uint)Math.Max(0.0, Math.Round(rtCenter - left * scale));
            rightBound = (uint)Math.Round(rtCenter + right * scale);
        }
    }
}
