/*
 * Checks how QDBMS.InsertEntry adds compounds: into an empty method, next to the compound read
 * last, as a copy of it, and after an edit that has not yet been written back.
 */
using Xunit;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.Tests
{
    public class CompoundInsertTests
    {
        [Fact]
        public void ANewMethodGetsItsCompounds()
        {
            QDBMS qdbms = new QDBMS(null);
            qdbms.NewCompound();
            // Passing -1 as the ISTD argument leaves the new compound without an internal
            // standard, which the -1 from GetRelatedIstd below confirms.
            short istd = qdbms.InsertEntry(-1, true);
            qdbms.SetCompoundName(istd, "Standard");
            qdbms.UpdateEntry(istd);
            short target = qdbms.InsertEntry(istd, true);
            qdbms.SetCompoundName(target, "Analyte");
            qdbms.UpdateEntry(target);

            Assert.Equal(new[] { 0, 1 }, qdbms.GetAllCompoundIds());
            Assert.Equal("Standard", qdbms.GetCompoundName(istd));
            Assert.Equal("Analyte", qdbms.GetCompoundName(target));
            Assert.Equal(istd, qdbms.GetRelatedIstd(target));
            Assert.Equal(-1, qdbms.GetRelatedIstd(istd));
        }

        [Fact]
        public void InsertingLeavesTheCompoundReadBeforeAsItWas()
        {
            QDBMS qdbms = new QDBMS(MethodFile.Load());
            qdbms.GetCompoundName(0);

            // The test expects ID 3 for the new compound. With true it starts with an empty name
            // and ISTD reference 0, while compound 0 keeps its values.
            short added = qdbms.InsertEntry(0, true);

            Assert.Equal(3, added);
            Assert.Equal("Naphthalene-d8", qdbms.GetCompoundName(0));
            Assert.True(qdbms.IsIstd(0));
            Assert.Equal("", qdbms.GetCompoundName(added));
            Assert.Equal(0, qdbms.GetRelatedIstd(added));
        }

        [Fact]
        public void ACopyKeepsItsQualifiersAndLevels()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);
            qdbms.GetCompoundName(1);

            // With false, the new compound copies compound 1, the one read last. The copy has its
            // qualifier at slot 1 and its level at slot 2, but nothing at qualifier slot 2.
            short copy = qdbms.InsertEntry(0, false);

            QDBMS reloaded = new QDBMS(dataSet);
            Assert.Equal("Naphthalene", reloaded.GetCompoundName(copy));
            Assert.Equal(0.078, reloaded.GetQualifierRelResp(copy, 1), 6);
            Assert.False(reloaded.QualifierExists(copy, 2));
            Assert.True(reloaded.LevelInfoExists(copy, 2));
        }

        [Fact]
        public void AnEditMadeBeforeAnInsertIsSaved()
        {
            QuantitationDataSet dataSet = MethodFile.Load();
            QDBMS qdbms = new QDBMS(dataSet);
            qdbms.SetCompoundName(2, "x");

            // The insert writes the pending name change for compound 2 into the third
            // TargetCompound row.
            qdbms.InsertEntry(0, true);

            Assert.Equal("x", dataSet.TargetCompound[2].CompoundName);
        }
    }
}
