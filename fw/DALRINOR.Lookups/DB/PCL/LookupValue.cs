using System.ComponentModel;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// One row of a code table: its key and the text shown for it. Two values are equal when they are of the same
    /// type and carry the same ID, so a value still matches its row after the lookup holding it has been reloaded.
    /// </summary>
    public class LookupValue : INotifyPropertyChanged
    {
        private int _ID;
        private string _Description;

        public LookupValue()
        {
        }

        public LookupValue(int id, string description)
        {
            _ID = id;
            _Description = description;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [Browsable(false)]
        public int ID
        {
            get { return _ID; }
            set
            {
                if (_ID != value)
                {
                    _ID = value;
                    OnPropertyChanged(nameof(ID));
                }
            }
        }

        public virtual string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((LookupValue)obj)._ID == _ID;
        }

        public override int GetHashCode()
        {
            return _ID;
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
