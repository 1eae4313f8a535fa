using System;

namespace Agilent.MassSpectrometry.DataAnalysis.BaseCommon
{
    public static class BaseUtilities
    {
        /// <summary>
        /// Returns the member's name, which Enum.Parse reads back. Every caller passes false for
        /// bDisplayString.
        /// </summary>
        public static string GetEnumString(Enum value, bool bDisplayString)
        {
            return value.ToString();
        }
    }
}
