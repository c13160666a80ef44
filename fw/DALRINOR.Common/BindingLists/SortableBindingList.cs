using System;
using System.Collections.Generic;
using System.ComponentModel;
using DALRINOR.Common.PCL.BindingLists;

namespace DALRINOR.Common.WinForms.BindingLists
{
    /// <summary>A binding list that grids can sort by clicking a column (by any property of the items).</summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _IsSorted;
        private ListSortDirection _SortDirection;
        private PropertyDescriptor _SortProperty;

        public SortableBindingList()
        {
        }

        /// <summary>A list holding the items of <paramref name="items"/>.</summary>
        public SortableBindingList(IEnumerable<T> items) : base(new List<T>(items))
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            var raise = RaiseListChangedEvents;
            try
            {
                RaiseListChangedEvents = false;
                foreach (var item in new List<T>(items))
                    Add(item);
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            ResetBindings();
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
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _IsSorted = false;
            _SortProperty = null;
        }
    }

    /// <summary>
    /// The property's value belongs to another property's display: it is shown with the property named
    /// <see cref="TargetPropertyName"/> as its <see cref="Role"/> (e.g. "unit": 12.5 ft).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ValueAddedToPropertyAttribute : Attribute
    {
        public ValueAddedToPropertyAttribute(string role, string targetPropertyName)
        {
            Role = role;
            TargetPropertyName = targetPropertyName;
        }

        public string Role { get; }

        public string TargetPropertyName { get; }
    }
}
