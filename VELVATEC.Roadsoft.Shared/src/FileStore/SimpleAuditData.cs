/*
 * Holds one audit record (an action, its date and two user names) and raises PropertyChanged from
 * each setter only when the new value differs. The Load overloads write the fields directly, so
 * loading from values or from a DataRow raises no notifications. The DataRow forms read named
 * columns, parse the date from text and convert the action column to AuditAction. Equality
 * compares action and date exactly and compares the user names without regard to case.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Globalization;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Shared.FileStore {
    /// <summary>
    /// The converter lets property editors expand the object and show it as its one-line ToString
    /// text.
    /// </summary>
    [TypeConverter(typeof(SimpleAuditDataConverter))]
    public class SimpleAuditData : INotifyPropertyChanged {
        AuditAction _Action;
        DateTime _Date;
        string _RSUserName;
        string _UserName;

        public SimpleAuditData() {
        }

        public SimpleAuditData(AuditAction action, DateTime date, string rsUserName, string winUserName) {
            // Goes through Load, so construction raises no PropertyChanged.
            Load(action, date, rsUserName, winUserName);
        }

        public SimpleAuditData(DataRow row, string actionColumnName, string dateColumnName, string rsUserColumnName, string winUserColumnName) {
            if(row == null) throw new ArgumentNullException("row", "Parameter 'row' can not be null.");
            Load(row, actionColumnName, dateColumnName, rsUserColumnName, winUserColumnName);
        }

        /// <summary>
        /// Only the first row of the table is read, and an empty table throws ArgumentException.
        /// </summary>
        public SimpleAuditData(DataTable table, string actionColumnName, string dateColumnName, string rsUserColumnName, string winUserColumnName) {
            if(table == null) throw new ArgumentNullException("table", "Parameter 'table' can not be null.");
            if(table.Rows.Count <= 0) throw new ArgumentException("Table is empty.");

            Load(table.Rows[0], actionColumnName, dateColumnName, rsUserColumnName, winUserColumnName);
        }

        public AuditAction Action {
            [DebuggerStepThrough]
            get { return _Action; }
            set {
                if(_Action != value) {
                    _Action = value;
                    OnPropertyChanged("Action");
                }
            }
        }

        public DateTime Date {
            [DebuggerStepThrough]
            get { return _Date; }
            set {
                if(_Date != value) {
                    _Date = value;
                    OnPropertyChanged("Date");
                }
            }
        }

        public string RSUserName {
            [DebuggerStepThrough]
            get { return _RSUserName; }
            set {
                if(_RSUserName != value) {
                    _RSUserName = value;
                    OnPropertyChanged("RSUserName");
                }
            }
        }

        public string UserName {
            [DebuggerStepThrough]
            get { return _UserName; }
            set {
                if(_UserName != value) {
                    _UserName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        public void Load(AuditAction action, DateTime date, string rsUserName, string winUserName) {
            _Action = action;
            _Date = date;
            _RSUserName = rsUserName;
            _UserName = winUserName;
        }

        public void Load(DataRow row, AuditAction action, string dateColumnName, string rsUserColumnName, string winUserColumnName) {
            // The date column is read as text and parsed by DateTime.Parse under the current
            // culture, which throws FormatException for text it cannot read. The user columns
            // become strings through ToSafeString.
            DateTime date = DateTime.Parse(row[dateColumnName].ToSafeString());
            string rsUser = row[rsUserColumnName].ToSafeString();
            string winUser = row[winUserColumnName].ToSafeString();

            Load(action, date, rsUser, winUser);
        }

        public void Load(DataRow row, string actionColumnName, string dateColumnName, string rsUserColumnName, string winUserColumnName) {
            // The action column is converted with ToValueOrDefault, and the remaining columns are
            // read by the overload above.
            var action = row[actionColumnName].ToValueOrDefault<AuditAction>();

            Load(row, action, dateColumnName, rsUserColumnName, winUserColumnName);
        }


        /// <summary>
        /// Marked NonSerialized so that subscribers are not serialized along with the object.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName) {
            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override bool Equals(object obj) {
            return Equals(obj as SimpleAuditData);
        }

        public bool Equals(SimpleAuditData other) {
            // other is cast to object so that the null test is a reference comparison and does not
            // call the overloaded == operator recursively.
            return (object)other != null && (_Action == other._Action &&
                                     _Date == other._Date &&
                                     _RSUserName.EqualsIgnoreCase(other._RSUserName) &&
                                     _UserName.EqualsIgnoreCase(other._UserName));
        }

        [DebuggerStepThrough]
        public static bool operator ==(SimpleAuditData lhs, SimpleAuditData rhs) {
            // Two nulls are equal, and a null left side with a non-null right side is not;
            // otherwise the instance Equals decides.
            if((object)lhs == null) return ((object)rhs == null);
            return lhs.Equals(rhs);
        }

        [DebuggerStepThrough]
        public static bool operator !=(SimpleAuditData lhs, SimpleAuditData rhs) {
            return !(lhs == rhs);
        }

        [DebuggerStepThrough]
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        [DebuggerStepThrough]
        public override string ToString() {
            // Produces the action name, then the date as an abbreviated month (in the current
            // culture), a two-digit day and a four-digit year, then both user names joined by '/'.
            return string.Format("{0} {1} by {2}/{3}", _Action.ToString(), _Date.ToString("MMM dd yyyy"), _RSUserName, _UserName);
        }
    }

    public class SimpleAuditDataConverter : ExpandableObjectConverter {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            // Adds SimpleAuditData as a valid destination on top of those the base converter
            // accepts.
            if(destinationType == typeof(SimpleAuditData)) {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }


        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            // String output comes from ToString; every other destination is left to
            // ExpandableObjectConverter.
            if(destinationType == typeof(string) && value is SimpleAuditData) {
                return value.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if(sourceType == typeof(string)) {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }
    }
}
