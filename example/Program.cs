/*
 * Loads a quantitation method from XML into a new QuantitationDataSet, wraps it in QDBMS, and
 * prints each compound's name, ISTD and time-reference flags, retention-time window, filled
 * qualifier slots, filled calibration levels, and the result for method peak 1 if one is stored.
 * Every value is read through QDBMS except the peak check, which looks in the dataset's Peak table
 * directly.
 */
using System;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Example
{
    /// <summary>
    /// Opens a method file (the first argument, or the method.xml shipped beside the example) with
    /// QDBMS and prints what the library reads from it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            QuantitationDataSet dataSet = QDBMS.NewQuantitationDataSet();
            // With no argument, method.xml is looked for beside the running assembly rather than
            // in the working directory.
            dataSet.ReadXml(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "method.xml"));
            QDBMS qdbms = new QDBMS(dataSet);

            foreach (short id in qdbms.GetAllCompoundIds())
            {
                Console.WriteLine("Compound {0}: {1}, ISTD {2}, time reference {3}, related ISTD {4}", id, qdbms.GetCompoundName(id), qdbms.IsIstd(id), qdbms.IsTimeReference(id), qdbms.GetRelatedIstd(id));

                uint leftBound, rightBound;
                qdbms.GetRetentionTimeBounds(id, out leftBound, out rightBound);
                // Times come back in milliseconds, so dividing by 60000 gives minutes: 90000 ms
                // prints as 1.500 min.
                Console.WriteLine("  retention time {0:0.000} min, window {1:0.000} to {2:0.000} min", qdbms.GetTargetRTMsec(id) / 60000.0, leftBound / 60000.0, rightBound / 60000.0);

                // Slots are zero-based and printed one-based, and a slot is printed only when
                // QualifierExists reports it filled.
                for (ushort qualifier = 0; qualifier < QDBMS.QUANT_NUM_QUALIFIER_IONS; qualifier++)
                {
                    if (qdbms.QualifierExists(id, qualifier))
                    {
                        Console.WriteLine("  qualifier {0}: relative response {1:0.000}", qualifier + 1, qdbms.GetQualifierRelResp(id, qualifier));
                    }
                }

                for (ushort level = 0; level < QDBMS.QUANT_NUM_CALIB_LEVELS; level++)
                {
                    if (qdbms.LevelInfoExists(id, level))
                    {
                        Console.WriteLine("  level {0}: concentration {1}, response {2}", level + 1, qdbms.GetLevelConcentration(id, level), qdbms.GetLevelResponse(id, level));
                    }
                }

                // QDBMS is asked for a result only when the dataset holds peak 1 for this compound
                // as a method row, with BatchID and SampleID both -1.
                if (dataSet.Peak.FindByBatchIDSampleIDCompoundIDPeakID(-1, -1, id, 1) != null)
                {
                    QUANT_RESULTS result = qdbms.GetQuantResult(id, 1);
                    Console.WriteLine("  peak 1: response {0}, retention time {1:0.000} min", result.primaryHit.response, result.primaryHit.tgt_rt / 60000.0);
                }
            }
        }
    }
}
