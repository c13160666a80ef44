/*
 * Holds a curve's rating table as three parallel lists, where index i gives a rating, a year count
 * and a maintenance cost. A curve with a negative ID gets a default table built from its rating
 * scale; other curves load theirs from the data layer, and Save writes the object back the same
 * way. AsDataTable copies the lists into a DataTable for editing. It keeps the lists in step by
 * rebuilding all three from the table's live rows whenever a row changes or is deleted, until the
 * table is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;

namespace  VELVATEC.Roadsoft.Road.OM
{
    public class CurveDetail : INotifyPropertyChanged
    {
        private Int16 _CurveID;
        /// <summary>
        /// Rating, Years and MaintCost are parallel: entry i of each belongs to the same row, so
        /// all three must stay the same length.
        /// </summary>
        private List<byte> _Rating;
        private List<byte> _Years;
        private List<decimal> _MaintCost;

        /// <summary>
        /// The chained constructor creates the empty lists first, and the default-table branch of
        /// Load appends to them.
        /// </summary>
        public CurveDetail(Curve curve) : this() {
            this._CurveID = curve.ID;
            Load(curve);
        }

        public CurveDetail() {
            Rating = new List<byte>();
            Years = new List<byte>();
            MaintCost = new List<decimal>();
        }

        public Int16 CurveID {
            get { return _CurveID; }
            set { if (_CurveID != value) { _CurveID = value; OnPropertyChanged("CurveID"); } }
        }
        public List<byte> Rating {
            get { return _Rating; }
            set { if (_Rating != value) { _Rating = value; OnPropertyChanged("Rating"); } }
        }
        public List<byte> Years {
            get { return _Years; }
            set { if (_Years != value) { _Years = value; OnPropertyChanged("Years"); } }
        }
        public List<decimal> MaintCost {
            get { return _MaintCost; }
            set { if (_MaintCost != value) { _MaintCost = value; OnPropertyChanged("MaintCost"); } }
        }

        public DataTable AsDataTable() {

            DataTable dataTable = new DataTable();

            dataTable.Columns.Add("Rating", typeof(byte));
            dataTable.Columns.Add("Years", typeof(byte));
            dataTable.Columns.Add("MaintCost", typeof(decimal));

            // The loop runs to Rating's count and reads Years and MaintCost at the same positions.
            // Loading with acceptChanges true leaves every row Unchanged.
            for (int i = 0; i < Rating.Count(); i++) {
                dataTable.LoadDataRow( new object[] {Rating[i], Years[i], MaintCost[i]} , true);
            }

            // The handlers are attached only after the fill, so loading the initial rows does not
            // trigger a rebuild of the lists.
            dataTable.RowChanged += Table_RowChanged;
            dataTable.RowDeleted += Table_RowChanged;
            dataTable.Disposed += Table_Disposed;

            return dataTable;
        }

        /// <summary>
        /// Detaches all three handlers, so a disposed table stops rewriting this object's lists.
        /// </summary>
        void Table_Disposed(object sender, EventArgs e) {
            ((DataTable)sender).Disposed -= Table_Disposed;
            ((DataTable)sender).RowChanged -= Table_RowChanged;
            ((DataTable)sender).RowDeleted -= Table_RowChanged;
        }

        void Table_RowChanged(object sender, DataRowChangeEventArgs e) {
            DataTable table = (DataTable)sender;
            // The lists are refilled from the rows still in the table, so added and deleted rows
            // keep the three lists the same length.
            Rating.Clear();
            Years.Clear();
            MaintCost.Clear();

            foreach (DataRow dataRow in table.Rows) {
                // Deleted rows stay in Rows until changes are accepted, and reading their current
                // values would throw, so they are skipped.
                if (dataRow.RowState == DataRowState.Deleted || dataRow.RowState == DataRowState.Detached)
                    continue;
                Rating.Add(Convert.ToByte(dataRow["Rating"]));
                Years.Add(Convert.ToByte(dataRow["Years"]));
                MaintCost.Add(Convert.ToDecimal(dataRow["MaintCost"]));
            }
        }

        private void Load(Curve curve) {
            // Negative IDs get a default table without touching the data layer. Ratings run from
            // highest to lowest: a scale of 5 gives 10, 8, 6, 4, 2, and any other scale n gives n
            // down to 1 (for example 3, 2, 1). Every row starts with 1 year and zero cost.
            if(curve.ID < 0) {
                Int16 ratingTest;
                _Rating = new List<byte>();

                for(ratingTest = (short)(curve.RatingScale - 1); ratingTest >= 0; ratingTest--){
                    _Rating.Add((byte)(curve.RatingScale == Convert.ToInt16(5) ? 
                        ((ratingTest + 1) * 2) : (ratingTest + 1)));
                    _Years.Add((byte) 1);
                    _MaintCost.Add(decimal.Zero);
                }
                return;
            }
            // Takes the three lists from a freshly loaded instance through the setters. This runs
            // inside the constructor, so no handler is yet subscribed to their events.
            CurveDetail curveDetail = DAL.OMDAL.CurveDetail.Load(curve.ID);
            this.Rating = curveDetail.Rating;
            this.Years = curveDetail.Years;
            this.MaintCost = curveDetail.MaintCost;
        }

        /// <summary>
        /// Persists the current lists, including any edits made through a table returned by
        /// AsDataTable.
        /// </summary>
        public void Save() { DAL.OMDAL.CurveDetail.Save(this); }

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName) { 
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
