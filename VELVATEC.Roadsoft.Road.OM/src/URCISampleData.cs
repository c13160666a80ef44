using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.Extensions.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// One distress recorded for an URCI sample (URCI_SampleData): its type, severity and quantity, and the
    /// density and deduct value worked out from them.
    /// </summary>
    public class URCISampleData
    {
        public int ID { get; private set; }
        public int SampleID { get; private set; }
        public URCI_DistressType DistressType { get; set; }
        public URCI_Severity Severity { get; set; }
        public decimal Quantity { get; set; }
        public decimal Density { get; set; }
        public short DeductValue { get; set; }

        /// <summary>
        /// The distresses of a sample, ordered by distress type.
        /// </summary>
        public static IEnumerable<URCISampleData> GetSampleDataList(int sampleID)
        {
            var list = new List<URCISampleData>();
            using (DataTable table = OMDAL.URCISampleData.GetURCISampleDataList(sampleID))
            {
                foreach (DataRow row in table.Rows)
                    list.Add(FromRow(row, (int)row["ID"], sampleID));
            }
            return list;
        }

        /// <summary>
        /// One distress of a sample, or null when the sample has no distress with that ID.
        /// </summary>
        public static URCISampleData GetSampleData(int id, int sampleID)
        {
            using (DataTable table = OMDAL.URCISampleData.GetURCISampleData(id, sampleID))
            {
                return table.Rows.Count == 0 ? null : FromRow(table.Rows[0], id, sampleID);
            }
        }

        private static URCISampleData FromRow(DataRow row, int id, int sampleID)
        {
            return new URCISampleData
            {
                ID = id,
                SampleID = sampleID,
                DistressType = (URCI_DistressType)row["DistressType"].ToValueOrDefault<short>(),
                Severity = ParseSeverity(row["Severity"].ToSafeString()),
                Quantity = row["Quantity"].ToValueOrDefault<decimal>(),
                Density = row["Density"].ToValueOrDefault<decimal>(),
                DeductValue = row["DeductValue"].ToValueOrDefault<short>()
            };
        }

        /// <summary>
        /// The severity is stored as its initial (URCI_SampleData.Severity varchar(1)): L, M or H.
        /// </summary>
        private static URCI_Severity ParseSeverity(string stored)
        {
            switch (stored.Trim().ToUpperInvariant())
            {
                case "L": return URCI_Severity.Low;
                case "M": return URCI_Severity.Med;
                case "H": return URCI_Severity.High;
                default: return URCI_Severity.Und;
            }
        }

        public void Save()
        {
            OMDAL.URCISampleData.Save(this);
        }

        public void Delete()
        {
            OMDAL.URCISampleData.Delete(this);
        }
    }
}
