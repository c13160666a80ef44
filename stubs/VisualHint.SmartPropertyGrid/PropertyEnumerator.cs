// Stand-in for the VisualHint SmartPropertyGrid library: a cursor over the rows of the grid, walking them depth first.
namespace VisualHint.SmartPropertyGrid
{
    /// <summary>
    /// Points at one row of a grid. MoveNext walks the rows depth first; when RestrictedToThisLevelAndUnder is set the walk
    /// stays among the starting row's siblings and their descendants and ends at RightBound (which points at no row).
    /// </summary>
    public class PropertyEnumerator
    {
        private readonly PropertyGrid _Grid;
        private Property _Current;
        private Property _Bound;
        private bool _Restricted;

        internal PropertyEnumerator(PropertyGrid grid, Property current)
        {
            _Grid = grid;
            _Current = current;
            _Bound = current?.ParentProperty;
        }

        private PropertyEnumerator(PropertyGrid grid, Property current, Property bound, bool restricted)
        {
            _Grid = grid;
            _Current = current;
            _Bound = bound;
            _Restricted = restricted;
        }

        public Property Property => _Current;

        public bool RestrictedToThisLevelAndUnder
        {
            get { return _Restricted; }
            set { _Restricted = value; }
        }

        public PropertyEnumerator RightBound => new PropertyEnumerator(_Grid, null, _Bound, _Restricted);

        public PropertyEnumerator Children
        {
            get
            {
                var first = _Current != null && _Current.ChildList.Count > 0 ? _Current.ChildList[0] : null;
                return new PropertyEnumerator(_Grid, first, _Current, false);
            }
        }

        public PropertyEnumerator Parent => new PropertyEnumerator(_Grid, _Current?.ParentProperty);

        public PropertyEnumerator MoveNext()
        {
            _Current = Next(_Current);
            return this;
        }

        public void SetPropertyReadOnly()
        {
            if (_Current?.Value != null)
                _Current.Value.ReadOnly = true;
        }

        private Property Next(Property p)
        {
            if (p == null)
                return null;
            if (p.ChildList.Count > 0)
                return p.ChildList[0];
            while (p != null)
            {
                var siblings = p.ParentProperty != null ? p.ParentProperty.ChildList : _Grid.Roots;
                int index = siblings.IndexOf(p);
                if (index >= 0 && index + 1 < siblings.Count)
                    return siblings[index + 1];
                if (_Restricted && p.ParentProperty == _Bound)
                    return null;
                p = p.ParentProperty;
            }
            return null;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PropertyEnumerator;
            return !ReferenceEquals(other, null) && other._Grid == _Grid && other._Current == _Current;
        }

        public override int GetHashCode()
        {
            return _Current == null ? 0 : _Current.GetHashCode();
        }

        public static bool operator ==(PropertyEnumerator a, PropertyEnumerator b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(PropertyEnumerator a, PropertyEnumerator b)
        {
            return !(a == b);
        }
    }
}
