/*
 * Represents the condition and priority recorded for one sign on a support during one inspection,
 * read from and written to the data layer. Changing Condition recomputes Priority from the sign's
 * category weight, which costs a database read per change. Save writes the record and then
 * refreshes the sign's last-inspection ID using the same transaction.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class SignCondition : INotifyPropertyChanged
    {
        public static SignCondition GetSignCondition(int inspectionID, int supportID, int signID, string mutcd)
        {
            SignCondition signCondition = null;

            // The data layer takes support before sign, while the constructor below takes sign
            // before support.
            using (DataTable data = DAL.OMDAL.SignCondition.GetSignCondition(inspectionID, supportID, signID))
            {
                // Null when nothing is stored; if several rows come back, only the first is used.
                if (data.Rows.Count == 0)
                {
                    return signCondition;
                }

                DataRow row = data.Rows[0];
                // SignCond must unbox as short before the enum cast, or the cast throws.
                Condition cond = (Condition)(short)row["SignCond"];
                int priority = (int)row["SignPriority"];

                signCondition = new SignCondition(inspectionID, signID, supportID, mutcd, cond, priority);
            }

            return signCondition;
        }

        public static IEnumerable<SignCondition> GetSignConditions(int inspectionID)
        {
            // Returns an empty list, not null, when the inspection has no stored conditions.
            var signConditions = new List<SignCondition>();

            using (DataTable data = DAL.OMDAL.SignCondition.GetSignConditions(inspectionID))
            {
                foreach (DataRow row in data.Rows)
                {
                    int signID = (int)row["SignID"];
                    int supportID = (int)row["SupportID"];
                    string mutcd = row["MUTCD"].ToString();
                    Condition cond = (Condition)(short)row["SignCond"];
                    int priority = (int)row["SignPriority"];

                    SignCondition newSignCondition = new SignCondition(inspectionID, signID, supportID, mutcd, cond, priority);

                    signConditions.Add(newSignCondition);
                }
            }

            return signConditions;
        }

        int _InpectionID;
        int _SignID;
        int _SupportID;
        Condition _Condition;
        int _Priority;
        string _MUTCD;

        public SignCondition(int inspectionID, int signID, int supportID, string mutcd, Condition signCond, int signPriority)
        {
            _InpectionID = inspectionID;
            _SignID = signID;
            _SupportID = supportID;
            _MUTCD = mutcd;
            _Condition = signCond;
            _Priority = signPriority;
        }

        /// <summary>
        /// Builds a new list of every Condition value on each read, in the order Enum.GetValues
        /// returns them, sorted by their underlying values.
        /// </summary>
        public IEnumerable<Condition> Conditions
        {
            get
            {
                Array condArray = Enum.GetValues(typeof(Condition));
                List<Condition> conds = new List<Condition>();
                foreach (Condition c in condArray)
                {
                    conds.Add(c);
                }
                return conds;
            }
        }

        /// <summary>
        /// Gets and sets the condition. This recalculates Priority
        /// </summary>
        public Condition Condition
        {
            get { return _Condition; }
            set
            {
                if (_Condition != value)
                {
                    _Condition = value;
                    // Priority is the category weight times the converted condition; a weight of 3
                    // and a converted value of 2 give 6. It is written to the field directly, so
                    // only a Condition notification is raised, not one for Priority.
                    _Priority = Sign.GetCategoryWeight(_SignID, _SupportID) * VELVATEC.Roadsoft.Sign.PCL.OM.Inspection.PriorityConvert(_Condition, 1);
                    OnPropertyChanged("Condition");
                }
            }
        }

        /// <summary>
        /// Gets the MUTCD code
        /// </summary>
        public string MUTCD
        {
            get { return _MUTCD; }
        }

        /// <summary>
        /// Gets and sets the Priority
        /// </summary>
        public int Priority
        {
            get { return _Priority; }

            set
            {
                if (_Priority != value)
                {
                    _Priority = value;
                    OnPropertyChanged("Priority");
                }
            }
        }

        public int SignID
        {
            get { return _SignID; }
        }
        public int SupportID
        {
            get { return _SupportID; }
        }
        public int InspectionID
        {
            get { return _InpectionID; }
        }

        /// <summary>
        /// The last-inspection update follows the condition write and is handed the same
        /// transaction, so both take part in the caller's transaction.
        /// </summary>
        public void Save(DbTransaction transaction)
        {
            DAL.OMDAL.SignCondition.Save(this, transaction);
            VELVATEC.Roadsoft.Sign.PCL.OM.Sign.UpdateLastInspection(SignID, SupportID, transaction);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is passed; the
        /// setters here pass their names explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = this.PropertyChanged;

            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
