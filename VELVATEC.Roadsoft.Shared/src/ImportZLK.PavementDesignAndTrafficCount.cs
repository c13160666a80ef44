/*
 * Merges pavement-design and traffic-count lookup (zlk) tables from an imported copy, whose tables
 * carry tablePrefix in front of their names, into the live tables of the same names, with every
 * statement on the one SqlTransaction passed in. Each lookup is handled in the same sequence.
 * First, imported rows are picked whose Code clashes with a live row of another Description and
 * whose Description is new. Each picked row gets a fresh code, passed with its old code to the
 * helper for the imported lookup table and for each imported column that stores that lookup's
 * codes. Then the helpers for same-description matches and deletions run, and the remaining
 * imported rows are appended to the live table. Lookups whose codes sit inside another lookup are
 * merged before that other lookup. Materials live in specifications and soil systems in group
 * classes, and the dependent lookup then goes through
 * UpdateAndInsertZLKTableWithOneAdditionalField.
 */
using System.Data;
using System.Data.SqlClient;
using VELVATEC.Common.DB;


namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// ZLK data import from a live data manager database (such could reside on RoadsofAzure if the manager
    /// user opened the managed project with RsL) or a backup zip file that includes an ACCESS db zlk.mdb.
    /// The ACCESS zlk.mdb should have only one geographic shape, which covers the country of origin.
    /// We do not care if the source database is a full Roadsoft or just an RsL file.
    /// ZLK tables are populated only with rows whose Descriptions are not present.
    /// </summary>
    public static partial class ImportZLK
    {
        /// <summary>
        /// Runs eleven pavement lookups in a fixed order, each pointing at the imported
        /// ROAD_SurfaceDesign columns that hold its codes. Blocks 6, 8 and 10 also pass the
        /// imported specification or group-class lookup, and they run before that lookup is merged
        /// in block 7, 9 or 11. The order of the blocks therefore matters and must be kept when
        /// adding a lookup that other lookups refer to.
        /// </summary>
        private static void PopulateRoadPavementDesignZLK(SqlTransaction trans, string tablePrefix)
        {
            int newMin = 0;//The minimum ID to be imported from source ZLK
            // Next code handed to a clashing imported row; it starts at the larger of the two
            // GenerateNewID results and rises by one per picked row.
            int newID = 0;
            string qryTxt = "";
            // These four names are reassigned at the top of every block, so each block reads only
            // the values set just above it and nothing carries over between lookups.
            string zlkTable;
            string zlkTableID;
            string aTable;
            string zlkDescription;

            //1. ROAD_zlk_ACType
            zlkTable = "ROAD_zlk_ACType";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "WearingACType";
            // Picks imported rows whose Code is used in the live table by a row with a different
            // Description, and whose Description appears nowhere in the live table. Example: live
            // has Code 3 'A' and imported has Code 3 'B'; 'B' is new, so the row is picked.
            // Imported Code 3 'A' is not picked, and neither is an imported Code 9 when live has
            // no Code 9. A NULL live Description makes NOT IN match nothing, and NULLs never count
            // as different under <>.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            // The DataTable is a snapshot taken before any helper call, so the updates in the loop
            // do not change which rows are visited; using disposes it when the block ends.
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                // With no clashing rows GenerateNewID is never called and control goes straight to
                // the description helpers below.
                if (dt.Rows.Count > 0)
                {
                    // newMin is taken from the live table and newID from the imported one; keeping
                    // the larger puts every code assigned here at or above both starting values.
                    // Example: 8 from live and 6 from imported gives 8, then 9 and 10 for the next
                    // two picked rows.
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // TryParse leaves oldCode at 0 when the Code value is DBNull or not an
                        // integer, so such a row is passed on with old code 0.
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        // The same newID and oldCode pair goes to the imported lookup table and to
                        // each imported column that stores this lookup's codes, so the lookup row
                        // and its references receive one matching pair.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // ROAD_SurfaceDesign stores this lookup's codes in three columns, so each
                        // column gets its own call with the same pair.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign", "WearingACType",
                            newID, oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign", "IntermediateACType",
                            newID, oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign", "LevelingACType",
                            newID, oldCode);
                        // Advancing only after all calls for the row gives every picked row its
                        // own code within this block.
                        newID = newID + 1;
                    }
                }
            }
            // These sit after the loop and outside the row-count check, so they run even when no
            // code clash was found. Each is given one imported referencing column plus the
            // lookup's table, code and description names.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", "WearingACType",
                zlkTable, zlkTableID, zlkDescription);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", "IntermediateACType",
                zlkTable, zlkTableID, zlkDescription);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", "LevelingACType",
                zlkTable, zlkTableID, zlkDescription);

            // Runs after both kinds of update, with the imported lookup table and its description
            // column, just before the copy. The INSERT that follows copies every row still in the
            // imported table with SELECT *, so both tables need the same column count and order.
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);

            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //2. ROAD_zlk_SurfSpec
            zlkTable = "ROAD_zlk_SurfSpec";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "SurfaceSpecification";
            // Same clash selection as block 1, applied to surface specifications.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    // Same starting-code rule as block 1: the larger of the live and imported
                    // GenerateNewID values.
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // Specifications are stored in three ROAD_SurfaceDesign columns, each
                        // passed with the same new and old code.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            "SurfaceSpecification",
                            newID, oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            "IntermediateSpecification",
                            newID, oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            "LevelingSpecification",
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Description-matched codes are handled for the same three columns after the loop.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", "SurfaceSpecification",
                zlkTable, zlkTableID, zlkDescription);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", "IntermediateSpecification",
                zlkTable, zlkTableID, zlkDescription);
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", "LevelingSpecification",
                zlkTable, zlkTableID, zlkDescription);
            // Deletion and copy follow the same order as in block 1.
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //3. ROAD_zlk_BaseTreat
            zlkTable = "ROAD_zlk_BaseTreat";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "BaseTreatment";
            // Same clash selection for base treatments.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // Base treatments are stored in a single ROAD_SurfaceDesign column, named
                        // by aTable here, so only one reference call follows the lookup call.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Runs whether or not any clash was found, like every post-loop call in this file.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", aTable,
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //4. ROAD_zlk_SubbaseTreat
            zlkTable = "ROAD_zlk_SubbaseTreat";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "SubBaseTreatment";
            // Same clash selection for sub-base treatments, with one referencing column named by
            // aTable.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Description matches for sub-base treatments, then deletion and copy, in the usual
            // order.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", aTable,
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //5. ROAD_zlk_SubgrdTreat
            zlkTable = "ROAD_zlk_SubgrdTreat";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "SubgradeTreatment";
            // Same clash selection for subgrade treatments, again with one referencing column.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Description matches for subgrade treatments, then deletion and copy.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", aTable,
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //6. ROAD_zlk_BaseMatl
            zlkTable = "ROAD_zlk_BaseMatl";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "BaseMaterial";
            // Same clash selection for base materials; this block must precede block 7 because the
            // base specification lookup stores material codes.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            "BaseMaterial",
                            newID, oldCode);
                        // Material codes also live in the imported ROAD_zlk_BaseSpec.MatlID.
                        // Passing that column here, before block 7 merges ROAD_zlk_BaseSpec, lets
                        // the specification rows be handled with the material codes settled in
                        // this block.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_zlk_BaseSpec",
                            "MatlID",
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", "BaseMaterial",
                zlkTable, zlkTableID, zlkDescription);
            // The same-description pass is also given MatlID, again before block 7 reads it.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_zlk_BaseSpec", "MatlID",
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //7. ROAD_zlk_BaseSpec
            zlkTable = "ROAD_zlk_BaseSpec";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "BaseSpecification";
            // The whole base-specification lookup goes to one helper that also receives MatlID,
            // the extra column settled by block 6, and the ROAD_SurfaceDesign column to update. No
            // query or loop runs in this method for this lookup.
            UpdateAndInsertZLKTableWithOneAdditionalField(trans, tablePrefix, zlkTable, zlkTableID, zlkDescription,
                "MatlID", "ROAD_SurfaceDesign", aTable);

            //8. ROAD_zlk_SubbaseMatl
            zlkTable = "ROAD_zlk_SubbaseMatl";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "SubBaseMaterial";
            // Same clash selection for sub-base materials; this block must precede block 9 because
            // sub-base specifications store these codes.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            aTable,
                            newID, oldCode);
                        // Sub-base material codes are also held in the imported
                        // ROAD_zlk_SubbaseSpec.MatlID, so that column is passed before block 9
                        // merges it.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_zlk_SubbaseSpec",
                            "MatlID",
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", aTable,
                zlkTable, zlkTableID, zlkDescription);
            // Same-description pass for MatlID, also ahead of block 9.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_zlk_SubbaseSpec", "MatlID",
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //9. ROAD_zlk_SubBaseSpec
            zlkTable = "ROAD_zlk_SubBaseSpec";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "SubBaseSpecification";
            // Handled like block 7, with MatlID as the extra column whose material codes block 8
            // has already settled.
            UpdateAndInsertZLKTableWithOneAdditionalField(trans, tablePrefix, zlkTable, zlkTableID, zlkDescription,
                "MatlID", "ROAD_SurfaceDesign", aTable);

            //10. ROAD_zlk_SubgrdSoilSys
            zlkTable = "ROAD_zlk_SubgrdSoilSys";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "SubgradeSoilSystem";
            // Same clash selection for subgrade soil systems; this block must precede block 11,
            // whose group classes store soil-system codes.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_SurfaceDesign",
                            aTable,
                            newID, oldCode);
                        // Soil-system codes are also held in the imported
                        // ROAD_zlk_SubgrdGrpCls.SoilSysID, so that column is passed before block
                        // 11 merges group classes.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_zlk_SubgrdGrpCls",
                            "SoilSysID",
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_SurfaceDesign", aTable,
                zlkTable, zlkTableID, zlkDescription);
            // Same-description pass for SoilSysID, also ahead of block 11.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_zlk_SubgrdGrpCls", "SoilSysID",
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //11. ROAD_zlk_SubgrdGrpCls
            zlkTable = "ROAD_zlk_SubgrdGrpCls";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "SubgradeGroupClass";
            // Handled like blocks 7 and 9, with SoilSysID as the extra column settled by block 10;
            // it is the last step of the pavement merge.
            UpdateAndInsertZLKTableWithOneAdditionalField(trans, tablePrefix, zlkTable, zlkTableID, zlkDescription,
                "SoilSysID", "ROAD_SurfaceDesign", aTable);
        }
        
        /// <summary>
        /// Entry point for traffic-count lookups. It runs six blocks of the same sequence as the
        /// pavement method, all on trans. References sit in the imported TCOUNT_StationCount,
        /// except hours, which are stored in TCOUNT_StationCountDetail.
        /// </summary>
        public static void PopulateTrafficCountZLK(SqlTransaction trans, string tablePrefix)
        {
            int newMin = 0;//The minimum ID to be imported from source DB
            int newID = 0;//ID to be assigned to imported data unique in live DB but not unique in source DB
            string qryTxt = "";
            string zlkTable;
            string zlkTableID;
            string aTable;
            string zlkDescription;

            //1. zlkTCOUNT_CounterTypes
            zlkTable = "zlkTCOUNT_CounterTypes";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "CounterType";
            // Same clash selection as the pavement blocks: an imported code reused in the live
            // table for another description, with the imported description new to the live table.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    // Starting code is the larger of the live and imported GenerateNewID values;
                    // each picked row then takes the next one.
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // TryParse leaves oldCode at 0 for a DBNull or non-integer Code.
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // Counter types are referenced only by TCOUNT_StationCount.CounterType, so
                        // one reference call follows the lookup call.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "TCOUNT_StationCount", aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Runs even when no clash was found, followed by deletion and the copy of the
            // remaining imported rows.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "TCOUNT_StationCount", aTable,
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //2. zlkTCOUNT_CountTypes
            zlkTable = "zlkTCOUNT_CountTypes";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "CountType";
            // Same clash selection for count types.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // Count types are referenced by TCOUNT_StationCount.CountType only.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "TCOUNT_StationCount",
                            aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Description matches for count types, then deletion and copy.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "TCOUNT_StationCount", aTable,
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //3. zlkTCOUNT_Durations
            zlkTable = "zlkTCOUNT_Durations";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "Duration";
            // Same clash selection for durations.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // Durations are referenced by TCOUNT_StationCount.Duration only.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "TCOUNT_StationCount",
                            aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Description matches for durations, then deletion and copy.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "TCOUNT_StationCount", aTable,
                zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //4. zlkTCOUNT_Hours
            zlkTable = "zlkTCOUNT_Hours";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "CountHour";
            // Same clash selection for hours; unlike the other traffic lookups, the references are
            // in the detail table.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // Hour codes are stored in TCOUNT_StationCountDetail.CountHour, so the
                        // detail table rather than TCOUNT_StationCount receives the new and old
                        // code.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "TCOUNT_StationCountDetail",
                            aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // The same-description pass also targets the detail table's CountHour column.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "TCOUNT_StationCountDetail",
                aTable, zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //5. zlkTCOUNT_Intervals
            zlkTable = "zlkTCOUNT_Intervals";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "Interval";
            // Same clash selection for intervals.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // Intervals are referenced by TCOUNT_StationCount.Interval only.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "TCOUNT_StationCount",
                            aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Description matches for intervals, then deletion and copy.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "TCOUNT_StationCount",
                aTable, zlkTable, zlkTableID, zlkDescription);
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

            //6. zlkTCOUNT_Lanes
            zlkTable = "zlkTCOUNT_Lanes";
            zlkTableID = "Code";
            zlkDescription = "Description";
            aTable = "CountLane";
            // Same clash selection for lanes, the last traffic lookup.
            qryTxt = "SELECT A.* FROM " + tablePrefix + zlkTable + @" A "
                + @"WHERE exists (select B." + zlkTableID + @" from " + zlkTable + @" B where A." + zlkTableID
                + "=B." + zlkTableID + " and A." + zlkDescription + "<>B." + zlkDescription + @") "
                + @"                  AND A." + zlkDescription + @" not in(select C." + zlkDescription + " from " + zlkTable + @" C) ";
            using (DataTable dt = ((DALUtils.DAL)DALUtils.Inline).GetDataTable(trans, qryTxt))
            {
                if (dt.Rows.Count > 0)
                {
                    newMin = GenerateNewID(trans, zlkTable, zlkTableID);
                    newID = GenerateNewID(trans, tablePrefix + zlkTable, zlkTableID);
                    if (newMin > newID)
                        newID = newMin;
                    foreach (DataRow dr in dt.Rows)
                    {
                        int oldCode = 0;
                        int.TryParse(dr[zlkTableID].ToString(), out oldCode);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkTableID, newID,
                            oldCode);
                        // Lanes are referenced by TCOUNT_StationCount.CountLane only.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "TCOUNT_StationCount",
                            aTable,
                            newID, oldCode);
                        newID = newID + 1;
                    }
                }
            }
            // Same-description pass for lanes.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "TCOUNT_StationCount",
                aTable, zlkTable, zlkTableID, zlkDescription);
            // Final deletion; the following INSERT copies the remaining imported lane rows with
            // SELECT *, which ends the traffic-count merge.
            Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDescription);
            ((DALUtils.DAL)DALUtils.Inline).ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);
        }
    }
}
