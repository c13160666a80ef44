using System.ComponentModel;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// Row of a code table keyed by Code whose rows are grouped under a row of another table: SubGroupColumn names
    /// the column holding the group's ID. Like <see cref="InactiveLookupValue"/> it has a description and an
    /// Inactive flag only.
    /// </summary>
    public class SubGroupLookupValue : EnhancedLookupValue
    {
        private int _SubGroupID;
        private bool _Inactive;

        public SubGroupLookupValue()
        {
        }

        public SubGroupLookupValue(int id, string description, int subGroupID, bool inactive)
            : base(id, description, string.Empty, description, true)
        {
            _SubGroupID = subGroupID;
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
        public int SubGroupID
        {
            get { return _SubGroupID; }
            set
            {
                if (_SubGroupID != value)
                {
                    _SubGroupID = value;
                    OnPropertyChanged(nameof(SubGroupID));
                }
            }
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

        [Browsable(false)]
        public virtual string SubGroupColumn => null;
    }
}
