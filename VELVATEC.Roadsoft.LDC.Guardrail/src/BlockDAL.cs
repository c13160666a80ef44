/*
 * Does for blocks what the beam DAL does for beams, against the same GRAIL_Material table,
 * selecting rows whose Material column holds the block code. The two fetch methods each open a
 * connection, run a parameterized SELECT and load it into a pre-typed DataTable. LoadActivities
 * maps the guardrail's rows to Block objects through PopulateBlocks and Lookups.BlockLookup.
 * Delete and Save only forward to methods on the entity, so those operations happen outside this
 * class.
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
    /// Serves as both the block-specific DAL and the generic asset-activity loader for Block.
    /// </summary>
    public class BlockDAL : DALBase, IBlockDAL, IAssetActivityDAL<Block>
    {
        public BlockDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #region IBlockDAL Members

        public DataTable GetBlocks(int grailID)
        {
            // Predeclared column types decide how Load stores each value, and PopulateBlocks later
            // unboxes Quantity as short and Type as int.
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
                    // Only rows whose Material column equals the integer value of
                    // MaterialType.Block are returned. A guardrail with no blocks gives an empty
                    // table with these columns.
                    cmd.AddParameterWithValue("@MaterialType", (int)MaterialType.Block);

                    using (var reader = cmd.ExecuteReader())
                    {
                        tbl.Load(reader);
                    }
                }

                conn.Close();
            }

            return tbl;
        }



        public DataTable GetBlock(int grailID, int materialID)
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
                    // Selects by row ID within the guardrail without checking Material, so a row
                    // of another material kind with that ID would also be returned. No match gives
                    // an empty table.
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


        public void Delete(Block block)
        {
            block.Delete();
        }


        /// <summary>
        /// The type argument is passed straight to Material.Save, and no SQL runs here.
        /// </summary>
        public void Save(Material material, int type)
        {
            material.Save(type);

        }
        #endregion

        #region IAssetActivityDAL<Block> Members

        public ObservableCollection<Block> LoadActivities(int assetID)
        {
            var dtl = GetBlocks(assetID);
            return new ObservableCollection<Block>(PopulateBlocks(dtl));
        }

        #endregion

        #region IAssetActivityDAL<Block> Members


        /// <summary>
        /// subAssetID plays no part, and the result is the same as the single-argument overload.
        /// </summary>
        public ObservableCollection<Block> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        #endregion


        /// <summary>
        /// The iterator runs in full when LoadActivities builds its ObservableCollection, so a bad
        /// row throws at that point.
        /// </summary>
        private IEnumerable<Block> PopulateBlocks(DataTable blocks)
        {
            foreach (DataRow dr in blocks.Rows)
            {
                var id = (int)dr["id"];
                // Parsing the ToString form of GrailID means a null value throws FormatException
                // rather than InvalidCastException.
                var assetID = int.Parse(dr["GrailID"].ToString());
                MaterialType type = MaterialType.Block;
                string size = dr["sSize"].ToString();
                // Unboxing requires a non-null short, and the same holds for the int cast of Type
                // below. Null sSize or sDesc values come out as empty strings.
                short quantity = (short)dr["Quantity"];
                string desc = (dr["sDesc"].ToString());
                // The variable is named beamType but holds the block type found through
                // BlockLookup for the row's Type value.
                var beamType = Lookups.BlockLookup.GetByID((int)dr["Type"]);

                yield return new Block(id, assetID, desc, type, quantity, size, beamType);
            }
        }


    }
}
