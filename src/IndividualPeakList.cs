using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>
    /// Peak list that also carries one peak, held apart from the list items, chosen by manual
    /// integration.
    /// </summary>
    public class IndividualPeakList : List<QUANT_INDIV_PEAK>
    {
        // These members keep track of the data associated with a peak that was
        // manually integrated and should be assigned to the target instead of any of the
        // found peaks.
        private QUANT_INDIV_PEAK m_UserSelectedPeak;



        /// <summary>
        /// Preallocates capacity for 100 peaks to limit regrowth; the list can still grow past
        /// that.
        /// </summary>
        public IndividualPeakList()
            : base(100)
        {
        }



        /// <summary>
        /// Stores the reference as given; a later call replaces it, and null clears it.
        /// </summary>
        public void SetUserSelectPeak(QUANT_INDIV_PEAK peak)
        {
            m_UserSelectedPeak = peak;
        }


        public QUANT_INDIV_PEAK GetUserSelectPeak()
        {
            return m_UserSelectedPeak;
        }
    }
}
