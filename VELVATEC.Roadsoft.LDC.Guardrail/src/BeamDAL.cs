/*
 * Reads block rows for a guardrail from GRAIL_Material, the table it shares with other material
 * kinds, and turns them into Block objects. The Material column tells blocks apart from the other
 * kinds. GetBlocks and GetBlock each open a connection of their own and load the query result into
 * a DataTable whose columns are declared first. LoadActivities passes the GetBlocks table to
 * PopulateBlocks, which resolves each block's type through Lookups.BeamLookup's counterpart,
 * Lookups.BlockLookup. Delete and Save run no SQL here; they call the entity's own Delete and
 * Save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Guardrail.OM;
using DALRINOR.Entity.Core;
using System.Collections.ObjectModel;



namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    /// Implements both the beam interface and the generic asset-activity loader, so either kind of
    /// caller gets the same query and mapping.
    /// </summary>
    public class BeamDAL : DALBase, IBeamDAL, IAssetActivityDAL<Beam>
    {
        public BeamDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #region IBeamDAL Members

        public DataTable GetBeams(int grailID)
        {
            // The columns are declared before Load so that DataTable.Load fills them by name with
            // these types. PopulateBeams relies on Quantity being short and Type being int when it
            // unboxes them.
            DataTable tbl;
            tbl = new DataTable();
            tbl.Columns.Add("ID", typeof(int));
            tbl.Columns.Add("GrailID", typeof(int));
            tbl.Columns.Add("Material", typeof(byte));
            tbl.Columns.Add("Type", typeof(int));
            tbl.Columns.Add("sSize", typeof(string));
            tbl.Columns.Add("Quantity", typeof(short));
            tbl.Columns.Add("sDesc", typeof(string));


            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText =
        @"SELECT ID, GrailID, Material, Type, sSize, Quantity, sDesc
                                       FROM GRAIL_Material
                                       WHERE GrailID=@GuardrailID AND Material=@MaterialType ";
                    cmd.AddParameterWithValue("@GuardrailID", grailID);
                    // The enum is passed as its integer value, so only rows whose Material equals
                    // the beam code come back. A guardrail with no beams yields an empty table
                    // that still has the declared columns.
                    cmd.AddParameterWithValue("@MaterialType", (int)MaterialType.Beam);

                    using (var reader = cmd.ExecuteReader())
                    {
                        tbl.Load(reader);
                    }
                }

                conn.Close();
            }

            return tbl;
        }


        public DataTable GetBeam(int grailID, int materialID)
        {
            DataTable tbl;
            tbl = new DataTable();
            tbl.Columns.Add("ID", typeof(int));
            tbl.Columns.Add("GrailID", typeof(int));
            tbl.Columns.Add("Material", typeof(byte));
            tbl.Columns.Add("Type", typeof(int));
            tbl.Columns.Add("sSize", typeof(string));
            tbl.Columns.Add("Quantity", typeof(short));
            tbl.Columns.Add("sDesc", typeof(string));


            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Matches on the row ID and the guardrail ID only, with no Material test, so
                    // the row is returned whatever its material kind. When nothing matches, the
                    // table is empty.
                    cmd.CommandText =
        @"SELECT ID, GrailID, Material, Type, sSize, Quantity, sDesc
                                       FROM GRAIL_Material
                                       WHERE [ID]=@ID AND GrailID=@GuardrailID";
                    cmd.AddParameterWithValue("@ID", materialID);
                    cmd.AddParameterWithValue("@GuardrailID", grailID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        tbl.Load(reader);
                    }
                }

                conn.Close();
            }

            return tbl;
        }


        /// <summary>
        /// Makes no database call itself; the Beam instance carries out its own deletion.
        /// </summary>
        public void Delete(Beam beam)
        {
            beam.Delete();
        }


        public void Save(Material material, int type)
        {
            material.Save(type);

        }
        #endregion


        #region IAssetActivityDAL<Beam> Members

        public ObservableCollection<Beam> LoadActivities(int assetID)
        {
            var dtl = GetBeams(assetID);
            return new ObservableCollection<Beam>(PopulateBeams(dtl));
        }

        #endregion

        #region IAssetActivityDAL<Beam> Members


        /// <summary>
        /// subAssetID is ignored, and the beams of the whole guardrail are returned.
        /// </summary>
        public ObservableCollection<Beam> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        #endregion


        /// <summary>
        /// This is a lazy iterator, but the ObservableCollection constructor in LoadActivities
        /// enumerates it at once, so every lookup call happens during that call.
        /// </summary>
        private IEnumerable<Beam> PopulateBeams(DataTable beams)
        {
            foreach (DataRow dr in beams.Rows)
            {
                // "id" still finds the ID column because DataRow name lookup falls back to a
                // case-insensitive match.
                var id = (int)dr["id"];
                // A null GrailID turns into an empty string here, and int.Parse then throws
                // FormatException.
                var assetID = int.Parse(dr["GrailID"].ToString());
                // Fixed to Beam instead of being read from the row, since the query already
                // restricted Material to beams.
                MaterialType type = MaterialType.Beam;
                string size = dr["sSize"].ToString();
                // These unboxing casts need non-null values of exactly the declared types, so a
                // null Quantity or Type throws InvalidCastException. A null size or description
                // simply becomes an empty string through ToString.
                short quantity = (short)dr["Quantity"];
                string desc = (dr["sDesc"].ToString());
                var beamType = Lookups.BeamLookup.GetByID((int)dr["Type"]);

                yield return new Beam(id, assetID, desc, type, quantity, size, beamType);
            }
        }



    }
}
