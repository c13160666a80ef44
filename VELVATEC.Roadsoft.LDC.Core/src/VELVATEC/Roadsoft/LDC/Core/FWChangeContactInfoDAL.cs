/*
 * Reads contact rows from the FWChangeContactInfo table and maps them to FWChangeContactInfo
 * objects, but cannot write them. Retrieve and RetrieveList run their inline SQL through
 * DAL.Inline.GetDataTable on the inherited ConnectionProvider. Both build objects with
 * PopulateFWChangeContactInfo, which PopulateList applies to every row in order. Save and Delete
 * throw NotImplementedException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.PCL.UtilityTypes;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Roadsoft.Shared.Sqlite.PCL;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class FWChangeContactInfoDAL : DALBase, IFWChangeContactInfoDAL
    {
        /// <summary>
        /// There is no WHERE or ORDER BY, so every contact row is returned in whatever order the
        /// database yields.
        /// </summary>
        public const string _RETRIEVELIST =
            "SELECT ID, FirstName, LastName, Email, Employer FROM FWChangeContactInfo;";


        public const string _RETRIEVE =
            "SELECT ID, FirstName, LastName, Email, Employer FROM FWChangeContactInfo WHERE ID=@ID; ";

        public FWChangeContactInfoDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {

        }

        private SortableBindingList<FWChangeContactInfo> PopulateList(DataTable table)
        {
             SortableBindingList<FWChangeContactInfo> list = new SortableBindingList<FWChangeContactInfo>();

            foreach (DataRow row in table.Rows)
            {
                FWChangeContactInfo infoObj = PopulateFWChangeContactInfo(row);

                list.Add(infoObj);
            }

            return list;
        }

        /// <summary>
        /// Field&lt;T&gt; throws InvalidCastException when a column's stored type does not match T,
        /// so ID must come back as a 64-bit integer and the text columns as strings.
        /// </summary>
        private FWChangeContactInfo PopulateFWChangeContactInfo(DataRow row)
        {
            // The 64-bit ID is narrowed to int for the object model.
            int id = (int)row.Field<Int64>("ID");
            // Field<string> yields null for a DBNull column, so a missing name, email or employer
            // reaches the constructor as null.
            string firstName = (string)row.Field<string>("FirstName");
            string lastName = (string)row.Field<string>("LastName");
            string email = (string)row.Field<string>("Email");
            string employer = (string)row.Field<string>("Employer");

            FWChangeContactInfo infoObj = new FWChangeContactInfo(id, firstName, lastName, email, employer);

            return infoObj;
        }

        public FWChangeContactInfo Retrieve(int contactInfoID)
        {
           DataTable listTable = DAL.Inline.GetDataTable(ConnectionProvider, _RETRIEVE,
                                                         "@ID", contactInfoID);

            PopulateList(listTable);

            // ID filters the query, so only the first row is read. With no match the method
            // returns null instead of throwing.
            if (listTable.Rows.Count > 0)
            {
                DataRow row = listTable.Rows[0];
                FWChangeContactInfo infoObj = PopulateFWChangeContactInfo(row);
                return infoObj;
            }

            return null; 
        }

        public SortableBindingList<FWChangeContactInfo> RetrieveList()
        {
            DataTable listTable = DAL.Inline.GetDataTable(ConnectionProvider, _RETRIEVELIST);

            return PopulateList(listTable);
        }


        /// <summary>
        /// Both write methods always throw, so any caller that reaches them on this data layer must
        /// catch NotImplementedException.
        /// </summary>
        public void Save(FWChangeContactInfo fwChangeContactInfo)
        {
            throw new NotImplementedException("FWChange Contact Info Save is not implemented for LDC.");
        }

        public void Delete(FWChangeContactInfo fwChangeContactInfo)
        {
            throw new NotImplementedException("FWChange Contact Info Delete is not implemented for LDC.");
        }
    }
}
