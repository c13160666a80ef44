/*
 * Creates and deletes linear pavement-mark shapes, and lists the PR numbers that have linear
 * segments, by running inline SQL through DALUtils on the shared connection provider. Each create
 * runs as one SQL batch. A temp table holds the next UID so that the feature row in TTK_PMarkL_FEA
 * and the geometry row in TTK_PMarkL_GEO get the same key. The batch's final SELECT hands that UID
 * back as the scalar, which the C# side parses to an int. DeleteShape undoes a create by removing
 * both rows that share the UID.
 */
using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.PavementMark.TempObjectsFromRS;

namespace VELVATEC.LDC.PavementMark.Linear
{
  public class LinearMarkDataManagerDAL : DALBase, ILinearMarkDataManagerDAL
  {
    /// <summary>
    /// Makes a new shape for a segment by copying the bounds, shape type and geometry of the row
    /// with the highest UID in TTK_PMarkL_GEO. The new UID is one past the highest UID in
    /// TTK_PMarkL_FEA, kept in a temp table so all three statements use the same value. If the
    /// feature table is empty, the new UID is 1.
    /// </summary>
    private const string _CREATE_SHAPE = @"CREATE TEMP TABLE _Variables(Name TEXT PRIMARY KEY, intVal INTEGER);
            INSERT INTO _Variables (Name, intVal) VALUES('uid', COALESCE((SELECT MAX(UID) FROM TTK_PMarkL_FEA), 0)+1);
            INSERT INTO TTK_PMarkL_FEA (UID, ORIG_ID, ID) VALUES((SELECT intVal FROM _Variables WHERE Name='uid' Limit 1), @SegmentID, @SegmentID);
            INSERT INTO TTK_PMarkL_GEO (UID, XMIN, XMAX, YMIN, YMAX, SHAPETYPE, GEOMETRY) 
               VALUES(  
                  (SELECT intVal FROM _Variables WHERE Name='uid' Limit 1),
                  (SELECT TTK_PMarkL_GEO.XMIN FROM TTK_PMarkL_GEO WHERE UID=(SELECT MAX(UID) FROM TTK_PMarkL_GEO) LIMIT 1),
                  (SELECT TTK_PMarkL_GEO.XMAX FROM TTK_PMarkL_GEO WHERE UID=(SELECT MAX(UID) FROM TTK_PMarkL_GEO) LIMIT 1),
                  (SELECT TTK_PMarkL_GEO.YMIN FROM TTK_PMarkL_GEO WHERE UID=(SELECT MAX(UID) FROM TTK_PMarkL_GEO) LIMIT 1),
                  (SELECT TTK_PMarkL_GEO.YMAX FROM TTK_PMarkL_GEO WHERE UID=(SELECT MAX(UID) FROM TTK_PMarkL_GEO) LIMIT 1),
                  (SELECT TTK_PMarkL_GEO.SHAPETYPE FROM TTK_PMarkL_GEO WHERE UID=(SELECT MAX(UID) FROM TTK_PMarkL_GEO) LIMIT 1),
                  (SELECT TTK_PMarkL_GEO.GEOMETRY FROM TTK_PMarkL_GEO WHERE UID=(SELECT MAX(UID) FROM TTK_PMarkL_GEO) LIMIT 1)
               );
            SELECT intVal AS [ID] FROM _Variables WHERE Name='uid' Limit 1 ";

    private const string _CREATE_SHAPE_FROM_FRAMEWORK_SHAPE = @"CREATE TEMP TABLE _Variables(Name TEXT PRIMARY KEY, intVal INTEGER);
            INSERT INTO _Variables (Name, intVal) VALUES('uid', COALESCE((SELECT MAX(UID) FROM TTK_PMarkL_FEA), 0)+1);
            INSERT INTO TTK_PMarkL_FEA (UID, ORIG_ID, ID) VALUES((SELECT intVal FROM _Variables WHERE Name='uid' Limit 1), @SegmentID, @SegmentID);
            INSERT INTO TTK_PMarkL_GEO (UID, XMIN, XMAX, YMIN, YMAX, SHAPETYPE, GEOMETRY) 
               VALUES(  
                  (SELECT intVal FROM _Variables WHERE Name='uid' Limit 1),
                  (SELECT TTK_FWSeg_GEO.XMIN FROM TTK_FWSeg_GEO WHERE UID=@UID LIMIT 1),
                  (SELECT TTK_FWSeg_GEO.XMAX FROM TTK_FWSeg_GEO WHERE UID=@UID LIMIT 1),
                  (SELECT TTK_FWSeg_GEO.YMIN FROM TTK_FWSeg_GEO WHERE UID=@UID LIMIT 1),
                  (SELECT TTK_FWSeg_GEO.YMAX FROM TTK_FWSeg_GEO WHERE UID=@UID LIMIT 1),
                  (SELECT TTK_FWSeg_GEO.SHAPETYPE FROM TTK_FWSeg_GEO WHERE UID=@UID LIMIT 1),
                  (SELECT TTK_FWSeg_GEO.GEOMETRY FROM TTK_FWSeg_GEO WHERE UID=@UID LIMIT 1)
               );
            SELECT intVal AS [ID] FROM _Variables WHERE Name='uid' Limit 1 ";

    /// <summary>
    /// Both statements use the same UID, so a shape's feature and geometry rows go together. A UID
    /// with no rows deletes nothing and raises no error.
    /// </summary>
    private const string _DELETE_SHAPE = @"DELETE FROM TTK_PMarkL_GEO WHERE UID=@UID;
           DELETE FROM TTK_PMarkL_FEA WHERE UID=@UID;";

    /// <summary>
    /// The inner join keeps only PRs that have at least one LMARK_LinearSegment row. With no
    /// DISTINCT, a PR with three segments comes back three times.
    /// </summary>
    private const string _PR_NO_DATA_GRID_VIEW_QUERY_GET_ALL_P_RS = @"SELECT FWPRNames.PRNo, FWPRNames.Name FROM FWPRNames INNER JOIN LMARK_LinearSegment ON LMARK_LinearSegment.PRNo=FWPRNames.PRNo;";

    public LinearMarkDataManagerDAL(IDBConnectionProvider connectionProvider)
      : base(connectionProvider)
    {
    }

    public int CreateShape(Roadsoft.PavementMark.OM.Linear.Segment seg)
    {
      // The scalar is the UID from the batch's last SELECT. seg.ID is written to both ORIG_ID and
      // ID of the new feature row.
      return int.Parse(DALUtils.Inline.GetScalar(ConnectionProvider, _CREATE_SHAPE, "SegmentID", seg.ID).ToString());
    }

    public int CreateShapeFromFrameworkShape(int uid, Roadsoft.PavementMark.OM.Linear.Segment segment)
    {
      // uid selects the framework geometry to copy. The returned value is the newly allocated
      // pavement-mark UID, not uid.
      return int.Parse(DALUtils.Inline.GetScalar(ConnectionProvider, _CREATE_SHAPE_FROM_FRAMEWORK_SHAPE, "@UID", uid, "@SegmentID", segment.ID).ToString());
    }

    public void DeleteShape(int uid)
    {
      DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, _DELETE_SHAPE, "@UID", uid);
    }

    public PRSortableBindingList GetLinearMarkPRNoData()
    {
      PRSortableBindingList list = new PRSortableBindingList();
      // Each row becomes one PR in query order, so repeated PR numbers from the join stay repeated
      // in the list.
      DataTable table = DALUtils.Inline.GetDataTable(ConnectionProvider, _PR_NO_DATA_GRID_VIEW_QUERY_GET_ALL_P_RS);
      foreach (DataRow row in table.Rows)
      {
        // The value goes through ToString before int.Parse, so a NULL PRNo would give an empty
        // string and throw FormatException.
        int prNo = int.Parse(row["PRNo"].ToString());
        String name = row["Name"].ToString();
        list.Add(new Roadsoft.Shared.OM.PR(prNo, name));
      }
      return list;
    }


  }
}
