/*
 * Defines a typed DataSet of five tables: target compounds with their qualifiers and calibration
 * levels, and peaks with their peak qualifiers. The constructor builds each table from shared
 * column helpers, adds all five to the set, and only then links parent and child tables by named
 * relations that the child-row accessors look up. Rows are keyed by BatchID, SampleID and
 * CompoundID, plus LevelID or PeakID where needed. Each typed table overrides row creation, so
 * rows it makes, including rows loaded by ReadXml, come back as the typed row classes whose
 * properties cast the column values.
 */
using System;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative
{
    /// <summary>
    /// Typed DataSet holding a quantitation method and its results. Method rows have BatchID -1
    /// and SampleID -1. The relations between the tables create no constraints.
    /// </summary>
    public class QuantitationDataSet : DataSet
    {
        /// <summary>
        /// Key column names in primary-key order, shared by the TargetCompound key and by both
        /// relations out of TargetCompound, so an edit here changes all three.
        /// </summary>
        private static readonly string[] CompoundKey = { "BatchID", "SampleID", "CompoundID" };
        /// <summary>
        /// Primary key of Peak, and the columns that tie PeakQualifier rows to their peak, since
        /// PeakQualifier has no key of its own.
        /// </summary>
        private static readonly string[] PeakKey = { "BatchID", "SampleID", "CompoundID", "PeakID" };

        public QuantitationDataSet()
        {
            DataSetName = "QuantitationDataSet";
            TargetCompound = new TargetCompoundDataTable();
            TargetQualifier = new TargetQualifierDataTable();
            Calibration = new CalibrationDataTable();
            Peak = new PeakDataTable();
            PeakQualifier = new PeakQualifierDataTable();
            // The tables must be in the set before the relations below are added, because a
            // DataRelation can only join tables of the same DataSet.
            Tables.AddRange(new DataTable[] { TargetCompound, TargetQualifier, Calibration, Peak, PeakQualifier });
            // These relation names are the strings that GetTargetQualifierRows, GetCalibrationRows
            // and GetPeakQualifierRows pass to GetChildRows, so renaming one here breaks the
            // matching accessor.
            AddRelation("TargetCompound_TargetQualifier", TargetCompound, TargetQualifier, CompoundKey);
            AddRelation("TargetCompound_Calibration", TargetCompound, Calibration, CompoundKey);
            AddRelation("Peak_PeakQualifier", Peak, PeakQualifier, PeakKey);
        }

        /// <summary>
        /// Assigned only in the constructor, so each property returns the same instance that sits
        /// in Tables.
        /// </summary>
        public TargetCompoundDataTable TargetCompound { get; }

        public TargetQualifierDataTable TargetQualifier { get; }

        public CalibrationDataTable Calibration { get; }

        public PeakDataTable Peak { get; }

        public PeakQualifierDataTable PeakQualifier { get; }

        /// <summary>
        /// The compound row of the same batch and sample whose CompoundID is the row's
        /// ISTDCompoundID; null when that is unset or -1, or no such row exists.
        /// </summary>
        public TargetCompoundRow FindRelatedISTDCompoundRow(TargetCompoundRow row)
        {
            if (row.IsISTDCompoundIDNull() || row.ISTDCompoundID == QUANT_CPNDENTRY.NoInternalStandardReference)
            {
                return null;
            }
            // The search stays within the row's own batch and sample, so a method row with BatchID
            // and SampleID -1 resolves only to another method row.
            return TargetCompound.FindByBatchIDSampleIDCompoundID(row.BatchID, row.SampleID, row.ISTDCompoundID);
        }

        private void AddRelation(string name, DataTable parent, DataTable child, string[] key)
        {
            // Parent and child columns are paired by position, so both tables need every named
            // column with matching types, or DataRelation throws.
            Relations.Add(name, Array.ConvertAll(key, c => parent.Columns[c]), Array.ConvertAll(key, c => child.Columns[c]), false);
        }

        /// <summary>
        /// Adds a column; one with a default allows no null, so a row read without it gets the
        /// default.
        /// </summary>
        private static DataColumn AddColumn(DataTable table, string name, Type type, object defaultValue = null)
        {
            DataColumn column = table.Columns.Add(name, type);
            // A null defaultValue means no default: the column stays nullable and new rows hold
            // DBNull there.
            if (defaultValue != null)
            {
                column.DefaultValue = defaultValue;
                // Once AllowDBNull is false, setting the column to DBNull is rejected with
                // NoNullAllowedException.
                column.AllowDBNull = false;
            }
            return column;
        }

        private static void AddColumns(DataTable table, Type type, params string[] names)
        {
            foreach (string name in names)
            {
                // Columns added this way get no default and stay nullable, unless a primary key
                // set later covers them.
                AddColumn(table, name, type);
            }
        }

        /// <summary>
        /// Adds BatchID and SampleID, both -1 by default, and the short CompoundID.
        /// </summary>
        private static DataColumn AddCompoundKeyColumns(DataTable table)
        {
            AddColumn(table, "BatchID", typeof(int), -1);
            AddColumn(table, "SampleID", typeof(int), -1);
            // CompoundID has no default. It is returned so TargetCompound can make it
            // auto-increment, and it becomes non-null only in tables whose primary key includes
            // it.
            return AddColumn(table, "CompoundID", typeof(short));
        }

        private static void SetKey(DataTable table, params string[] names)
        {
            // Setting PrimaryKey adds a unique constraint and makes the key columns non-null.
            // Rows.Find works only on a table with a key, and adding a row with a duplicate key
            // throws ConstraintException.
            table.PrimaryKey = Array.ConvertAll(names, c => table.Columns[c]);
        }

        public class TargetCompoundDataTable : DataTable
        {
            public TargetCompoundDataTable() : base("TargetCompound")
            {
                DataColumn compoundId = AddCompoundKeyColumns(this);
                // With seed 0 and the default step of 1, the generated IDs count up from 0, which
                // is why a new method's first two compounds get IDs 0 and 1.
                compoundId.AutoIncrement = true;
                compoundId.AutoIncrementSeed = 0;
                // These text columns have no default, and the typed properties read them with as
                // string, so an unset value comes back as null instead of throwing.
                AddColumns(this, typeof(string), "CompoundName", "CurveFit", "CurveFitWeight", "CurveFitOrigin", "PeakSelectionCriterion", "ReferenceMSPathName", "RetentionTimeDeltaUnits", "IntegrationParameters", "UncertaintyRelativeOrAbsolute", "ConcentrationUnits", "Integrator");
                // The flags default to false and refuse null, so the bool properties can read them
                // without a null check.
                AddColumn(this, "ISTDFlag", typeof(bool), false);
                AddColumn(this, "TimeReferenceFlag", typeof(bool), false);
                AddColumn(this, "QuantitateByHeight", typeof(bool), false);
                // Nullable and without a default; FindRelatedISTDCompoundRow treats an unset value
                // the same as the -1 sentinel.
                AddColumn(this, "ISTDCompoundID", typeof(short));
                AddColumns(this, typeof(int), "MaximumNumberOfHits", "QualifierRatioMethod");
                // These numeric columns have no default, and reading an unset one through its
                // typed property throws InvalidCastException, so check the matching Is...Null
                // method first where one exists.
                AddColumns(this, typeof(double), "AreaCorrectionFactor", "AreaCorrectionMZ", "RxUnlabeledIsotopicDilution", "RyLabeledIsotopicDilution", "BlankResponseOffset", "LeftRetentionTimeDelta", "RightRetentionTimeDelta", "ISTDConcentration", "RetentionTime", "MZ", "SelectedMZ");
                SetKey(this, CompoundKey);
            }

            /// <summary>
            /// Indexes by position in Rows, not by CompoundID; use FindByBatchIDSampleIDCompoundID
            /// to look a compound up by key.
            /// </summary>
            public TargetCompoundRow this[int index]
            {
                get { return (TargetCompoundRow)Rows[index]; }
            }

            public TargetCompoundRow NewTargetCompoundRow()
            {
                // The new row is detached and holds the column defaults until it is passed to
                // AddTargetCompoundRow.
                return (TargetCompoundRow)NewRow();
            }

            public void AddTargetCompoundRow(TargetCompoundRow row)
            {
                // Adding enforces the primary key, so a second row with the same BatchID, SampleID
                // and CompoundID throws ConstraintException.
                Rows.Add(row);
            }

            public TargetCompoundRow FindByBatchIDSampleIDCompoundID(int batchID, int sampleID, short compoundID)
            {
                // Key values must follow the key order BatchID, SampleID, CompoundID; when no row
                // matches, the result is null.
                return (TargetCompoundRow)Rows.Find(new object[] { batchID, sampleID, compoundID });
            }

            /// <summary>
            /// GetRowType and NewRowFromBuilder together make NewRow and ReadXml produce
            /// TargetCompoundRow objects, so the casts in this table's members succeed.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TargetCompoundRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TargetCompoundRow(builder);
            }
        }

        public class TargetQualifierDataTable : DataTable
        {
            public TargetQualifierDataTable() : base("TargetQualifier")
            {
                // With no primary key, nothing stops two qualifier rows from sharing the same key
                // columns, and the table offers no Find.
                AddCompoundKeyColumns(this);
                AddColumns(this, typeof(double), "MZ", "SelectedMZ", "RelativeResponse", "Uncertainty");
                AddColumn(this, "AreaSum", typeof(bool), false);
                AddColumn(this, "IntegrationParameters", typeof(string));
            }

            public TargetQualifierRow NewTargetQualifierRow()
            {
                return (TargetQualifierRow)NewRow();
            }

            public void AddTargetQualifierRow(TargetQualifierRow row)
            {
                Rows.Add(row);
            }

            protected override Type GetRowType()
            {
                return typeof(TargetQualifierRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new TargetQualifierRow(builder);
            }
        }

        public class CalibrationDataTable : DataTable
        {
            public CalibrationDataTable() : base("Calibration")
            {
                AddCompoundKeyColumns(this);
                AddColumn(this, "LevelID", typeof(short));
                AddColumns(this, typeof(string), "LevelName", "CalibrationType", "CalibrationSTDPathName");
                AddColumns(this, typeof(double), "LevelConcentration", "LevelResponse", "LevelAverageCounter");
                // A level row is enabled by default.
                AddColumn(this, "LevelEnable", typeof(bool), true);
                // LevelID is part of the key, so each compound can hold a given level ID only
                // once.
                SetKey(this, "BatchID", "SampleID", "CompoundID", "LevelID");
            }

            public CalibrationRow NewCalibrationRow()
            {
                return (CalibrationRow)NewRow();
            }

            public void AddCalibrationRow(CalibrationRow row)
            {
                Rows.Add(row);
            }

            public void RemoveCalibrationRow(CalibrationRow row)
            {
                // Rows.Remove takes the row out of the table at once instead of marking it
                // deleted, so Find and GetCalibrationRows stop returning it straight away.
                Rows.Remove(row);
            }

            public CalibrationRow FindByBatchIDSampleIDCompoundIDLevelID(int batchID, int sampleID, short compoundID, short levelID)
            {
                // Key values follow the order BatchID, SampleID, CompoundID, LevelID, and the
                // result is null when the level is absent.
                return (CalibrationRow)Rows.Find(new object[] { batchID, sampleID, compoundID, levelID });
            }

            protected override Type GetRowType()
            {
                return typeof(CalibrationRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new CalibrationRow(builder);
            }
        }

        public class PeakDataTable : DataTable
        {
            public PeakDataTable() : base("Peak")
            {
                AddCompoundKeyColumns(this);
                // PeakID has no default, but the key makes it non-null, so it must be set before
                // the row is added.
                AddColumn(this, "PeakID", typeof(short));
                AddColumns(this, typeof(int), "GroupNumber", "QValueComputed", "RetentionTimeDifferenceKey");
                AddColumns(this, typeof(double), "RetentionTime", "SelectedGroupRetentionTime", "IntegrationStartTime", "IntegrationEndTime", "BaselineStart", "BaselineEnd", "Area", "Height", "ISTDConcentrationRatio", "ISTDResponseRatio", "AreaCorrectionResponse", "CalculatedConcentration");
                SetKey(this, PeakKey);
            }

            public PeakRow FindByBatchIDSampleIDCompoundIDPeakID(int batchID, int sampleID, short compoundID, short peakID)
            {
                // Key order is BatchID, SampleID, CompoundID, PeakID; the null returned for an
                // absent peak is what Program tests for peak 1.
                return (PeakRow)Rows.Find(new object[] { batchID, sampleID, compoundID, peakID });
            }

            protected override Type GetRowType()
            {
                return typeof(PeakRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new PeakRow(builder);
            }
        }

        public class PeakQualifierDataTable : DataTable
        {
            public PeakQualifierDataTable() : base("PeakQualifier")
            {
                // PeakQualifier has no primary key; its rows reach their peak only through the
                // Peak_PeakQualifier relation on the four key columns.
                AddCompoundKeyColumns(this);
                AddColumn(this, "PeakID", typeof(short));
                AddColumns(this, typeof(double), "RetentionTime", "IntegrationStartTime", "IntegrationEndTime", "BaselineStart", "BaselineEnd", "Area", "Height");
            }

            /// <summary>
            /// Rows are made as PeakQualifierRow so that GetPeakQualifierRows can cast the
            /// child-row array it gets back.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(PeakQualifierRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new PeakQualifierRow(builder);
            }
        }

        public class TargetCompoundRow : DataRow
        {
            internal TargetCompoundRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Value-type properties unbox the column value, so reading one that holds DBNull
            /// throws InvalidCastException, while the string properties return null instead.
            /// </summary>
            public int BatchID { get { return (int)this["BatchID"]; } set { this["BatchID"] = value; } }
            public int SampleID { get { return (int)this["SampleID"]; } set { this["SampleID"] = value; } }
            public short CompoundID { get { return (short)this["CompoundID"]; } set { this["CompoundID"] = value; } }
            public string CompoundName { get { return this["CompoundName"] as string; } set { this["CompoundName"] = value; } }
            public string CurveFit { get { return this["CurveFit"] as string; } set { this["CurveFit"] = value; } }
            public string CurveFitWeight { get { return this["CurveFitWeight"] as string; } set { this["CurveFitWeight"] = value; } }
            public string CurveFitOrigin { get { return this["CurveFitOrigin"] as string; } set { this["CurveFitOrigin"] = value; } }
            public string PeakSelectionCriterion { get { return this["PeakSelectionCriterion"] as string; } set { this["PeakSelectionCriterion"] = value; } }
            public string ReferenceMSPathName { get { return this["ReferenceMSPathName"] as string; } set { this["ReferenceMSPathName"] = value; } }
            public string RetentionTimeDeltaUnits { get { return this["RetentionTimeDeltaUnits"] as string; } set { this["RetentionTimeDeltaUnits"] = value; } }
            public string IntegrationParameters { get { return this["IntegrationParameters"] as string; } set { this["IntegrationParameters"] = value; } }
            public string UncertaintyRelativeOrAbsolute { get { return this["UncertaintyRelativeOrAbsolute"] as string; } set { this["UncertaintyRelativeOrAbsolute"] = value; } }
            public string ConcentrationUnits { get { return this["ConcentrationUnits"] as string; } set { this["ConcentrationUnits"] = value; } }
            public string Integrator { get { return this["Integrator"] as string; } set { this["Integrator"] = value; } }
            public bool ISTDFlag { get { return (bool)this["ISTDFlag"]; } set { this["ISTDFlag"] = value; } }
            public bool TimeReferenceFlag { get { return (bool)this["TimeReferenceFlag"]; } set { this["TimeReferenceFlag"] = value; } }
            public bool QuantitateByHeight { get { return (bool)this["QuantitateByHeight"]; } set { this["QuantitateByHeight"] = value; } }
            /// <summary>
            /// Check IsISTDCompoundIDNull before reading this, as FindRelatedISTDCompoundRow does.
            /// </summary>
            public short ISTDCompoundID { get { return (short)this["ISTDCompoundID"]; } set { this["ISTDCompoundID"] = value; } }
            public int MaximumNumberOfHits { get { return (int)this["MaximumNumberOfHits"]; } set { this["MaximumNumberOfHits"] = value; } }
            public int QualifierRatioMethod { get { return (int)this["QualifierRatioMethod"]; } set { this["QualifierRatioMethod"] = value; } }
            public double AreaCorrectionFactor { get { return (double)this["AreaCorrectionFactor"]; } set { this["AreaCorrectionFactor"] = value; } }
            public double AreaCorrectionMZ { get { return (double)this["AreaCorrectionMZ"]; } set { this["AreaCorrectionMZ"] = value; } }
            public double RxUnlabeledIsotopicDilution { get { return (double)this["RxUnlabeledIsotopicDilution"]; } set { this["RxUnlabeledIsotopicDilution"] = value; } }
            public double RyLabeledIsotopicDilution { get { return (double)this["RyLabeledIsotopicDilution"]; } set { this["RyLabeledIsotopicDilution"] = value; } }
            public double BlankResponseOffset { get { return (double)this["BlankResponseOffset"]; } set { this["BlankResponseOffset"] = value; } }
            public double LeftRetentionTimeDelta { get { return (double)this["LeftRetentionTimeDelta"]; } set { this["LeftRetentionTimeDelta"] = value; } }
            public double RightRetentionTimeDelta { get { return (double)this["RightRetentionTimeDelta"]; } set { this["RightRetentionTimeDelta"] = value; } }
            public double ISTDConcentration { get { return (double)this["ISTDConcentration"]; } set { this["ISTDConcentration"] = value; } }
            public double RetentionTime { get { return (double)this["RetentionTime"]; } set { this["RetentionTime"] = value; } }
            public double MZ { get { return (double)this["MZ"]; } set { this["MZ"] = value; } }
            public double SelectedMZ { get { return (double)this["SelectedMZ"]; } set { this["SelectedMZ"] = value; } }

            /// <summary>
            /// Each check wraps DataRow.IsNull on one column. ISTDFlag has a default and refuses
            /// null, so IsISTDFlagNull is false for rows made by NewRow.
            /// </summary>
            public bool IsISTDFlagNull() { return IsNull("ISTDFlag"); }
            public bool IsISTDCompoundIDNull() { return IsNull("ISTDCompoundID"); }
            public bool IsAreaCorrectionFactorNull() { return IsNull("AreaCorrectionFactor"); }
            public bool IsAreaCorrectionMZNull() { return IsNull("AreaCorrectionMZ"); }
            public bool IsBlankResponseOffsetNull() { return IsNull("BlankResponseOffset"); }
            public bool IsPeakSelectionCriterionNull() { return IsNull("PeakSelectionCriterion"); }
            public bool IsQualifierRatioMethodNull() { return IsNull("QualifierRatioMethod"); }
            public bool IsReferenceMSPathNameNull() { return IsNull("ReferenceMSPathName"); }
            public bool IsRetentionTimeDeltaUnitsNull() { return IsNull("RetentionTimeDeltaUnits"); }
            public bool IsISTDConcentrationNull() { return IsNull("ISTDConcentration"); }
            public bool IsIntegrationParametersNull() { return IsNull("IntegrationParameters"); }
            public bool IsUncertaintyRelativeOrAbsoluteNull() { return IsNull("UncertaintyRelativeOrAbsolute"); }
            public bool IsConcentrationUnitsNull() { return IsNull("ConcentrationUnits"); }

            /// <summary>
            /// The compound's qualifier rows, in the order they were added.
            /// </summary>
            public TargetQualifierRow[] GetTargetQualifierRows()
            {
                // GetChildRows matches on all three key columns and builds its array from the
                // child table's row type, which GetRowType sets to TargetQualifierRow, so the cast
                // holds. Because the relation has no constraints, a qualifier with no matching
                // compound is simply never returned.
                return (TargetQualifierRow[])GetChildRows("TargetCompound_TargetQualifier");
            }

            /// <summary>
            /// The compound's calibration level rows, in the order they were added.
            /// </summary>
            public CalibrationRow[] GetCalibrationRows()
            {
                // Calibration rows are matched on BatchID, SampleID and CompoundID only; LevelID
                // plays no part, so levels of every ID come back.
                return (CalibrationRow[])GetChildRows("TargetCompound_Calibration");
            }
        }

        public class TargetQualifierRow : DataRow
        {
            internal TargetQualifierRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Of the key columns only CompoundID has a typed property here; BatchID and SampleID
            /// have to be read through the indexer.
            /// </summary>
            public short CompoundID { get { return (short)this["CompoundID"]; } set { this["CompoundID"] = value; } }
            public double MZ { get { return (double)this["MZ"]; } set { this["MZ"] = value; } }
            public double SelectedMZ { get { return (double)this["SelectedMZ"]; } set { this["SelectedMZ"] = value; } }
            public double RelativeResponse { get { return (double)this["RelativeResponse"]; } set { this["RelativeResponse"] = value; } }
            public double Uncertainty { get { return (double)this["Uncertainty"]; } set { this["Uncertainty"] = value; } }
            public bool AreaSum { get { return (bool)this["AreaSum"]; } set { this["AreaSum"] = value; } }
            public string IntegrationParameters { get { return this["IntegrationParameters"] as string; } set { this["IntegrationParameters"] = value; } }

            public bool IsIntegrationParametersNull() { return IsNull("IntegrationParameters"); }
        }

        public class CalibrationRow : DataRow
        {
            internal CalibrationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int BatchID { get { return (int)this["BatchID"]; } set { this["BatchID"] = value; } }
            public int SampleID { get { return (int)this["SampleID"]; } set { this["SampleID"] = value; } }
            public short CompoundID { get { return (short)this["CompoundID"]; } set { this["CompoundID"] = value; } }
            public short LevelID { get { return (short)this["LevelID"]; } set { this["LevelID"] = value; } }
            public string LevelName { get { return this["LevelName"] as string; } set { this["LevelName"] = value; } }
            public string CalibrationType { get { return this["CalibrationType"] as string; } set { this["CalibrationType"] = value; } }
            public string CalibrationSTDPathName { get { return this["CalibrationSTDPathName"] as string; } set { this["CalibrationSTDPathName"] = value; } }
            public double LevelConcentration { get { return (double)this["LevelConcentration"]; } set { this["LevelConcentration"] = value; } }
            public double LevelResponse { get { return (double)this["LevelResponse"]; } set { this["LevelResponse"] = value; } }
            public double LevelAverageCounter { get { return (double)this["LevelAverageCounter"]; } set { this["LevelAverageCounter"] = value; } }
            public bool LevelEnable { get { return (bool)this["LevelEnable"]; } set { this["LevelEnable"] = value; } }

            /// <summary>
            /// Both columns are nullable and have no default, so check them here before reading the
            /// double properties.
            /// </summary>
            public bool IsLevelResponseNull() { return IsNull("LevelResponse"); }
            public bool IsLevelAverageCounterNull() { return IsNull("LevelAverageCounter"); }
        }

        public class PeakRow : DataRow
        {
            internal PeakRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// PeakRow has no typed properties for its key columns; read BatchID, SampleID,
            /// CompoundID and PeakID through the indexer.
            /// </summary>
            public int GroupNumber { get { return (int)this["GroupNumber"]; } set { this["GroupNumber"] = value; } }
            public int QValueComputed { get { return (int)this["QValueComputed"]; } set { this["QValueComputed"] = value; } }
            public int RetentionTimeDifferenceKey { get { return (int)this["RetentionTimeDifferenceKey"]; } set { this["RetentionTimeDifferenceKey"] = value; } }
            public double RetentionTime { get { return (double)this["RetentionTime"]; } set { this["RetentionTime"] = value; } }
            public double SelectedGroupRetentionTime { get { return (double)this["SelectedGroupRetentionTime"]; } set { this["SelectedGroupRetentionTime"] = value; } }
            public double IntegrationStartTime { get { return (double)this["IntegrationStartTime"]; } set { this["IntegrationStartTime"] = value; } }
            public double IntegrationEndTime { get { return (double)this["IntegrationEndTime"]; } set { this["IntegrationEndTime"] = value; } }
            public double BaselineStart { get { return (double)this["BaselineStart"]; } set { this["BaselineStart"] = value; } }
            public double BaselineEnd { get { return (double)this["BaselineEnd"]; } set { this["BaselineEnd"] = value; } }
            public double Area { get { return (double)this["Area"]; } set { this["Area"] = value; } }
            public double Height { get { return (double)this["Height"]; } set { this["Height"] = value; } }
            public double ISTDConcentrationRatio { get { return (double)this["ISTDConcentrationRatio"]; } set { this["ISTDConcentrationRatio"] = value; } }
            public double ISTDResponseRatio { get { return (double)this["ISTDResponseRatio"]; } set { this["ISTDResponseRatio"] = value; } }
            public double AreaCorrectionResponse { get { return (double)this["AreaCorrectionResponse"]; } set { this["AreaCorrectionResponse"] = value; } }
            public double CalculatedConcentration { get { return (double)this["CalculatedConcentration"]; } set { this["CalculatedConcentration"] = value; } }

            /// <summary>
            /// The peak's qualifier rows, in the order they were added.
            /// </summary>
            public PeakQualifierRow[] GetPeakQualifierRows()
            {
                // The relation matches on all four key columns, so a peak qualifier must share its
                // peak's PeakID as well as its compound key.
                return (PeakQualifierRow[])GetChildRows("Peak_PeakQualifier");
            }
        }

        public class PeakQualifierRow : DataRow
        {
            internal PeakQualifierRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// These are the same measurement columns as on PeakRow. All are nullable, so reading
            /// an unset one throws InvalidCastException.
            /// </summary>
            public double RetentionTime { get { return (double)this["RetentionTime"]; } set { this["RetentionTime"] = value; } }
            public double IntegrationStartTime { get { return (double)this["IntegrationStartTime"]; } set { this["IntegrationStartTime"] = value; } }
            public double IntegrationEndTime { get { return (double)this["IntegrationEndTime"]; } set { this["IntegrationEndTime"] = value; } }
            public double BaselineStart { get { return (double)this["BaselineStart"]; } set { this["BaselineStart"] = value; } }
            public double BaselineEnd { get { return (double)this["BaselineEnd"]; } set { this["BaselineEnd"] = value; } }
            public double Area { get { return (double)this["Area"]; } set { this["Area"] = value; } }
            public double Height { get { return (double)this["Height"]; } set { this["Height"] = value; } }
        }
    }
}
