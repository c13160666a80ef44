/*
 * Reads and writes guardrail material rows in GRAIL_Material, each scoped to one guardrail through
 * GrailID. Each read declares its DataTable columns first, fills the table from a reader on a
 * fresh connection and returns it. Each write also sets IsUpdated=1 on the parent Grail row in the
 * same command batch. Create picks the next ID itself from the table's current maximum and inserts
 * inside a transaction, so callers never supply an ID.
 */
using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Guardrail.OM;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
	public class MaterialDAL: DALRINOR.Common.DB.PCL.DALBase, IMaterialDAL
	{
		public MaterialDAL(DALRINOR.Common.DB.PCL.IDBConnectionProvider connectionProvider) : 
			base(connectionProvider)
		{
		}
        #region IMaterialDAL Members

        /// <summary>
        /// Deletes only when both the material ID and its guardrail match, so a mismatched pair
        /// removes nothing; the Grail flag is still set, because the second statement runs either
        /// way.
        /// </summary>
        public void Delete(Material material)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM GRAIL_Material WHERE ID = @ID AND GrailID = @GuardrailID;
              UPDATE Grail SET IsUpdated=1 WHERE ID = @GuardrailID; 
            ",
                "@ID", material.ID, "@GuardrailID", material.GuardrailID);
        }

        /// <summary>
        /// Returns every material of one type on one guardrail. No match yields an empty table that
        /// still has the declared columns.
        /// </summary>
        public DataTable GetMaterials(int guardrailID, MaterialType materialType)
        {
            // Declaring the columns before Load fixes the names and types callers read, such as
            // Material as byte and Quantity as short.
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof (int));
            dt.Columns.Add("Material", typeof (byte));
            dt.Columns.Add("Type", typeof (int));
            dt.Columns.Add("sSize", typeof (string));
            dt.Columns.Add("Quantity", typeof (short));
            dt.Columns.Add("sDesc", typeof (string)); 
            
            using (var cnn = ConnectionProvider.CreateConnection())
            {
                cnn.Open();
                using (var cmd = cnn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT ID, Material, Type, sSize, Quantity, sDesc
                                       FROM GRAIL_Material
                                       WHERE GrailID=@GuardrailID AND Material=@MaterialType ";

                    cmd.AddParameterWithValue("@GuardrailID", guardrailID);
                    cmd.AddParameterWithValue("@MaterialType", materialType);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr); 
                    }
                }
                cnn.Close();
            }
            return dt; 
        }

        /// <summary>
        /// Looks up one material by its ID within a guardrail. Unlike GetMaterials, the result has
        /// no ID column, and an unknown ID or guardrail gives an empty table.
        /// </summary>
        public DataTable GetMaterial(int guardrailID, int materialID)
        {
            var dt = new DataTable();
            dt.Columns.Add("Material", typeof (byte));
            dt.Columns.Add("Type", typeof (int));
            dt.Columns.Add("sSize", typeof (string));
            dt.Columns.Add("Quantity", typeof (short));
            dt.Columns.Add("sDesc", typeof (string)); 
            
            using (var cnn = ConnectionProvider.CreateConnection())
            {
                cnn.Open();
                using (var cmd = cnn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT Material, Type, sSize, Quantity, sDesc
                                       FROM GRAIL_Material
                                       WHERE [ID]=@ID AND GrailID=@GuardrailID";

                    cmd.AddParameterWithValue("@ID", materialID);
                    cmd.AddParameterWithValue("@GuardrailID", guardrailID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr); 
                    }
                }
                cnn.Close();
            }
            return dt; 
        }

        /// <summary>
        /// Overwrites type, size, quantity and description. The Material category column keeps its
        /// stored value, and the type written comes from the type argument, not from the material
        /// object.
        /// </summary>
        public void Save(Material material, int type)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE GRAIL_Material
            SET [Type] = @Type ,
                [sSize] = @Size ,
                [Quantity] = @Quantity ,
                [sDesc] = @Description
            WHERE [ID] = @ID AND GrailID = @GuardrailID; 
            UPDATE Grail SET IsUpdated=1 WHERE ID = @GuardrailID; ", 
                "@ID", material.ID, "@GuardrailID", material.GuardrailID, "@Type", type,
                "@Size", material.Size, "@Quantity", material.Quantity, "@Description", material.Description);
        }

        /// <summary>
        /// The new row's ID is one above the current maximum. An empty table returns NULL, which
        /// leaves id at 0 and gives 1; a maximum of 41 gives 42.
        /// </summary>
        public void Create(Material material, int type)
        {
            object o = Inline.GetScalar(ConnectionProvider,
                @"Select max(ID) from Grail_Material");
            var id = 0;

            if (o != null && (o != DBNull.Value))
            {
                id = Convert.ToInt32(o);
            }

            id++;

            // The insert uses a connection from the static OMDAL provider, not the provider given
            // to this instance. It runs in a transaction, so the row and the Grail flag commit
            // together.
            using (var cnn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cnn.Open();
                using (var tx = cnn.BeginTransaction())
                {
                    try
                    {
                        // MaterialType is cast to byte to match the Material column, which
                        // GetMaterials reads back as byte.
                        Inline.ExecuteNonQuery(tx, @"INSERT INTO GRAIL_Material (ID, GrailID, Material, Type, sSize, Quantity, sDesc )
                                   VALUES (@ID, @GuardrailID, @Material, @Type, @Size, @Quantity, @Description);
                       UPDATE Grail SET IsUpdated=1 WHERE ID = @GuardrailID;",
                           "@ID", id, "@GuardrailID", material.GuardrailID, "@Material", (byte)material.MaterialType, "@Type", type,
                           "@Size", material.Size, "@Quantity", material.Quantity, "@Description", material.Description);
                        tx.Commit();

                    }
                    catch (Exception ex)
                    {
                        id = 0;
                        // Any failure rolls back both statements, and the error is rethrown as a
                        // GuardrailOMException with the original error as its inner exception.
                        tx.Rollback();
                        throw new GuardrailOMException(
                            "Failed inserting Guardrail Material into the database.", ex);
                    }
                    cnn.Close(); 
                }
            }
        }

        #endregion
    }
}
