using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// One inspection of a support and its signs (SIGN_Inspection with its SIGN_SignCond rows).
    /// A changed support condition or obstruction recomputes its priority: the highest category
    /// weight of the support's signs times the weight of the rating.
    /// </summary>
    public class Inspection : INotifyPropertyChanged, IEditableObject
    {
        private const byte SUPPORT_WEIGHTS = 2;
        private const byte OBSTRUCTION_WEIGHTS = 3;

        private struct InspectionData
        {
            internal DateTime Date;
            internal Condition SupportCondition;
            internal Obstruction Obstruction;
            internal string Inspectors;
            internal bool IsNightInspection;
            internal string Memo;
            internal int SupportPriority;
            internal int ObstructionPriority;
        }

        /// <summary>
        /// Returns null when no inspection has this ID.
        /// </summary>
        public static Inspection GetInspection(int inspectionID)
        {
            using (DataTable table = DAL.OMDAL.Inspection.GetInspection(inspectionID))
            {
                if (table.Rows.Count == 0)
                    return null;

                DataRow row = table.Rows[0];
                return FromRow(inspectionID, (int)row["SupportID"], row);
            }
        }

        /// <summary>
        /// The latest inspection of the support made on this device, or null when there is none.
        /// </summary>
        public static Inspection GetLastInspection(int supportID)
        {
            using (DataTable table = DAL.OMDAL.Inspection.GetLastInspection(supportID))
            {
                if (table.Rows.Count == 0)
                    return null;

                DataRow row = table.Rows[0];
                return FromRow((int)row["ID"], supportID, row);
            }
        }

        /// <summary>
        /// The inspections of the support, newest first.
        /// </summary>
        public static IEnumerable<Inspection> GetInspections(int supportID)
        {
            var inspections = new List<Inspection>();

            using (DataTable table = DAL.OMDAL.Inspection.GetInspections(supportID))
            {
                foreach (DataRow row in table.Rows)
                    inspections.Add(FromRow((int)row["ID"], supportID, row));
            }

            return inspections;
        }

        /// <summary>
        /// The weight of a sign condition (SIGN_CondWt).
        /// </summary>
        public static short PriorityConvert(Condition condition, byte signType)
        {
            return DAL.OMDAL.Inspection.PriorityConvert(condition, signType);
        }

        /// <summary>
        /// The weight of a rating code: obstruction weights for kind 3, condition weights otherwise.
        /// </summary>
        public static short PriorityConvert(short conditionOrObstruction, byte signType)
        {
            return DAL.OMDAL.Inspection.PriorityConvert(conditionOrObstruction, signType);
        }

        private static Inspection FromRow(int id, int supportID, DataRow row)
        {
            var data = new InspectionData
            {
                Date = row["InspecDate"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["InspecDate"],
                SupportCondition = row["SuppCond"] == DBNull.Value ? Condition.NotRated : (Condition)(short)row["SuppCond"],
                Obstruction = row["Obstruct"] == DBNull.Value ? Obstruction.None : (Obstruction)(short)row["Obstruct"],
                Inspectors = row["sInspectors"].ToString(),
                IsNightInspection = row["bNightInsp"] != DBNull.Value && (bool)row["bNightInsp"],
                Memo = row["Memo"].ToString(),
                SupportPriority = row["SuppPriority"] == DBNull.Value ? 0 : (int)row["SuppPriority"],
                ObstructionPriority = row["ObstrPriority"] == DBNull.Value ? 0 : (int)row["ObstrPriority"],
            };
            bool isNew = row["IsNew"] != DBNull.Value && (bool)row["IsNew"];
            return new Inspection(id, supportID, data, isNew);
        }

        private readonly int _ID;
        private readonly int _SupportID;
        private readonly bool _IsNew;
        private InspectionData _Data;
        private InspectionData _UndoData;
        private bool _InEdit;
        private List<SignCondition> _SignConditions;

        private Inspection(int id, int supportID, InspectionData data, bool isNew)
        {
            _ID = id;
            _SupportID = supportID;
            _Data = data;
            _IsNew = isNew;
        }

        [Browsable(false)]
        public int ID => _ID;

        [Browsable(false)]
        public int SupportID => _SupportID;

        /// <summary>
        /// True for an inspection made on this device and not yet sent back; only those may be
        /// edited or deleted.
        /// </summary>
        [Browsable(false)]
        public bool IsNew => _IsNew;

        public DateTime Date
        {
            get { return _Data.Date; }
            set { if (_Data.Date != value) { _Data.Date = value; OnPropertyChanged("Date"); } }
        }

        public string Inspectors
        {
            get { return _Data.Inspectors; }
            set { if (_Data.Inspectors != value) { _Data.Inspectors = value; OnPropertyChanged("Inspectors"); } }
        }

        public bool IsNightInspection
        {
            get { return _Data.IsNightInspection; }
            set { if (_Data.IsNightInspection != value) { _Data.IsNightInspection = value; OnPropertyChanged("IsNightInspection"); } }
        }

        public Condition SupportCondition
        {
            get { return _Data.SupportCondition; }
            set
            {
                if (_Data.SupportCondition != value)
                {
                    _Data.SupportCondition = value;
                    _Data.SupportPriority = MaxCategoryWeight() * PriorityConvert((short)value, SUPPORT_WEIGHTS);
                    OnPropertyChanged("SupportCondition");
                }
            }
        }

        public int SupportPriority => _Data.SupportPriority;

        public Obstruction Obstruction
        {
            get { return _Data.Obstruction; }
            set
            {
                if (_Data.Obstruction != value)
                {
                    _Data.Obstruction = value;
                    _Data.ObstructionPriority = MaxCategoryWeight() * PriorityConvert((short)value, OBSTRUCTION_WEIGHTS);
                    OnPropertyChanged("Obstruction");
                }
            }
        }

        public int ObstructionPriority => _Data.ObstructionPriority;

        public string Memo
        {
            get { return _Data.Memo; }
            set { if (_Data.Memo != value) { _Data.Memo = value; OnPropertyChanged("Memo"); } }
        }

        /// <summary>
        /// The rating of each sign, loaded on first read; edits to them are saved by EndEdit.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<SignCondition> SignConditions => _SignConditions ?? (_SignConditions = SignCondition.GetSignConditions(_ID).ToList());

        private int MaxCategoryWeight()
        {
            return DAL.OMDAL.Support.GetMaxFunctionCategory(_SupportID);
        }

        /// <summary>
        /// Deletes the inspection with its sign ratings, then points the support and its signs at
        /// their latest remaining inspection, all in one transaction.
        /// </summary>
        public void Delete()
        {
            List<SignCondition> signConditions = SignConditions.ToList();
            RunInTransaction(transaction =>
            {
                DAL.OMDAL.Inspection.Delete(this, transaction);

                using (DataTable table = DAL.OMDAL.Support.GetLastInspectionID(_SupportID, transaction))
                {
                    if (table.Rows.Count > 0)
                    {
                        DataRow row = table.Rows[0];
                        int latestID = (int)row["ID"];
                        if (row["LastInspID"] == DBNull.Value || (int)row["LastInspID"] != latestID)
                            DAL.OMDAL.Support.UpdateLastInspectionID(latestID, _SupportID, transaction);
                    }
                }

                foreach (SignCondition signCondition in signConditions)
                    Sign.UpdateLastInspection(signCondition.SignID, signCondition.SupportID, transaction);
            });
        }

        private static void RunInTransaction(Action<DbTransaction> work)
        {
            using (DbConnection connection = DAL.OMDAL.ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    work(transaction);
                    transaction.Commit();
                }
            }
        }

        #region IEditableObject

        /// <summary>
        /// Repeated calls keep the first snapshot.
        /// </summary>
        public void BeginEdit()
        {
            if (!_InEdit)
            {
                _UndoData = _Data;
                _InEdit = true;
            }
        }

        /// <summary>
        /// Restores the fields as they were at BeginEdit; sign ratings are read again.
        /// </summary>
        public void CancelEdit()
        {
            if (_InEdit)
            {
                _Data = _UndoData;
                _SignConditions = null;
                _InEdit = false;
            }
        }

        /// <summary>
        /// Saves the inspection and its sign ratings in one transaction.
        /// </summary>
        public void EndEdit()
        {
            if (!_InEdit)
                return;

            List<SignCondition> signConditions = _SignConditions;
            RunInTransaction(transaction =>
            {
                DAL.OMDAL.Inspection.Save(this, transaction);
                if (signConditions != null)
                {
                    foreach (SignCondition signCondition in signConditions)
                        signCondition.Save(transaction);
                }
            });
            _InEdit = false;
        }

        #endregion

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
