using System.ComponentModel;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// Row of a code table keyed by Code that holds a description and an Inactive flag (no name, no abbreviation).
    /// The name keeps the description the row was loaded with.
    /// </summary>
    public class InactiveLookupValue : EnhancedLookupValue
    {
        private bool _Inactive;

        public InactiveLookupValue()
        {
        }

        public InactiveLookupValue(int id, string description, bool inactive)
            : base(id, description, string.Empty, description, true)
        {
            _Inactive = inactive;
        }

        [Browsable(false)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [Browsable(false)]
        public override string Abbreviation
        {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        [Browsable(false)]
        public bool Inactive
        {
            get { return _Inactive; }
            set
            {
                if (_Inactive != value)
                {
                    _Inactive = value;
                    OnPropertyChanged(nameof(Inactive));
                }
            }
        }
    }
}
