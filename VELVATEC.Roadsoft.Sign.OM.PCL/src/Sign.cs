/*
 * Reads the signs mounted on a support from the data layer, builds Sign objects on top of the
 * SignLibraryItem base, and forwards archive, delete, reorder and last-inspection updates back to
 * the data layer keyed by sign ID and support ID. GetSigns and GetSign map the same columns,
 * except that GetSign takes its description from a different column. Two Sign instances are equal
 * when both their support ID and sign ID match, whatever their other fields hold.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class Sign : SignLibraryItem
    {
        /// <summary>
        /// Placeholder archive date used when a result set has no ArchiveDate column.
        /// </summary>
        public static readonly DateTime UNSPECIFIED_ARCHIVE_DATE = new DateTime(1900, 1, 1, 0, 0, 0);

        public static MUTCD GetMUTCD(int signID)
        {
            return DAL.OMDAL.Sign.GetMUTCD(signID);
        }

        /// <summary>
        /// The data layer takes the IDs in the order support, sign, the reverse of this method's
        /// parameters. Returns 0 when no row comes back and the last row's weight when several do;
        /// the column must unbox as short.
        /// </summary>
        public static short GetCategoryWeight(int signID, int supportID)
        {
            short Weight = 0;
            using (DataTable data = DAL.OMDAL.Sign.GetCategoryWeight(supportID, signID))
            {
                foreach (DataRow row in data.Rows)
                {
                    Weight = (short)row["CategWeight"];
                }
            }

            return Weight;
        }

        public static List<Sign> GetSigns(int supportID)
        {
            // Every row is collected first and the whole list is sorted afterwards, so the query's
            // row order is not kept.
            List<Sign> the_signs = new List<Sign>();

            using (DataTable signTable = DAL.OMDAL.Sign.GetSigns(supportID))
            {
                foreach (DataRow row in signTable.Rows)
                {
                    int id = (int)row["ID"];
                    string mutcd = row["MMUTCD"].ToString();
                    string description = row["Description"].ToString();

                    object image = row["SignImage"];
                    byte[] signImage = null;
                    if (image != DBNull.Value)
                        signImage = (byte[])image;

                    // Enum.ToObject accepts any integral column type for SignType, whereas the
                    // plain casts below unbox directly and throw InvalidCastException unless the
                    // boxed value's type matches the enum's underlying type.
                    SignType signType = (SignType)Enum.ToObject(typeof(SignType), row["SignType"]);
                    FunctionalClass functionalClass = (FunctionalClass)row["FuncCat"];
                    BackgroundColor backColor = (BackgroundColor)row["BackgroundColor"];
                    LegendColor legColor = (LegendColor)row["LegendColor"];
                    LegendColor auxColor1 = (LegendColor)row["AuxColor1"];
                    LegendColor auxColor2 = (LegendColor)row["AuxColor2"];

                    bool boldSymbol = (bool)row["BoldSymbol"];
                    SheetShape sheetShape = (SheetShape)row["SheetShape"];

                    bool archiveInd = false;
                    DateTime archiveDate = UNSPECIFIED_ARCHIVE_DATE;

                    // ArchiveInd and ArchiveDate are optional columns; without them the sign
                    // counts as not archived and carries the placeholder date.
                    if (row.Table.Columns.Contains("ArchiveInd")) 
                        archiveInd = (bool)row["ArchiveInd"];
                    if (row.Table.Columns.Contains("ArchiveDate"))
                        archiveDate = (DateTime)row["ArchiveDate"];

                    int ordering = 0;
                    // A NULL Ordering becomes 0.
                    if (row["Ordering"] != DBNull.Value)
                    {
                        ordering = (int)row["Ordering"];
                    }

                    Sign newSign = new Sign(supportID, id, mutcd, description, signImage, signType, functionalClass, backColor, legColor, auxColor1, auxColor2, boldSymbol, sheetShape, archiveInd, archiveDate, ordering);
                    the_signs.Add(newSign); 
                }
            }

            // false sorts before true, so non-archived signs come first, and within each group
            // higher Ordering comes first. Example: non-archived signs with Ordering 1 and 3 and
            // an archived one with 5 come out as 3, 1, then 5.
            IEnumerable<Sign> listWithNonArchivedFirst = the_signs
                .OrderBy(_s => _s.ArchiveInd)
                .ThenByDescending(_s => _s.Ordering);

            return listWithNonArchivedFirst.ToList();
        }

        public static Sign GetSign(int signID, int supportID)
        {
            // Null when the query finds nothing; if several rows come back, the last one wins.
            Sign the_sign = null;

            using (DataTable signTable = DAL.OMDAL.Sign.GetSign(signID, supportID))
            {
                foreach (DataRow row in signTable.Rows)
                {
                    string mutcd = row["MMUTCD"].ToString();
                    // Unlike GetSigns, the description comes from the MUTCDDescription column.
                    string description = row["MUTCDDescription"].ToString();

                    object image = row["SignImage"];
                    byte[] signImage = null;
                    if (image != DBNull.Value)
                        signImage = (byte[])image;

                    SignType signType = (SignType)Enum.ToObject(typeof(SignType), row["SignType"]);
                    FunctionalClass functionalClass = (FunctionalClass)row["FuncCat"];
                    BackgroundColor backColor = (BackgroundColor)row["BackgroundColor"];
                    LegendColor legColor = (LegendColor)row["LegendColor"];
                    LegendColor auxColor1 = (LegendColor)row["AuxColor1"];
                    LegendColor auxColor2 = (LegendColor)row["AuxColor2"];

                    bool boldSymbol = (bool)row["BoldSymbol"];
                    SheetShape sheetShape = (SheetShape)row["SheetShape"];

                    bool archiveInd = false;
                    DateTime archiveDate = Sign.UNSPECIFIED_ARCHIVE_DATE;

                    if (row.Table.Columns.Contains("ArchiveInd"))
                        archiveInd = (bool)row["ArchiveInd"];
                    if (row.Table.Columns.Contains("ArchiveDate"))
                        archiveDate = (DateTime)row["ArchiveDate"];

                    int ordering = 0;
                    if (row["Ordering"] != DBNull.Value)
                    {
                        ordering = (int)row["Ordering"];
                    }

                    the_sign = new Sign(supportID, signID, mutcd, description, signImage, signType, functionalClass, backColor, legColor, auxColor1, auxColor2, boldSymbol, sheetShape, archiveInd, archiveDate, ordering);
                }
            }

            return the_sign;
        }

        /// <summary>
        /// Brings the sign's stored last-inspection ID up to the ID returned by the lookup, passing
        /// the caller's transaction to both the read and the write. With no row both values stay 0
        /// and nothing is written; with several rows the last one decides.
        /// </summary>
        public static void UpdateLastInspection(int signID, int supportID, DbTransaction transaction)
        {
            int maxID = 0;
            int lastInspID = 0;

            using (DataTable data = DAL.OMDAL.Sign.GetLastInspectionID(supportID, signID, transaction))
            {
                foreach (DataRow row in data.Rows)
                {
                    maxID = (int)row["ID"];
                    lastInspID = (int)row["LastInspID"];
                }
            }

            // Writes only when the stored value differs; for example ID 42 with LastInspID 40
            // triggers an update to 42.
            if (lastInspID != maxID)
            {
                DAL.OMDAL.Sign.UpdateLastInspectionID(maxID, supportID, signID, transaction);
            }
        }

        #region members

        int _SupportID;
        int _ID;
        bool _ArchiveInd;
        DateTime _ArchiveDate;
        int _Ordering;

        #endregion //members

        #region constructors
        
        /// <summary>
        /// Internal, so code outside the assembly obtains signs through GetSigns and GetSign.
        /// </summary>
        internal Sign(int supportid, int id, string mutcd, string description, byte[] image, SignType signType,
            FunctionalClass functionalClass, BackgroundColor backColor,
            LegendColor legColor, LegendColor auxColor1, LegendColor auxColor2, bool boldSymbol,
            SheetShape sheetShape, bool archiveInd, DateTime archiveDate, int ordering) : base(image, mutcd, description, signType,
            functionalClass, backColor, legColor, auxColor1, auxColor2,
            boldSymbol, sheetShape)
        {
            _SupportID = supportid;
            _ID = id;
            _ArchiveInd = archiveInd;
            _ArchiveDate = archiveDate;
            _Ordering = ordering;
        }

        #endregion //constructors

        #region properties

        public int SupportID
        {
            get { return _SupportID; }
        }
        
        public int ID
        {
            get { return _ID; }
        }

        /// <summary>
        /// The ArchiveInd and Ordering setters change only the field and raise no PropertyChanged,
        /// unlike ArchiveDate.
        /// </summary>
        public bool ArchiveInd
        {
            get { return _ArchiveInd; }

            set { if (_ArchiveInd != value) { _ArchiveInd = value; } }
        }

        public DateTime ArchiveDate {
            get { return _ArchiveDate; }

            set { if (_ArchiveDate != value) { _ArchiveDate = value; OnPropertyChanged("ArchiveDate"); } }
        }

        public int Ordering
        {
            get { return _Ordering; }

            set
            {
                if (_Ordering != value)
                {
                    _Ordering = value;
                }
            }
        }

        #endregion //properties

        #region methods
        /// <summary>
        /// Sends the given ordering, or the current Ordering when none is passed; the Ordering
        /// property itself is not changed here.
        /// </summary>
        public void Reorder(int? ordering = null)
        {
            DAL.OMDAL.Sign.Reorder(SupportID, ordering ?? Ordering, ID);
        }
        public void Delete()
        {
            DAL.OMDAL.Sign.Delete(_ID, _SupportID);
        }
        /// <summary>
        /// Archive and UnArchive act on the stored record only; ArchiveInd and ArchiveDate on this
        /// object keep their values.
        /// </summary>
        public void Archive()
        {
            DAL.OMDAL.Sign.Archive(_ID, _SupportID);
        }

        public void UnArchive()
        {
            DAL.OMDAL.Sign.UnArchive(_ID, _SupportID);
        }

        #endregion

        #region Equals, GetHash, etc

        /// <summary>
        /// Any object that is not a Sign, including null, becomes null through the as cast and so
        /// compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Sign);
        }

        public bool Equals(Sign other)
        {
            if (other is null)
                return false;

            return
                this._SupportID == other._SupportID &&
                this._ID == other._ID;
        }

        public static bool operator ==(Sign lhs, Sign rhs)
        {
            // Two nulls are equal, and a null left side with a non-null right side is not; a
            // non-null left side defers to Equals, which handles a null right side.
            if (lhs is null)
                return rhs is null;

            return lhs.Equals(rhs);
        }

        public static bool operator !=(Sign lhs, Sign rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Produces text such as "SupportID : 12 SignID : 7 (code:description)", with the MUTCD
        /// parts taken from the base class.
        /// </summary>
        public override string ToString()
        {
            return
                string.Format(
                    "SupportID : {0} SignID : {1} ({2}:{3})",
                    _SupportID, _ID, MUTCDCode, MUTCDDescription);
        }

        #endregion //Equals, GetHash, etc
    }
}
