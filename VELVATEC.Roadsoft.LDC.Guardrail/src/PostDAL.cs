/*
 * Serves posts for one guardrail; posts are GRAIL_Material rows whose Material column equals
 * MaterialType.Post. GetPosts and GetPost return DataTables. LoadActivities turns GetPosts' rows
 * into Post objects through PopulatePosts, which resolves each post type through the post lookup.
 * Delete and Save run no SQL here and hand the work to the entity's own Delete and Save methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Core;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
	public class PostDAL: DALRINOR.Common.DB.PCL.DALBase, IPostDAL, IAssetActivityDAL<Post>
	{
		public PostDAL(DALRINOR.Common.DB.PCL.IDBConnectionProvider connectionProvider) : 
			base(connectionProvider)
		{
		}

        #region IPostDAL Members

        /// <summary>
        /// Returns post rows only, because the material filter is fixed to MaterialType.Post,
        /// passed as an int.
        /// </summary>
        public DataTable GetPosts(int grailID)
        {
            // PopulatePosts unboxes Quantity and Type directly, so it relies on the short and int
            // types declared here.
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof (int));
            dt.Columns.Add("GrailID", typeof (int));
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
                    cmd.CommandText = @"SELECT ID, GrailID, Material, Type, sSize, Quantity, sDesc
                                       FROM GRAIL_Material
                                       WHERE GrailID=@GuardrailID AND Material=@MaterialType ";

                    cmd.AddParameterWithValue("@GuardrailID", grailID);
                    cmd.AddParameterWithValue("@MaterialType", (int)MaterialType.Post);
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
        /// Unlike GetPosts, this query has no material-type filter, so any material ID on the
        /// guardrail matches, whether or not it is a post.
        /// </summary>
        public DataTable GetPost(int grailID, int materialID)
        {
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof (int));
            dt.Columns.Add("GrailID", typeof (int));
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
                    cmd.CommandText = @"SELECT ID, GrailID, Material, Type, sSize, Quantity, sDesc
                                       FROM GRAIL_Material
                                       WHERE [ID]=@ID AND GrailID=@GuardrailID";

                    cmd.AddParameterWithValue("@ID", materialID);
                    cmd.AddParameterWithValue("@GuardrailID", grailID);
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
        /// Delegates to the entity, which does its own deleting.
        /// </summary>
        public void Delete(Post post)
        {
            post.Delete();
        }

	    /// <summary>
	    /// Takes a Material rather than a Post and forwards the type argument to the entity's own
	    /// Save.
	    /// </summary>
	    public void Save(Material material, int type)
        {
            material.Save(type);
        }

        #endregion

        #region IAssetActivityDAL<Post> Members

        /// <summary>
        /// The ObservableCollection constructor enumerates PopulatePosts, so every row is mapped
        /// before the collection is returned.
        /// </summary>
        public ObservableCollection<Post> LoadActivities(int assetID)
        {
            DataTable dt = GetPosts(assetID);
            return new ObservableCollection<Post>(PopulatePosts(dt));
        }

        /// <summary>
        /// subAssetID is ignored; posts are loaded per guardrail only.
        /// </summary>
        public ObservableCollection<Post> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        #endregion

        #region Utility

        /// <summary>
        /// Runs lazily, one Post per row, as the caller enumerates. Quantity and Type are unboxed
        /// directly, so a NULL in either column would make the cast throw.
        /// </summary>
        private IEnumerable<Post> PopulatePosts(DataTable posts)
        {
            foreach (DataRow dr in posts.Rows)
            {
                // DataRow column lookup falls back to a case-insensitive match, so "id" finds the
                // ID column.
                var id = (int)dr["id"];
                // GrailID is parsed from its text, which works whatever numeric type the column
                // holds.
                var grailID = int.Parse(dr["GrailID"].ToString());
                var material = MaterialType.Post;
                var size = dr["sSize"].ToString();
                var quantity = (short)dr["Quantity"];
                var desc = dr["sDesc"].ToString();
                // Type is unboxed as the int declared in GetPosts, then resolved to a
                // PostLookupValue.
                PostLookupValue postType = Lookups.PostLookup.GetByID((int)dr["Type"]);
                yield return new Post(id, grailID, desc, material, quantity, size, postType);
            }
        }
	    #endregion
    }
}
