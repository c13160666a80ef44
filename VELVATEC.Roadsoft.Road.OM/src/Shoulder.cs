/*
 * Holds one shoulder's type and width and raises PropertyChanged when either changes. Width and
 * WidthString are two views of the same decimal, so a width change notifies both names, and text
 * set through WidthString passes through the Width setter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// One shoulder of a segment: its type (zlkROAD_ShoulderType) and width in feet.
    /// </summary>
    public class Shoulder : INotifyPropertyChanged
    {
        private ShoulderTypeLookupValue _Type;
        private decimal _Width;

        public Shoulder(byte type, decimal width)
        {
            // The byte code is turned into its lookup value here; both fields are set directly, so
            // construction raises no events.
            _Type = Lookups.ShoulderTypeLookup.GetByID(type);
            _Width = width;
        }

        /// <summary>
        /// Copies the type and width of one shoulder onto another.
        /// </summary>
        public static void CopyValues(Shoulder from, Shoulder to)
        {
            // Both arguments are checked before anything is written, so a null leaves the target
            // unchanged.
            if (from == null)
                throw new ArgumentNullException("from", "Parameter 'from' can not be null.");
            if (to == null)
                throw new ArgumentNullException("to", "Parameter 'to' can not be null.");

            // Copying through the properties makes the target raise its own change events for each
            // value that differs.
            to.Type = from.Type;
            to.Width = from.Width;
        }

        public ShoulderTypeLookupValue Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value) { _Type = value; OnPropertyChanged("Type"); }
            }
        }

        public decimal Width
        {
            get { return _Width; }
            set
            {
                if (_Width != value)
                {
                    _Width = value;
                    OnPropertyChanged("Width");
                    // WidthString is derived from the width, so editors bound to the text refresh
                    // too.
                    OnPropertyChanged("WidthString");
                }
            }
        }

        /// <summary>
        /// The width as text for the editors; text that is not a number leaves the width unchanged.
        /// </summary>
        public string WidthString
        {
            // The 0.## format drops trailing zeros, so 8.50 shows as 8.5 and 10 as 10.
            get { return _Width.ToString("0.##", CultureInfo.CurrentCulture); }
            set
            {
                decimal width;
                // Uses the current culture's separators; null or non-numeric text makes TryParse
                // fail, and the width stays as it was.
                if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out width))
                    Width = width;
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString()
        {
            return string.Format("Type: {0}, Width: {1}", _Type == null ? "" : _Type.Description, WidthString);
        }
    }
}
