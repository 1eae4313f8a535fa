/*
 * Holds low and high response bounds, one pair per qualifier ion, with both arrays sized by
 * QDBMS.QUANT_NUM_QUALIFIER_IONS.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    public class QUANT_QRATIO_INFO
    {
        public QUANT_QRATIO_INFO()
        {
            loResponse = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
            hiResponse = new double[QDBMS.QUANT_NUM_QUALIFIER_IONS];
        }

        public double[] loResponse;
        public double[] hiResponse;
    }
}
