using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// A named waterway that culverts carry (CULV_Water). The culvert screens pick waterways from
    /// Lookups.WaterwayLookup; this class is what the waterway list adds, renames and deletes.
    /// </summary>
    public class Waterway
    {
        /// <summary>
        /// A new waterway, stored (and given its ID) by Save.
        /// </summary>
        public Waterway(string name)
        {
            Name = name;
        }

        private Waterway(short id, string name)
        {
            ID = id;
            Name = name;
        }

        public short ID { get; private set; }

        public string Name { get; set; }

        public void Save()
        {
            ID = DAL.OMDAL.Waterway.Save(this);
        }

        /// <summary>
        /// All waterways, sorted by name.
        /// </summary>
        public static List<Waterway> GetWaterways()
        {
            var waterways = new List<Waterway>();
            using (DataTable table = DAL.OMDAL.Waterway.GetWaterways())
            {
                foreach (DataRow row in table.Rows)
                    waterways.Add(new Waterway(row["ID"].ToValueOrDefault<short>(), row["Name"].ToSafeString()));
            }
            return waterways;
        }

        /// <summary>
        /// Whether another waterway already has this name.
        /// </summary>
        public static bool IsDuplicate(string name, short id = 0)
        {
            return DAL.OMDAL.Waterway.IsDuplicate(name, id);
        }

        /// <summary>
        /// Whether any culvert still refers to the waterway.
        /// </summary>
        public static bool InUse(short id)
        {
            return DAL.OMDAL.Waterway.InUse(id);
        }

        public static void Delete(short id)
        {
            DAL.OMDAL.Waterway.Delete(id);
        }

        /// <summary>
        /// The same stored waterway (by ID), so the list finds a waterway again after it reloads.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Waterway other && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }
    }
}
