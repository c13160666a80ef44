using System;
using System.Data;
using System.Data.SqlClient;
using VELVATEC.Common.DB;
using static VELVATEC.Common.DB.DALUtils;

// This file contains all the sql that is specific to GRAIL zlk files

namespace VELVATEC.Roadsoft.Shared
{
    public static partial class ImportZLK
    {
        #region GRAIL Population

        /// <summary>
        /// All statements run on the caller's transaction. A failure in any list leaves the whole
        /// merge for the caller to roll back or commit, and the lists are processed in a fixed
        /// order within that transaction.
        /// </summary>
        public static void PopulateGuardrailZLK(SqlTransaction trans, string tablePrefix, bool userFieldsMatch, string schema, bool addBracket)
        {
            // Ans is reused for every list and is overwritten before it is read, so nothing
            // carries over from one section to the next.
            int Ans = 0;
            int id;
            string sqlcode;
            string table;
            string keyfield;
            String desc;
            String field1;
            // It seems weird to have these as strings rather than ints but needed for the updates
            // Sure there's some checking on these (i.e. 'Beam' 'Block' etc) but its possible they'll
            // be different from the values used when importing other zlks

            #region zlkBeam
            // BEAM
            table = "zlkGRAIL_Beam";
            keyfield = "Code";
            desc = "Description";
            field1 = "Type";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            // An empty result means no code clashes, so no new numbers are generated and the
            // remap, delete and copy steps still run.
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                // GenerateNewID is called only when something needs renumbering, which saves the
                // two lookups for lists that merge cleanly.
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    // Start numbering above the larger of the two tables' next IDs. A new code
                    // then clashes with nothing in the main list or in the imported copy,
                    // including imported rows that are still waiting to be copied.
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        // If the code does not parse, TryParse sets zlkid to 0, and the updates
                        // below run against code 0.
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        // The imported lookup row and its referencing records get the same new
                        // code in the same pass. If only one of them changed, the records would
                        // point at a code that no longer means the same thing after the merge.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // GRAIL_Material.Type is shared by the Beam, Block and Post lists. The
                        // Material filter limits this renumbering to rows that use this list.
                        // Without it, rows of the other lists that hold the same number would be
                        // renumbered too.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL_Material", field1, id, zlkid, "AND Material=1");
                        // Each clashing row takes the next number, so no two renumbered rows in
                        // one pass share a code.
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL_Material", field1, table, keyfield, desc, "AND Material=1");
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion


            #region zlkBlock
            // BLOCK
            table = "zlkGRAIL_Block";
            keyfield = "Code";
            desc = "Description";
            field1 = "Type";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // Same shared Type column as Beam, so the Material filter keeps this to
                        // Block rows.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL_Material", field1, id, zlkid, "AND Material=3");
                        id = id + 1;
                    }
                }
            }


            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL_Material", field1, table, keyfield, desc, "AND Material=3");
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region zlkPost
            // POST
            table = "zlkGRAIL_Post";
            keyfield = "Code";
            desc = "Description";
            field1 = "Type";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // Same shared Type column as Beam, so the Material filter keeps this to
                        // Post rows.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL_Material", field1, id, zlkid, "AND Material=2");
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL_Material", field1, table, keyfield, desc, "AND Material=2");
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region zlkEnd
            // END
            table = "zlkGRAIL_End";
            keyfield = "Code";
            desc = "Description";
            field1 = "AppEndType";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // End codes are referenced from two GRAIL columns, the approach end and
                        // the departure end. Both must move together, or one end would keep the
                        // old meaning of the code.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL", "AppEndType", id, zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL", "DepEndType", id, zlkid);
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL", "AppEndType", table, keyfield, desc);
            // Both end columns must be remapped before Delete_DescriptionSame drops the rows they
            // map from.
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL", "DepEndType", table, keyfield, desc);
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region zlkPurpose
            // PURPOSE
            table = "zlkGRAIL_Purpose";
            keyfield = "Code";
            desc = "Description";
            // Purpose codes are referenced directly from GRAIL.Purpose, with no filter.
            field1 = "Purpose";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // GRAIL.Purpose is updated with the lookup row so records keep the
                        // description they were imported with.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL", field1, id, zlkid);
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL", field1, table, keyfield, desc);
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region Generics
            // The Generic lists are merged only when the user-field setup of both databases
            // matches. Otherwise, Generic codes in the two databases cannot be treated as the same
            // lists, and their tables are not touched.
            if (userFieldsMatch)
            {
                String gFields = String.Empty;
                string gField = string.Empty;

                #region Generic1
                // GENERIC1
                gFields = "GRAIL_GenericFields";
                // All four Generic lists are referenced from the same GRAIL_GenericFields table,
                // each through its own column named by gField.
                table = "zlkGRAIL_Generic1";
                keyfield = "Code";
                desc = "Description";
                gField = "Generic1";
                // Same codes different descriptions
                sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
                using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
                {
                    if (dt.Rows.Count > 0)
                    {
                        //Generate unique ids
                        Ans = GenerateNewID(trans, table, keyfield);
                        id = GenerateNewID(trans, tablePrefix + table, keyfield);
                        if (Ans > id)
                        {
                            id = Ans;
                        }

                        //First update tables with codes that stay the same (in case new code exists in both zlks)

                        foreach (DataRow row in dt.Rows)
                        {
                            int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                            // Only the column belonging to this Generic list is renumbered, so the
                            // other Generic columns keep their codes.
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, gFields, gField, id, zlkid);
                            id = id + 1;
                        }
                    }
                }

                // Same descriptions different codes
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, gFields, gField, table, keyfield, desc);
                // Delete any rows left that have the same desc but different code
                Delete_DescriptionSame(trans, tablePrefix, table, desc);
                // Copy rest of file
                DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
                #endregion

                #region Generic2
                // GENERIC2
                table = "zlkGRAIL_Generic2";
                keyfield = "Code";
                desc = "Description";
                gField = "Generic2";
                // Same codes different descriptions
                sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
                using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
                {
                    if (dt.Rows.Count > 0)
                    {
                        //Generate unique ids
                        Ans = GenerateNewID(trans, table, keyfield);
                        id = GenerateNewID(trans, tablePrefix + table, keyfield);
                        if (Ans > id)
                        {
                            id = Ans;
                        }

                        //First update tables with codes that stay the same (in case new code exists in both zlks)

                        foreach (DataRow row in dt.Rows)
                        {
                            int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, gFields, gField, id, zlkid);
                            id = id + 1;
                        }
                    }
                }

                // Same descriptions different codes
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, gFields, gField, table, keyfield, desc);
                // Delete any rows left that have the same desc but different code
                Delete_DescriptionSame(trans, tablePrefix, table, desc);
                // Copy rest of file
                DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
                #endregion

                #region Generic3
                // GENERIC3
                table = "zlkGRAIL_Generic3";
                keyfield = "Code";
                desc = "Description";
                gField = "Generic3";
                // Same codes different descriptions
                sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
                using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
                {
                    if (dt.Rows.Count > 0)
                    {
                        //Generate unique ids
                        Ans = GenerateNewID(trans, table, keyfield);
                        id = GenerateNewID(trans, tablePrefix + table, keyfield);
                        if (Ans > id)
                        {
                            id = Ans;
                        }

                        //First update tables with codes that stay the same (in case new code exists in both zlks)

                        foreach (DataRow row in dt.Rows)
                        {
                            int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, gFields, gField, id, zlkid);
                            id = id + 1;
                        }
                    }
                }

                // Same descriptions different codes
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, gFields, gField, table, keyfield, desc);
                // Delete any rows left that have the same desc but different code
                Delete_DescriptionSame(trans, tablePrefix, table, desc);
                // Copy rest of file
                DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
                #endregion

                #region Generic4
                // GENERIC4
                table = "zlkGRAIL_Generic4";
                keyfield = "Code";
                desc = "Description";
                gField = "Generic4";
                // Same codes different descriptions
                sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
                using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
                {
                    if (dt.Rows.Count > 0)
                    {
                        //Generate unique ids
                        Ans = GenerateNewID(trans, table, keyfield);
                        id = GenerateNewID(trans, tablePrefix + table, keyfield);
                        if (Ans > id)
                        {
                            id = Ans;
                        }

                        //First update tables with codes that stay the same (in case new code exists in both zlks)

                        foreach (DataRow row in dt.Rows)
                        {
                            int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                            Update_DescriptionDifferent_CodeSame(trans, tablePrefix, gFields, gField, id, zlkid);
                            id = id + 1;
                        }
                    }
                }

                // Same descriptions different codes
                Update_DescriptionSame_CodeDifferent(trans, tablePrefix, gFields, gField, table, keyfield, desc);
                // Delete any rows left that have the same desc but different code
                Delete_DescriptionSame(trans, tablePrefix, table, desc);
                // Copy rest of file
                DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
                #endregion
            }
            #endregion

            #region zlkWorkAuthorization
            // WORKAUTHORIZATION
            table = "zlkGRAIL_WorkAuthorization";
            keyfield = "Code";
            desc = "Description";
            // The three work lists (authorization, reason, type) are all referenced from
            // GRAIL_Maintenance, each through its own column.
            field1 = "WorkAuth";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // Only the WorkAuth column is renumbered, so the reason and type columns
                        // in the same table are unaffected.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL_Maintenance", field1, id, zlkid);
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL_Maintenance", field1, table, keyfield, desc);
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region zlkWorkReason
            // WORKREASON
            table = "zlkGRAIL_WorkReason";
            keyfield = "Code";
            desc = "Description";
            field1 = "WorkReason";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // Only the WorkReason column is renumbered.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL_Maintenance", field1, id, zlkid);
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL_Maintenance", field1, table, keyfield, desc);
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region zlkWorkType
            // WORKTYPE
            table = "zlkGRAIL_WorkType";
            keyfield = "Code";
            desc = "Description";
            field1 = "WorkType";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // Only the WorkType column is renumbered.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL_Maintenance", field1, id, zlkid);
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL_Maintenance", field1, table, keyfield, desc);
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region zlkActivity
            // ACTIVITY
            table = "zlkGRAIL_Activity";
            keyfield = "Code";
            desc = "Description";
            // Activity codes are referenced from GRAIL_WOGrail, not from GRAIL itself.
            field1 = "Activity";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // GRAIL_WOGrail.Activity is renumbered together with the lookup row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL_WOGrail", field1, id, zlkid);
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL_WOGrail", field1, table, keyfield, desc);
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region zlkType
            // TYPE
            table = "zlkGRAIL_Type";
            keyfield = "Code";
            desc = "Description";
            // Type codes are referenced from GRAIL.GuardrailType.
            field1 = "GuardrailType";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // GRAIL.GuardrailType is renumbered together with the lookup row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "GRAIL", field1, id, zlkid);
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "GRAIL", field1, table, keyfield, desc);
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion

            #region GrailCustomFields
            // Each custom column with a lookup (CustomTypeID 1) on GrailCustomFields names its own
            // lookup table. That lookup table is merged like the fixed lists above, with
            // GrailCustomFields.Name as the referencing column.
            sqlcode = "SELECT * FROM [" + tablePrefix + "CustomFields.CustomColumn] WHERE [Table]='GrailCustomFields' AND [Schema]='dbo' AND [CustomTypeID] = 1";
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode, null))
            {
                foreach (DataRow row in dt.Rows)
                {
                    table = row.Field<string>("LookupTableName");
                    // Custom lookup tables are keyed by ID, not Code.
                    keyfield = "ID";
                    desc = "Description";
                    string field = row.Field<string>("Name");

                    // This is checked against the main database's dbo schema. A lookup table named
                    // only in the imported copy is skipped, so its codes stay as they were in the
                    // custom column.
                    if (CommonDBUtils.TableExists(trans, "dbo." + table))
                    {
                        // The shared helper does the clash, remap, delete and copy steps for this
                        // one table and its referencing column in GrailCustomFields.
                        PopulateZLKHelper(true, trans, new Table() { prefix = tablePrefix, table = table, field = keyfield, schema = schema },
                            new ZlkInfo() { id = keyfield, desc = desc },
                            new Table[] { new Table() { prefix = tablePrefix, table = "GrailCustomFields", field = field, schema = schema } },
                            addBracket, true);
                    }
                }
            }
            #endregion
        }

        #endregion
    }

    #region Intersection Population

    public static partial class ImportZLK
    {
        /// <summary>
        /// This follows the same merge steps as the GRAIL lists for the single intersection
        /// traffic-control list. The order is: renumber clashing codes, remap same-description
        /// codes, delete duplicates, then copy the rest.
        /// </summary>
        public static void PopulateIntersectionZLK(SqlTransaction trans, string tablePrefix)
        {
            int Ans = 0;
            int id;
            string sqlcode;
            string table;
            string keyfield;
            String desc;
            String field1;

            #region zlkTrafficControl
            // TRAFFIC CONTROL
            table = "zlkIntersection_TrafficControl";
            keyfield = "Code";
            desc = "Description";
            field1 = "TrafficControl";
            // Same codes different descriptions
            sqlcode = @"SELECT A.* FROM " + tablePrefix + table + @" A WHERE exists (select B." + keyfield + @" from " + table + @" B where A." + keyfield + @"=B." + keyfield + @" and A." + desc + @"<>B." + desc + @")                  AND A." + desc + @" not in(select C." + desc + @" from " + table + @" C) ";
            // The clash rule is the same as for the GRAIL lists: same code, different description,
            // and a description not already in the main list.
            using (DataTable dt = DAL.Inline.GetDataTable(trans, sqlcode))
            {
                if (dt.Rows.Count > 0)
                {
                    //Generate unique ids
                    Ans = GenerateNewID(trans, table, keyfield);
                    // Start above the larger of the main and imported next IDs, so a new code
                    // clashes with neither table.
                    id = GenerateNewID(trans, tablePrefix + table, keyfield);
                    if (Ans > id)
                    {
                        id = Ans;
                    }

                    //First update tables with codes that stay the same (in case new code exists in both zlks)

                    foreach (DataRow row in dt.Rows)
                    {
                        int.TryParse(row["" + keyfield + ""].ToString(), out int zlkid);
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, table, keyfield, id, zlkid);
                        // Intersection.TrafficControl is renumbered together with the lookup row.
                        Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "Intersection", field1, id, zlkid);
                        id = id + 1;
                    }
                }
            }

            // Same descriptions different codes
            Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "Intersection", field1, table, keyfield, desc);
            // Delete any rows left that have the same desc but different code
            Delete_DescriptionSame(trans, tablePrefix, table, desc);
            // Copy rest of file
            DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO " + table + " SELECT * FROM " + tablePrefix + @"" + table + "");
            #endregion
        }
    }

    #endregion
}
