using System;

namespace DALRINOR.Common.PCL
{
    /// <summary>What a property takes from the property named in its <see cref="DependencyAttribute"/>.</summary>
    public enum PropertyDependency
    {
        /// <summary>The row is shown only while the named bool property is true.</summary>
        Visible,
        /// <summary>The row's label is the value of the named property.</summary>
        Label,
        /// <summary>The row's text (its display name) is the value of the named property.</summary>
        Text,
        /// <summary>The row is shown only while the named property's value matches the model's (e.g. IsNew on a new model).</summary>
        VisibleWhenMatch
    }

    /// <summary>The property's row depends on another property of the model; it is refreshed when that one changes.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = true)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(string propertyName, PropertyDependency dependency = PropertyDependency.Visible)
        {
            PropertyName = propertyName;
            Dependency = dependency;
        }

        public string PropertyName { get; }

        public PropertyDependency Dependency { get; }
    }

    /// <summary>Whether lists of the model may be filtered on this property.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class FilterFieldAttribute : Attribute
    {
        public FilterFieldAttribute(bool isFilterField)
        {
            IsFilterField = isFilterField;
        }

        public bool IsFilterField { get; }
    }

    /// <summary>A model that lists and editors show by a display value.</summary>
    public interface IDisplayModel
    {
        string DisplayValue { get; }
    }
}
