using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Change notification for the culvert records: a setter that changes a value raises PropertyChanged and
    /// marks the record changed (DataChanged), so the screens know to save it.
    /// </summary>
    public abstract class CulvertModelBase : INotifyPropertyChanged
    {
        [Browsable(false)]
        public virtual bool DataChanged { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and notifies when it differs; <paramref name="alsoChanged"/> names the properties
        /// derived from it (the text forms of a number).
        /// </summary>
        protected bool SetValue<T>(ref T field, T value, string alsoChanged = null, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            if (alsoChanged != null)
                OnPropertyChanged(alsoChanged);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            DataChanged = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Parses the text form of a number: text that is not a number leaves the value unchanged.
        /// </summary>
        protected static void ParseDecimal(string text, Action<decimal> setter)
        {
            decimal value;
            if (decimal.TryParse(text, out value))
                setter(value);
        }

        protected static void ParseShort(string text, Action<short> setter)
        {
            short value;
            if (short.TryParse(text, out value))
                setter(value);
        }
    }
}
