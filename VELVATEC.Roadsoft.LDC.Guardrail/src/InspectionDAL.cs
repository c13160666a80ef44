/*
 * Reads and writes guardrail inspection records in the GRAIL_Inspection table, and through
 * LoadActivities turns them into Inspection objects for an asset's activity list. Create, Save and
 * Delete each also set IsUpdated=1 on the owning GRAIL row, so a change to an inspection marks its
 * guardrail as changed. Reads, updates and deletes match a row on both ID and GrailID, while
 * Create picks the next ID as one above the table's current maximum. LoadActivities builds on
 * GetInspections, so its conversions depend on the column names, types and order declared there.
 */
using System;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class InspectionDAL : DALRINOR.Common.DB.PCL.DALBase, IInspectionDAL, DALRINOR.Entity.Core.IAssetActivityDAL<Inspection>
    {
        public InspectionDAL(DALRINOR.Common.DB.PCL.IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #region IInspectionDAL Members

        public void Delete(Inspection inspection)
        {
            DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, true,
                                                    @"DELETE FROM GRAIL_Inspection WHERE ID = @ID AND GrailID = @GrailID;
            UPDATE GRAIL SET IsUpdated=1 WHERE Grail.ID = @GrailID;",
                "@ID", inspection.ID, "@GrailID", inspection.GuardrailID);
        }

        /// <summary>
        /// Returns at most the one inspection matching both keys, as a table whose schema is
        /// declared up front. With no match, the table has its columns but no rows. Unlike
        /// GetInspections, ID and GrailID are not among its columns.
        /// </summary>
        public System.Data.DataTable GetInspection(int inspID, int grailID)
        {
            System.Data.DataTable table = new System.Data.DataTable();
            // Declaring the columns before Load fixes their names and .NET types, e.g. Condition
            // as Int16.
            table.Columns.Add("InspectDate", Type.GetType("System.DateTime"));
            table.Columns.Add("Inspectors", Type.GetType("System.String"));
            table.Columns.Add("Condition", Type.GetType("System.Int16"));
            table.Columns.Add("GrailPriority", Type.GetType("System.Int16"));
            table.Columns.Add("BeamLength", Type.GetType("System.Int16"));
            table.Columns.Add("FlatUnit", Type.GetType("System.Int16"));
            table.Columns.Add("CurvedBeamLength", Type.GetType("System.Int16"));
            table.Columns.Add("CurvedUnit", Type.GetType("System.Int16"));
            table.Columns.Add("EstimRadius", Type.GetType("System.Int16"));
            table.Columns.Add("RadiusUnit", Type.GetType("System.Int16"));
            table.Columns.Add("Posts", Type.GetType("System.Int16"));
            table.Columns.Add("Terminals", Type.GetType("System.Int16"));
            table.Columns.Add("Reflectors", Type.GetType("System.Int16"));
            table.Columns.Add("ReplaceAttenuator", Type.GetType("System.Boolean"));
            table.Columns.Add("Anchor", Type.GetType("System.String"));
            table.Columns.Add("TrafficControl", Type.GetType("System.String"));
            table.Columns.Add("AccidentDate", Type.GetType("System.DateTime"));
            table.Columns.Add("PoliceRptNum", Type.GetType("System.String"));
            table.Columns.Add("Memo", Type.GetType("System.String"));
            table.Columns.Add("IsNew", Type.GetType("System.Boolean"));

            using (var openConn = ConnectionProvider.CreateConnection())
            {
                // The connection is opened and closed within this call. The using blocks dispose
                // the command, reader and connection even if the query throws.
                openConn.Open();
                using (var comm = openConn.CreateCommand())
                {
                    comm.CommandType = System.Data.CommandType.Text;
                    comm.CommandText = @"SELECT i.InspectDate, i.Inspectors, i.Condition, i.GrailPriority, i.BeamLength, i.FlatUnit, 
                                              i.CurvedBeamLength, CurvedUnit,i.EstimRadius, i.RadiusUnit, i.Posts, i.Terminals, i.Reflectors, 
                                              i.ReplaceAttenuator, i.Anchor, i.TrafficControl, i.AccidentDate, i.PoliceRptNum, i.Memo, i.IsNew
                                       FROM GRAIL_Inspection i 
                                       WHERE i.ID = @ID AND i.GrailID = @GrailID";
                    comm.AddParameterWithValue("@ID", inspID);
                    comm.AddParameterWithValue("@GrailID", grailID);

                    using (var reader = comm.ExecuteReader())
                    {
                        // Load consumes the whole reader before the using block disposes it.
                        table.Load(reader);
                    }
                }
                openConn.Close();
            }

            return table;
        }

        /// <summary>
        /// Lists every inspection of one guardrail, newest InspectDate first. LoadActivities keeps
        /// this order and depends on the column types declared below.
        /// </summary>
        public System.Data.DataTable GetInspections(int grailID)
        {
            System.Data.DataTable table = new System.Data.DataTable();
            // The Int16 declarations are what let LoadActivities unbox EstimRadius, Posts,
            // Terminals and Reflectors directly as short. Condition, GrailPriority and the unit
            // columns are instead read through text parsing.
            table.Columns.Add("ID", Type.GetType("System.Int32"));
            table.Columns.Add("GrailID", Type.GetType("System.Int32"));
            table.Columns.Add("InspectDate", Type.GetType("System.DateTime"));
            table.Columns.Add("Inspectors", Type.GetType("System.String"));
            table.Columns.Add("Condition", Type.GetType("System.Int16"));
            table.Columns.Add("GrailPriority", Type.GetType("System.Int16"));
            table.Columns.Add("BeamLength", Type.GetType("System.Int16"));
            table.Columns.Add("FlatUnit", Type.GetType("System.Int16"));
            table.Columns.Add("CurvedBeamLength", Type.GetType("System.Int16"));
            table.Columns.Add("CurvedUnit", Type.GetType("System.Int16"));
            table.Columns.Add("EstimRadius", Type.GetType("System.Int16"));
            table.Columns.Add("RadiusUnit", Type.GetType("System.Int16"));
            table.Columns.Add("Posts", Type.GetType("System.Int16"));
            table.Columns.Add("Terminals", Type.GetType("System.Int16"));
            table.Columns.Add("Reflectors", Type.GetType("System.Int16"));
            table.Columns.Add("ReplaceAttenuator", Type.GetType("System.Boolean"));
            table.Columns.Add("Anchor", Type.GetType("System.String"));
            table.Columns.Add("TrafficControl", Type.GetType("System.String"));
            table.Columns.Add("AccidentDate", Type.GetType("System.DateTime"));
            table.Columns.Add("PoliceRptNum", Type.GetType("System.String"));
            table.Columns.Add("Memo", Type.GetType("System.String"));
            table.Columns.Add("IsNew", Type.GetType("System.Boolean"));

            using (var openConn = ConnectionProvider.CreateConnection())
            {
                openConn.Open();
                using (var comm = openConn.CreateCommand())
                {
                    comm.CommandType = System.Data.CommandType.Text;
                    comm.CommandText = @"SELECT i.ID, i.GrailID, i.InspectDate, i.Inspectors, i.Condition, i.GrailPriority, i.BeamLength, i.FlatUnit, 
                                              i.CurvedBeamLength, CurvedUnit,i.EstimRadius, i.RadiusUnit, i.Posts, i.Terminals, i.Reflectors, 
                                              i.ReplaceAttenuator, i.Anchor, i.TrafficControl, i.AccidentDate, i.PoliceRptNum, i.Memo, i.IsNew
                                       FROM GRAIL_Inspection i 
                                       WHERE i.GrailID = @GrailID
                                       ORDER BY i.InspectDate DESC";

                    comm.AddParameterWithValue("@GrailID", grailID);

                    using (var reader = comm.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                }
                openConn.Close();
            }

            return table;
        }

        public void Save(Inspection insp)
        {
            DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE GRAIL_Inspection
            SET [InspectDate] = @InspectDate ,
                [Inspectors] = @Inspectors ,
                [Condition] = @Condition ,
                [GrailPriority] = @GrailPriority ,
                [BeamLength] = @BeamLength ,
                [FlatUnit] = @FlatUnit ,
                [CurvedBeamLength] = @CBeamLen ,
                [CurvedUnit] = @CurvedUnit ,
                [EstimRadius] = @EstimRadius ,
                [RadiusUnit] = @RadiusUnit ,
                [Posts] = @Posts ,
                [Terminals] = @Terminals ,
                [Reflectors] = @Reflectors ,
                [ReplaceAttenuator] = @Repl ,
                [Anchor] = @Anchor ,
                [TrafficControl] = @TrafficControl ,
                [AccidentDate] = @AccidentDate ,
                [PoliceRptNum] = @PoliceRptNum ,
                [Memo] = @Memo
            WHERE [ID] = @ID AND GrailID = @GrailID;
            UPDATE GRAIL SET IsUpdated=1 WHERE Grail.ID = @GrailID;",
                                  "@ID", insp.ID, "@GrailID", insp.GuardrailID,
                                  "@InspectDate", insp.InspectDate,
                                  "@Inspectors", insp.Inspectors,
                                  "@Condition", insp.Condition,
                                  "@GrailPriority", insp.GrailPriority,
                                  "@BeamLength", insp.BeamLength,
                                  "@FlatUnit", insp.FlatUnit,
                                  "@CBeamLen", insp.CurvedBeamLength,
                                  "@CurvedUnit", insp.CurvedUnit,
                                  "@EstimRadius", insp.EstimRadius,
                                  "@RadiusUnit", insp.RadiusUnit,
                                  "@Posts", insp.Posts,
                                  "@Terminals", insp.Terminals,
                                  "@Reflectors", insp.Reflectors,
                                  "@Repl", insp.ReplaceAttenuator,
                                  "@Anchor", insp.Anchor,
                                  "@TrafficControl", insp.TrafficCtl,
                                  "@AccidentDate", insp.AccidentDate,
                                  "@PoliceRptNum", insp.PoliceRptNum,
                                  "@Memo", insp.Memo);
        }

        #endregion

        #region IAssetActivityDAL Members

        /// <summary>
        /// Converts each row from GetInspections into an Inspection, keeping the newest-first
        /// order. Enum and integer code columns are read with ToString plus TryParse, so a NULL
        /// (which prints as an empty string) or an out-of-range value becomes 0 instead of
        /// throwing. For example, a Condition of 300 fails byte.TryParse and yields
        /// (GuardrailCondition)0. Columns read with a direct cast (InspectDate, EstimRadius, Posts,
        /// Terminals, Reflectors, ReplaceAttenuator, ID, IsNew) throw InvalidCastException when
        /// NULL.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Inspection> LoadActivities(int assetID)
        {
            System.Data.DataTable table = GetInspections(assetID);

            System.Collections.ObjectModel.ObservableCollection<Inspection> activities = new System.Collections.ObjectModel.ObservableCollection<Inspection>();
            foreach (System.Data.DataRow row in table.Rows)
            {
                DateTime inspDate = (DateTime)row["InspectDate"];
                string inspectors = row["Inspectors"].ToString();
                // The variables b and ii are reused for every parse. TryParse resets its out value
                // to 0 on failure, so a failed parse never carries over the previous column's
                // value.
                byte b;
                byte.TryParse(row["Condition"].ToString(), out b);
                GuardrailCondition cond = (GuardrailCondition)b;
                int ii;
                int.TryParse(row["GrailPriority"].ToString(), out ii);
                int grailPriority = ii;
                int.TryParse(row["BeamLength"].ToString(), out ii);
                int beamLength = ii;
                byte.TryParse(row["FlatUnit"].ToString(), out b);
                Unit flatUnit = (Unit)b;
                int.TryParse(row["CurvedBeamLength"].ToString(), out ii);
                int curvBeamLen = ii;
                byte.TryParse(row["CurvedUnit"].ToString(), out b);
                Unit curvUnit = (Unit)b;
                short estimRadius = (short)row["EstimRadius"];
                byte.TryParse(row["RadiusUnit"].ToString(), out b);
                Unit radUnit = (Unit)b;
                short posts = (short)row["Posts"];
                short terminals = (short)row["Terminals"];
                short reflectors = (short)row["Reflectors"];
                bool replAtten = (bool)row["ReplaceAttenuator"];
                string anchor = row["Anchor"].ToString();
                string trafCtrl = row["TrafficControl"].ToString();
                // A NULL AccidentDate in the database becomes default(DateTime), since DBNull
                // cannot be unboxed to DateTime.
                DateTime accidentDate = row.IsNull("AccidentDate") ? default(DateTime) : (DateTime)row["AccidentDate"];
                string policeNum = row["PoliceRptNum"].ToString();
                string memo = row["Memo"].ToString();
                // ID comes from the row. The asset ID given to the Inspection is the assetID
                // argument, which equals the row's GrailID because GetInspections filtered on it.
                int inspID = (int)row["ID"];

                bool isNew = false;
                if (row.Table.Columns.Contains("IsNew"))
                {
                    isNew = (bool)row["IsNew"];
                }

                activities.Add(new Inspection(inspID, assetID, inspDate, inspectors, cond, grailPriority, beamLength, flatUnit,
                    curvBeamLen, curvUnit, estimRadius, radUnit, posts, terminals, reflectors, replAtten, anchor, trafCtrl,
                    accidentDate, policeNum, memo, isNew));
            }

            return activities;
        }

        /// <summary>
        /// subAssetID is ignored, and inspections are loaded for the whole asset.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Inspection> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        #endregion

        #region IInspectionDAL Members


        /// <summary>
        /// Inserts the inspection with an ID one above the table's current maximum and IsNew set to
        /// 1, then flags the guardrail. If the table is empty, max(ID) comes back as NULL and the
        /// first ID is 1; with a maximum of 41, the new row gets 42. The inspection's own ID is
        /// neither read nor updated here.
        /// </summary>
        public void Create(Inspection inspection)
        {
            // This lookup runs on the instance's ConnectionProvider, separately from the
            // connection that the insert below uses.
            object idobj = DALRINOR.Common.DB.PCL.DALUtils.Inline.GetScalar(ConnectionProvider, "Select max(ID) from GRAIL_Inspection");

            int id = 0;
            if (idobj != null && idobj != DBNull.Value)
            {
                id = Convert.ToInt32(idobj);
            }

            id++;
            // The insert and the flag update share one connection, taken from the static
            // OMDAL.ConnectionProvider rather than from this instance's provider.
            using (var conn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();

                try
                {
                    // GrailPriority is written as 0 rather than taken from the inspection, and
                    // IsNew is the literal 1 in the VALUES list.
                    DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(conn, @"INSERT INTO GRAIL_Inspection (ID, GrailID, InspectDate, Inspectors, Condition, GrailPriority, BeamLength,
                     FlatUnit, CurvedBeamLength, CurvedUnit, EstimRadius, RadiusUnit, Posts, Terminals, Reflectors, ReplaceAttenuator, Anchor, TrafficControl, AccidentDate, 
                     PoliceRptNum, Memo, IsNew)
                   VALUES (@ID, @GrailID, @InspectDate, @Inspectors, @Condition, @GrailPriority, @BeamLength, @FlatUnit, @CurvedBeamLength, @CurvedUnit, @EstimRadius,
                     @RadiusUnit, @Posts, @Terminals, @Reflectors, @ReplaceAttenuator, @Anchor, @TrafficCtl, @AccidentDate, @PoliceRptNum, @Memo, 1)",
                            "@ID", id,
                            "@GrailID", inspection.GuardrailID,
                            "@InspectDate", inspection.InspectDate,
                            "@Inspectors", inspection.Inspectors,
                            "@Condition", inspection.Condition,
                            "@GrailPriority", 0,
                            "@BeamLength", inspection.BeamLength,
                            "@FlatUnit", inspection.FlatUnit,
                             "@CurvedBeamLength", inspection.CurvedBeamLength,
                            "@CurvedUnit", inspection.CurvedUnit,
                            "@EstimRadius", inspection.EstimRadius,
                            "@RadiusUnit", inspection.RadiusUnit,
                            "@Posts", inspection.Posts,
                            "@Terminals", inspection.Terminals,
                            "@Reflectors", inspection.Reflectors,
                            "@ReplaceAttenuator", inspection.ReplaceAttenuator,
                            "@Anchor", inspection.Anchor,
                            "@TrafficCtl", inspection.TrafficCtl,
                            "@AccidentDate", inspection.AccidentDate,
                            "@PoliceRptNum", inspection.PoliceRptNum,
                            "@Memo", inspection.Memo);

                    // Runs only after the insert succeeded, because an exception from the insert
                    // skips this and goes straight to the catch.
                    DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(conn, @"UPDATE GRAIL SET IsUpdated=1 WHERE Grail.ID = @GrailID",
                                      "@GrailID", inspection.GuardrailID);

                }
                catch (Exception e)
                {
                    // A failure from either statement is wrapped in GuardrailOMException, with the
                    // original kept as the inner exception. The using block still disposes the
                    // connection even though Close below is skipped.
                    throw new VELVATEC.Roadsoft.Guardrail.OM.GuardrailOMException("Failed inserting Guardrail Intersection into the database.", e);
                }
                conn.Close();
            }
        }

        #endregion
    }
}
