/*
 * Stores FWChange records in a local SQLite table (last_insert_rowid in the insert query is
 * SQLite) and reads them back as FWChange objects. RetrieveList returns rows not flagged
 * IsDeleted, newest CreatedDate first, each built by PopulateFWChange through PopulateList. Insert
 * writes a row with IsNew and IsUpdated set to 1 and returns a fresh FWChange carrying the
 * generated ID. Update sets IsUpdated to 1, and Delete removes a row outright only while IsNew is
 * 1, otherwise leaving it in place flagged IsDeleted. All statements run through DAL.Inline with
 * the inherited ConnectionProvider.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Roadsoft.Shared.Sqlite.PCL;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class FWChangeDAL : DALBase, IFWChangeDAL
    {
        #region READ queries
        /// <summary>
        /// Soft-deleted rows (IsDeleted=1) are filtered out here, so a change flagged by Delete
        /// disappears from the list while its row stays in the table.
        /// </summary>
        private const string _RETRIEVELIST =
                "SELECT ID, ContactInfoID, CreatedDate, FrameworkVersion, ImageName, [Image], IsSubmitted, PersonalNotes, "
                + "SubmissionDate, SubmissionDescription, Title, Latitude, Longitude, PRNo, RoadName "
                + "FROM FWChange WHERE IsDeleted=0 ORDER BY CreatedDate DESC;";
            #endregion

        #region write queries
            /// <summary>
            /// Both statements run as one batch, and the trailing SELECT returns the new row's ID,
            /// which Insert reads through GetScalar. IsUpdated and IsNew are fixed to 1 rather than
            /// taken from parameters.
            /// </summary>
            private const string _INSERT =
                @"INSERT INTO FWChange (ContactInfoID, CreatedDate, FrameworkVersion, ImageName, [Image], IsSubmitted, PersonalNotes, SubmissionDate, SubmissionDescription, Title, Latitude, Longitude, IsUpdated, IsNew, PRNo, RoadName)
                                                   VALUES (@ContactInfoID, @CreatedDate, @FrameworkVersion, @ImageName, @Image, @IsSubmitted, @PersonalNotes, @SubmissionDate, @SubmissionDescription, @Title, @Latitude, @Longitude, 1, 1, @PRNo, @RoadName);
                                                SELECT last_insert_rowid() AS [ID]";

            /// <summary>
            /// Columns outside this SET list, including [Image], Latitude, Longitude, PRNo and
            /// RoadName, keep their stored values on update. IsUpdated is always set to 1.
            /// </summary>
            private const string _UPDATE =
                @"UPDATE FWChange SET ContactInfoID=@ContactInfoID, CreatedDate=@CreatedDate, FrameworkVersion=@FrameworkVersion, ImageName=@ImageName, 
                                          IsSubmitted=@IsSubmitted, PersonalNotes=@PersonalNotes, SubmissionDate=@SubmissionDate, SubmissionDescription=@SubmissionDescription, Title=@Title,
                                          IsUpdated=1 
                                       WHERE ID=@ID;";
        #endregion

        public FWChangeDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        private SortableBindingList<FWChange> PopulateList(DataTable table)
        {
            SortableBindingList<FWChange> list = new SortableBindingList<FWChange>();

            foreach (DataRow row in table.Rows)
            {
                FWChange fwObj = PopulateFWChange(row);

                list.Add(fwObj);
            }
            return list;
        }

        /// <summary>
        /// Most values go through ToSafeString and are then parsed, so int.Parse and DateTime.Parse
        /// throw FormatException when a column holds text they cannot read. Dates are parsed with
        /// the current culture.
        /// </summary>
        private FWChange PopulateFWChange(DataRow row)
        {
            int id = int.Parse(row["ID"].ToSafeString());
            DateTime submissionDate = DateTime.Parse(row["SubmissionDate"].ToSafeString());
            DateTime createdDate = DateTime.Parse(row["CreatedDate"].ToSafeString());
            string frameworkVersion = row["FrameworkVersion"].ToSafeString();
            int contactInfoFK = int.Parse(row["ContactInfoID"].ToSafeString());
            // IsSubmitted is a bit column, which the SQLite provider reads as a bool.
            bool isSubmitted = Convert.ToBoolean(row["IsSubmitted"]);
            string imageName = row["ImageName"].ToSafeString();
            string submissionDescription = row["SubmissionDescription"].ToSafeString();
            string title = row["Title"].ToSafeString();
            string personalNotes = row["PersonalNotes"].ToSafeString();
            object imageBytes = row["Image"];

            // A DBNull image becomes null rather than an empty array; otherwise the stored blob is
            // cast to byte[] directly.
            byte[] imageFile = imageBytes != DBNull.Value ? (byte[])imageBytes : null;

            // Coordinates stay as strings and are passed through unparsed.
            string latitude = row["Latitude"].ToSafeString();
            string longitude = row["Longitude"].ToSafeString();

            // DBNull keeps PRNo null; any other value is parsed, so a stored 42 becomes 42.
            int? prNo = row["PRNo"] == DBNull.Value ? (int?)null : int.Parse(row["PRNo"].ToSafeString());
            string roadName = row["RoadName"].ToSafeString();
            FWChange obj = new FWChange(id, contactInfoFK, createdDate, frameworkVersion, isSubmitted, imageFile, imageName, 
                personalNotes, submissionDate, submissionDescription, title,latitude,longitude,prNo,roadName);

            return obj;
        }

        /// <summary>
        /// Builds the result as a new object, parsing the scalar from _INSERT into the ID and
        /// copying every other field from the argument. fwChange.ContactInfo must be set, because
        /// its ID is read twice. A null PRNo is sent as DBNull and a null RoadName is stored as an
        /// empty string, while the returned object keeps the argument's RoadName as it was.
        /// </summary>
        public FWChange Insert(FWChange fwChange)
        {
            return new FWChange(int.Parse(DAL.Inline.GetScalar(ConnectionProvider, _INSERT, 
                                                            "@CreatedDate", fwChange.CreatedDate, 
                                                            "@FrameworkVersion", fwChange.FrameworkVersion,
                                                            "@ImageName", fwChange.ImageName, 
                                                            "@SubmissionDescription", fwChange.SubmissionDescription,
                                                            "@Title", fwChange.Title,
                                                            "@SubmissionDate", fwChange.SubmissionDate,
                                                            "@ContactInfoID", fwChange.ContactInfo.ID,
                                                            "@PersonalNotes", fwChange.PersonalNotes,
                                                            "@IsSubmitted", fwChange.IsSubmitted,
                                                            "@Image", fwChange.Image,
                                                            "@Latitude", fwChange.Latitude,
                                                            "@Longitude",fwChange.Longitude,
                                                            "@PRNo", fwChange.PRNo ?? (object)DBNull.Value,
                                                            "@RoadName", fwChange.RoadName ?? "").ToString()), //To avoid a null error
                                                            fwChange.ContactInfo.ID,
                                                            fwChange.CreatedDate,
                                                            fwChange.FrameworkVersion,
                                                            fwChange.IsSubmitted,
                                                            fwChange.Image,
                                                            fwChange.ImageName,
                                                            fwChange.PersonalNotes,
                                                            fwChange.SubmissionDate,
                                                            fwChange.SubmissionDescription,
                                                            fwChange.Title,
                                                            fwChange.Latitude,
                                                            fwChange.Longitude,
                                                            fwChange.PRNo,
                                                            fwChange.RoadName);
        }

        /// <summary>
        /// Runs the list query and maps every returned row, so an empty table yields an empty list.
        /// </summary>
        public SortableBindingList<FWChange> RetrieveList()
        {
            DataTable listTable = DAL.Inline.GetDataTable(ConnectionProvider, _RETRIEVELIST);

            return PopulateList(listTable);
        }


        public void Update(FWChange fwChange)
        {
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, _UPDATE,
                                                            "@ID", fwChange.ID,
                                                            "@CreatedDate", fwChange.CreatedDate,
                                                            "@FrameworkVersion", fwChange.FrameworkVersion,
                                                            "@ImageName", fwChange.ImageName,
                                                            "@SubmissionDescription", fwChange.SubmissionDescription,
                                                            "@Title", fwChange.Title,
                                                            "@SubmissionDate", fwChange.SubmissionDate,
                                                            "@ContactInfoID", fwChange.ContactInfo.ID,
                                                            "@PersonalNotes", fwChange.PersonalNotes,
                                                            "@IsSubmitted", fwChange.IsSubmitted,
                                                            "@Image", fwChange.Image);
        }

        public void Delete(FWChange fwChange)
        {
            // The order matters: a row still flagged IsNew is removed by the first statement, so
            // the second then matches no row. A row with IsNew=0 survives the first statement and
            // is only flagged IsDeleted, which hides it from RetrieveList.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM FWChange WHERE ID=@ID AND IsNew=1;",
                                                            "@ID", fwChange.ID);
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE FWChange SET IsDeleted=1 WHERE ID=@ID;",
                                                            "@ID", fwChange.ID);
        }


    }
}
