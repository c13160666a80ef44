/*
 * Reads and writes road projects and their links to road segments in a local SQLite database, and
 * each call opens its own connection through the shared connection provider. A project is one
 * PROJECT row. The stretches it covers are PROJ_Segment rows holding a PRNo plus a Bmp/Emp range,
 * so segments belong to a project by position rather than by segment ID. Save inserts or updates a
 * project and marks it active. GetProjects first clears the active flag on every row and then
 * reads them all.
 */
using System;
using System.Collections.Generic;

using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.DB.PCL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Road.OM;
using DAL = DALRINOR.Common.DB.PCL.DALUtils.DAL;

using System.Data;
using System.Data.Common;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Summary description for Projects
    /// </summary>
    public class ProjectDAL : DALBase, IProjectDAL
    {

        #region Constructors

        public ProjectDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        #endregion //Constructors

        #region Procedures

        #region SegmentDAL procedures
        public DataTable GetSegmentUIDs(int projectID)
        {
            throw new NotImplementedException("Project GetSegmentUIDs not implemented for LDC/Mobile.");
        }

        /// <summary>
        /// Finds segments by position: a segment counts when it is on the same PRNo as one of the
        /// project's PROJ_Segment rows and its Bmp..Emp lies wholly inside that row's range.
        /// Example: a link on PRNo 5 from 1.0 to 2.0 picks up a segment from 1.2 to 1.8 but not one
        /// from 0.8 to 1.5. DISTINCT keeps a segment once even when several links cover it, and no
        /// match gives an empty list.
        /// </summary>
        public List<int> GetSegmentIDs(int projectID)
        {
            string sql = @"SELECT DISTINCT seg.SegmentID as ID
	                     FROM ROAD_Segment seg 
		                     INNER JOIN PROJ_Segment pseg ON seg.PRNo=pseg.PRNo
		                     AND seg.Bmp >= pseg.Bmp 
		                     AND seg.Emp <= pseg.Emp
	                     WHERE pseg.ProjectID=@ProjectID";

            var dt = DALUtils.Inline.GetDataTable(ConnectionProvider, sql, "@ProjectID", projectID);

            List<int> ret = new List<int>();

            foreach (DataRow row in dt.Rows)
            {
                // The code reads ID as a 64-bit long and narrows it to int, and Field<long> throws
                // if the column holds another type or a null.
                int id = (int)row.Field<long>("ID");
                ret.Add(id);
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Returns object Project information
        /// </summary>
        public DataTable GetProject(int projectID)
        {
            // Starting from the fixed schema means the caller gets the same columns even when no
            // project has this ID and the table stays empty.
            DataTable dt = CreateDataTable();

            using (DbConnection cn = ConnectionProvider.CreateConnection())
            {
                cn.Open();

                using (DbCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = @"SELECT ID, TimeCreated, SubTypeID, ActivityID, ProjectNum, Location, Description, StartDate, FinishDate,
		                                        SourceFund, Status, EstimCosts, TotalCosts, Memo, LifeExpectancy, Rating, IsReactionary, HasWarranty
                                       FROM PROJECT WHERE ID=@ID";
                    cmd.AddParameterWithValue("@ID", projectID);

                    using (DbDataReader rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                cn.Close();
            } 

            return dt;
        }
        /// <summary>
        /// Returns a Datatable of Project objects without a building a segment
        /// </summary>
        public DataTable GetProjects()
        {
            //new mobile active project
            ResetActiveProject();

            // ResetActiveProject has already set IsActive to 0 on every row, so listing projects
            // leaves none active until Save marks one again.
            DataTable dt = CreateDataTable();

            using (DbConnection cn = ConnectionProvider.CreateConnection())
            {
                cn.Open();

                using (DbCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = @"SELECT ID, TimeCreated, SubTypeID, ActivityID, ProjectNum, Location, Description, StartDate, FinishDate,
		                                        SourceFund, Status, EstimCosts, TotalCosts, Memo, LifeExpectancy, Rating, IsReactionary, HasWarranty
                                       FROM PROJECT ";

                    using (DbDataReader rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                cn.Close();
            }

            return dt;
        }

        /// <summary>
        /// The column names match the SELECT lists in GetProject and GetProjects, so both return
        /// the same shape. A column added to one of those queries should be added here too.
        /// </summary>
        private DataTable CreateDataTable()
        {
            return new DataTable()
            {
                Columns = {
                { "ID", typeof(Int32) },
                { "TimeCreated", typeof(DateTime) },
                { "SubTypeID", typeof(Int32) },
                { "ActivityID", typeof(Int32) },
                { "ProjectNum", typeof(string) },
                { "Location", typeof(string) },
                { "Description", typeof(string) },
                { "StartDate", typeof(DateTime) },
                { "FinishDate", typeof(DateTime) },
                { "SourceFund", typeof(string) },
                { "Status", typeof(Int16) },
                { "EstimCosts", typeof(long) },
                { "TotalCosts", typeof(long) },
                { "Memo", typeof(string) },
                { "LifeExpectancy", typeof(byte) },
                { "Rating", typeof(byte) },
                { "IsReactionary", typeof(bool) },
                { "HasWarranty", typeof(bool) }
            }
            };
        }

        public DataTable GetProjectsForGrid()
        {
            throw new NotImplementedException("Project GetProjects not implemented for LDC/Mobile.");
        }

        public string CheckForLinkedPlanner(int projectID)
        {
            throw new NotImplementedException("Project CheckForLinkedPlanner not implemented for LDC/Mobile.");
        }

        /// <summary>
        /// Deletes  Project
        /// </summary>
        public void Delete(Project project)
        {
            // Removes the project row and every PROJ_Segment link for it in one batch that shares
            // the single @ID parameter; ROAD_Segment rows are left as they are.
            string sql = @"DELETE FROM PROJECT WHERE [ID] = @ID;
                        DELETE FROM PROJ_Segment WHERE ProjectID = @ID ";

            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, sql, "@ID", project.ID);
        }


        /// <summary>
        /// Clears the active flag on all projects.
        /// </summary>
        private void ResetActiveProject()
        {
            // With no WHERE clause this updates every project row; it runs at the start of each
            // GetProjects call.
            string sql = "UPDATE PROJECT SET IsActive=0 ";
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, sql, null);
        }
        /// <summary>
        /// Inserts the project as the active one when its ID is less than 1,
        /// otherwise updates it and marks it active.
        /// </summary>
        public void Save(Project project)
        {
            // Name/value pairs in alternating order, shared by the insert and the update.
            // TimeCreated is the current local time as text, and StartDate and FinishDate are
            // written as date-only text, so any time part is dropped.
            object[] param = new object[] { "@ID", project.ID,
                "@SubTypeID", project.SurfaceSubtype.ID,
                "@TimeCreated" , string.Format(@"{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now),
                "@SurfaceTypeID",project.SurfaceSubtype.SurfTypeID, 
                "@ActivityID", project.Treatment.ID,
                "@Rating", project.Rating, 
                "@ProjectNum", project.ProjectNumber,
                "@Location", project.Location,
                "@Description", project.Description.ToSafeString(),
                "@StartDate", string.Format(@"{0:yyyy-MM-dd}", project.StartDate),
                "@FinishDate", string.Format(@"{0:yyyy-MM-dd}", project.FinishDate),
                "@SourceFund",project.SourceOfFunds.ToSafeString(),
                "@Status",project.Status, 
                "@EstimCosts",project.EstimatedCosts, 
                "@TotalCosts",project.TotalCosts,
                "@Memo",project.Memo.ToSafeString(),
                "@LifeExpectancy",project.LifeExpectancy,
                "@IsReactionary",project.IsReactionary,
                "@HasWarranty", project.HasWarranty
            };

            // An ID below 1, such as the 0 of a new object, means the project has no row yet; 1 or
            // more is treated as an existing row to update.
            if (project.ID < 1)
            {
                //insert 
                long newID = 0;

                // The new row is inserted already active. In the same batch, last_insert_rowid()
                // reports the rowid SQLite gave the latest insert on that connection, so both
                // statements have to run on one connection for the returned ID to belong to this
                // row.
                string sql = @"INSERT INTO PROJECT (TimeCreated, SubTypeID, ActivityID, ProjectNum, Location, [Description], StartDate,FinishDate, 
                           SourceFund, [Status], EstimCosts, TotalCosts, Memo, LifeExpectancy, Rating, IsReactionary, HasWarranty, IsActive)
	                     VALUES (@TimeCreated, @SubTypeID, @ActivityID, @ProjectNum, @Location, @Description, @StartDate, @FinishDate,
		                     @SourceFund, @Status, @EstimCosts, @TotalCosts, @Memo, @LifeExpectancy, @Rating, @IsReactionary, @HasWarranty, 1);
                        SELECT last_insert_rowid() AS [ID]";

                // The cast expects the scalar to come back as a boxed long.
                newID = (long)DALUtils.Inline.GetScalar(ConnectionProvider, sql, param);

                // Writing the new ID back means a later Save on the same object takes the update
                // path instead of inserting a second row.
                project.ID = (int)(newID);
            }
            else
            {
                //update
                string sql = @"UPDATE PROJECT SET SubTypeID = @SubTypeID, ActivityID = @ActivityID
	                         , ProjectNum = @ProjectNum, Location = @Location
		                      , Description = @Description, StartDate = @StartDate
		                      , FinishDate = @FinishDate, SourceFund = @SourceFund
		                      , Status = @Status, EstimCosts = @EstimCosts
		                      , TotalCosts = @TotalCosts, Memo = @Memo
		                      , LifeExpectancy = @LifeExpectancy, Rating = @Rating
		                      , IsReactionary = @IsReactionary, HasWarranty = @HasWarranty, IsActive=1
	                     WHERE ID = @ID";

                // The update leaves TimeCreated as it was at insert time, rewrites the other
                // fields and sets IsActive to 1. An ID that matches no row changes nothing.
                DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, sql, param);
            }
        } //end project save

        /// <summary>
        /// Links a segment by copying its PRNo, Bmp and Emp into PROJ_Segment instead of storing
        /// the segment ID, which is what lets GetSegmentIDs find it by range later. An unknown
        /// segment ID selects no rows, so nothing is inserted. Calling twice for the same pair adds
        /// a second link row.
        /// </summary>
        public void AddSegment(int projectID, int segmentID)
        {
            //need to get the prno, bmp, and emp before we associate 
            string sql = @"INSERT INTO PROJ_Segment(ProjectID, PRNo, BMP, EMP)
                        SELECT DISTINCT @ProjectID, seg.PRNo, seg.Bmp, seg.Emp
                        FROM ROAD_Segment seg
                        WHERE seg.SegmentID=@SegmentID ";

            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, sql, "@SegmentID", segmentID, "@ProjectID", projectID);             
        }

        public void RemoveSegment(int projectID, int prno, decimal bmp, decimal emp)
        {
            //must include prno/bmp/emp - otherwise will wipe out other shared segments
            string sql = @"DELETE FROM PROJ_Segment WHERE ProjectID = @ID AND PRNo=@PRNo AND BMP>=@BMP AND EMP<=@EMP ";
            // Matching is by range: bmp 1.0 and emp 2.0 remove this project's link from 1.2 to 1.5
            // on that PRNo but keep one from 0.5 to 1.5.
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, sql, "@ID", projectID, "@PRNo", prno, "@BMP", bmp, "@EMP", emp);
        }


#endregion //Procedures
    }
}
