using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Where a guardrail lies: its route and milepoint, the intersection it is referenced from, its map shape and the
    /// GPS points of its approach and departing ends. <see cref="Guardrail"/> adds the inventory fields.
    /// </summary>
    public class GuardrailLocation : INotifyPropertyChanged
    {
        protected int _ID;

        /// <summary>
        /// Loads the stored location; when the guardrail is deleted or not found the fields keep their defaults.
        /// </summary>
        public GuardrailLocation(int id)
        {
            _ID = id;
            PR = PR.NoPRNo;
            using (DataTable dataTable = DAL.OMDAL.GuardrailLocation.GetGuardrailLocation(id))
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    PR = new PR(dataRow["PRNo"].ToValueOrDefault<int>(), dataRow["PRName"].ToSafeString());
                    FWSegID = dataRow["FWSegID"].ToValueOrDefault<int>();
                    Milepoint = dataRow["MP"].ToValueOrDefault<decimal>();
                    UID = dataRow["UID"].ToValueOrDefault<int>();
                    PtID = dataRow["PtID"].ToSafeString();
                    IntersectionName = dataRow["IntName"].ToSafeString();
                    IsGPS = dataRow["bGPS"].ToValueOrDefault<bool>();
                    ApproachLongitude = dataRow["AppLong"].ToValueOrDefault<double>();
                    ApproachLatitude = dataRow["AppLat"].ToValueOrDefault<double>();
                    DepartingLongitude = dataRow["DepLong"].ToValueOrDefault<double>();
                    DepartingLatitude = dataRow["DepLat"].ToValueOrDefault<double>();
                }
            }
        }

        [Browsable(false)]
        public int ID => _ID;

        /// <summary>
        /// ID of the guardrail's shape in the map layer (TTK_Grail_FEA.UID); 0 when it has none.
        /// </summary>
        [Browsable(false)]
        public int UID { get; }

        [Browsable(false)]
        public PR PR { get; }

        [Browsable(false)]
        public int FWSegID { get; }

        /// <summary>
        /// Milepoint of the beginning of the guardrail along its route.
        /// </summary>
        public decimal Milepoint { get; }

        [Browsable(false)]
        public string PtID { get; }

        public string IntersectionName { get; }

        [DisplayName("GPS Located")]
        public bool IsGPS { get; }

        public double ApproachLatitude { get; }

        public double ApproachLongitude { get; }

        public double DepartingLatitude { get; }

        public double DepartingLongitude { get; }

        [Browsable(false)]
        public bool DataChanged { get; protected set; }

        /// <summary>
        /// Removes the guardrail and its inspections, maintenance, work orders, materials and custom fields.
        /// </summary>
        public void Delete()
        {
            DAL.OMDAL.GuardrailLocation.Delete(_ID);
        }

        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged and marks the record changed, whether or not anyone listens.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            DataChanged = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
