/*
 * Deletes and saves structure-rating presets for a segment in ROAD_IBR_Presets, with Save choosing
 * insert or update by the preset's ID.
 */
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class IBRPresetDAL : DALBase, IIBRPresetDAL
    {
        public IBRPresetDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public void Delete(int id)
        {
            // Deleting an ID that has no row affects nothing and raises no error.
            DALUtils.ExecuteNonQuery(ConnectionProvider,
               @"DELETE FROM dbo.ROAD_IBR_Presets WHERE ID=@ID",
               CommandType.Text, "@ID", id);
        }

        public int Save(IBRPreset ibr)
        {
            // One batch returns the row's ID: ID 0 inserts and selects SCOPE_IDENTITY, any other
            // ID updates and returns that ID unchanged, e.g. 7 gives 7 even if no row 7 exists.
            return (int)DALUtils.GetScalar(ConnectionProvider,
               "DECLARE @NewID int; " + (ibr.ID == 0 ?
               @"Insert Into dbo.ROAD_IBR_Presets (SegmentID, StructureRating, EditedBy)
      				VALUES (@SegmentID, @StructureRating, @EditedBy)
		      	   SET @NewID=SCOPE_IDENTITY();" :
               @"UPDATE dbo.ROAD_IBR_Presets SET
			      	SegmentID=@SegmentID,
					      StructureRating=@StructureRating,
					      EditedBy = @EditedBy
			         WHERE ID=@ID;
			         SET @NewID=@ID;") + " Select @NewID",
               CommandType.Text,
               "@ID", ibr.ID,
               "@SegmentID", ibr.SegmentID,
               "@StructureRating", (byte)ibr.StructureRating,
               "@EditedBy", ibr.EditedBy);
        }
    }
}
