using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DALRINOR.Common.PCL.BindingLists
{
    /// <summary>Orders the items of a binding list in place by a property (or by the items themselves).</summary>
    internal static class ListSorting
    {
        /// <summary>
        /// Sorts <paramref name="items"/> stably by <paramref name="property"/>; with no property the items are compared
        /// directly when they are comparable and otherwise keep their order.
        /// </summary>
        public static void Sort<T>(IList<T> items, PropertyDescriptor property, ListSortDirection direction)
        {
            Func<T, object> key;
            if (property != null)
                key = item => item == null ? null : property.GetValue(item);
            else if (typeof(IComparable).IsAssignableFrom(typeof(T)) || typeof(IComparable<T>).IsAssignableFrom(typeof(T)))
                key = item => item;
            else
                return;
            var comparer = Comparer<object>.Create(CompareValues);
            var sorted = direction == ListSortDirection.Ascending
                ? items.OrderBy(key, comparer).ToList()
                : items.OrderByDescending(key, comparer).ToList();
            for (var i = 0; i < sorted.Count; i++)
                items[i] = sorted[i];
        }

        private static int CompareValues(object x, object y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null || x is DBNull)
                return y == null || y is DBNull ? 0 : -1;
            if (y == null || y is DBNull)
                return 1;
            if (x is string a && y is string b)
                return string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            if (x is IComparable comparable && x.GetType() == y.GetType())
                return comparable.CompareTo(y);
            return Comparer.Default.Compare(x.ToString(), y.ToString());
        }
    }

    /// <summary>A binding list whose items can be moved to another position and sorted.</summary>
    [Serializable]
    public class MovableBindingList<T> : BindingList<T>
    {
        private bool _IsSorted;
        private ListSortDirection _SortDirection;
        [NonSerialized]
        private PropertyDescriptor _SortProperty;

        public MovableBindingList()
        {
        }

        /// <summary>A list holding copies of the references in <paramref name="items"/>.</summary>
        public MovableBindingList(IEnumerable<T> items) : base(new List<T>(items))
        {
        }

        /// <summary>A list working on <paramref name="items"/> itself.</summary>
        public MovableBindingList(IList<T> items) : base(items)
        {
        }

        /// <summary>Moves the item at <paramref name="fromIndex"/> to <paramref name="toIndex"/> and raises ItemMoved.</summary>
        public virtual void Move(int fromIndex, int toIndex)
        {
            if (fromIndex == toIndex)
                return;
            var raise = RaiseListChangedEvents;
            try
            {
                RaiseListChangedEvents = false;
                var item = this[fromIndex];
                RemoveItem(fromIndex);
                InsertItem(toIndex, item);
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, toIndex, fromIndex));
        }

        /// <summary>Moves <paramref name="item"/> to <paramref name="toIndex"/> through <see cref="Move(int, int)"/>; an item not in the list is ignored.</summary>
        public void Move(T item, int toIndex)
        {
            int fromIndex = IndexOf(item);
            if (fromIndex >= 0)
                Move(fromIndex, toIndex);
        }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => _IsSorted;

        protected override ListSortDirection SortDirectionCore => _SortDirection;

        protected override PropertyDescriptor SortPropertyCore => _SortProperty;

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            ListSorting.Sort(Items, prop, direction);
            _SortProperty = prop;
            _SortDirection = direction;
            _IsSorted = true;
            if (RaiseListChangedEvents)
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _IsSorted = false;
            _SortProperty = null;
        }
    }

    public static class BindingListHelper
    {
        /// <summary>
        /// The distinct values of the enum in ascending order (an alias name adds no item) as (description, value) pairs, for
        /// list controls (DisplayMember "Key", ValueMember "Value").
        /// </summary>
        public static BindingList<KeyValuePair<string, TEnum>> GenerateEnumerationDescriptionBindingList<TEnum>() where TEnum : struct
        {
            var list = new BindingList<KeyValuePair<string, TEnum>>();
            foreach (TEnum value in Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Distinct())
                list.Add(new KeyValuePair<string, TEnum>(PortableUtils.GetEnumDescription((Enum)(object)value), value));
            return list;
        }
    }
}
