using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Reads and writes the map annotations of the open database (table MapAnnotation, features
    /// in TTK_MapAnnotation_FEA).
    /// </summary>
    public interface IMapAnnotationDAL : IDAL
    {
        MapAnnotation Insert(MapAnnotation mapAnnotation);
        DataTable GetMapAnnotation(int mapAnnotationID);
        List<MapAnnotation> RetrieveList();
        List<MapAnnotation> RetrieveListFromDT(DataTable table);
        void Update(MapAnnotation mapAnnotation);
        void Delete(MapAnnotation mapAnnotation);
    }

    /// <summary>
    /// A note a crew leaves at a place on the map: where (route, measure point, segment,
    /// coordinates), by whom and when, with a title and text. It is read and written through
    /// SharedDAL.OM.MapAnnotationDAL.
    /// </summary>
    public class MapAnnotation
    {
        public MapAnnotation()
        {
            CreatedDate = DateTime.Now;
        }

        /// <summary>
        /// The stored annotation with this ID; only the ID when no row holds it.
        /// </summary>
        public MapAnnotation(int id) : this()
        {
            ID = id;
            var table = DAL.GetMapAnnotation(id);
            if (table.Rows.Count > 0)
            {
                Load(table.Rows[0]);
            }
        }

        private static IMapAnnotationDAL DAL => SharedDAL.OM?.MapAnnotationDAL ?? throw new InvalidOperationException("No database is open for map annotations.");

        public int ID { get; private set; }
        public int UID { get; private set; }
        public int PRNo { get; set; }
        public decimal MP { get; set; }
        public string RoadName { get; set; }
        public int FWSegID { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; private set; }
        public string Notes { get; set; }
        public string Title { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }

        /// <summary>
        /// Tags given to the annotation in this session; the MapAnnotation table has no place to
        /// keep them.
        /// </summary>
        public ObservableCollection<LookupValue> Tags { get; } = new ObservableCollection<LookupValue>();

        /// <summary>
        /// Inserts a new annotation (taking the ID the database gives it) or updates a stored one.
        /// </summary>
        public void Save()
        {
            if (ID <= 0)
            {
                ID = DAL.Insert(this).ID;
            }
            else
            {
                DAL.Update(this);
            }
        }

        public void Delete()
        {
            DAL.Delete(this);
        }

        public string ToPrettyString()
        {
            var title = string.IsNullOrEmpty(Title) ? "(untitled)" : Title;
            return string.Format(CultureInfo.CurrentCulture, "{0} - PR {1}, MP {2:0.000}", title, PRNo, MP);
        }

        public override string ToString()
        {
            return ToPrettyString();
        }

        /// <summary>
        /// The annotations of the map shapes listed in the table's UID column.
        /// </summary>
        public static List<MapAnnotation> GetListFromDT(DataTable table)
        {
            var annotations = new List<MapAnnotation>();
            foreach (DataRow row in table.Rows)
            {
                var id = DALUtils.Inline.GetScalar(DAL.ConnectionProvider, "SELECT ID FROM TTK_MapAnnotation_FEA WHERE UID=@UID", "@UID", row["UID"]);
                if (id != null && id != DBNull.Value)
                {
                    annotations.Add(new MapAnnotation(Convert.ToInt32(id, CultureInfo.InvariantCulture)));
                }
            }
            return annotations;
        }

        private void Load(DataRow row)
        {
            PRNo = Field(row, "PRNo", 0);
            MP = Field(row, "MP", 0m);
            RoadName = Field(row, "RoadName", string.Empty);
            FWSegID = Field(row, "FWSegID", 0);
            CreatedBy = Field(row, "CreatedBy", string.Empty);
            CreatedDate = Field(row, "CreatedDate", CreatedDate);
            Notes = Field(row, "Notes", string.Empty);
            Title = Field(row, "Title", string.Empty);
            Latitude = Field(row, "Latitude", 0m);
            Longitude = Field(row, "Longitude", 0m);
            UID = Field(row, "UID", 0);
        }

        private static TValue Field<TValue>(DataRow row, string column, TValue fallback)
        {
            var value = row[column];
            return value == DBNull.Value ? fallback : (TValue)Convert.ChangeType(value, typeof(TValue), CultureInfo.InvariantCulture);
        }
    }
}
