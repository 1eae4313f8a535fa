/*
 * Plain record for a grouped peak: retention time, signal, peak count, component index and class.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class QUANT_GROUPED_PEAK
    {
        public uint unique_rt;
        public MassSpectralSignal signal;
        public ushort num_peaks;
        public ushort component_index;
        public short group_class;
    }
}
