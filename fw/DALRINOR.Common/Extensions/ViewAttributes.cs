using System;

namespace DALRINOR.Common.Extensions.PCL
{
    /// <summary>How a property is shown and edited in property grids, lists and reports.</summary>
    public enum ViewType
    {
        Default,
        View,
        General,
        Summary,
        BackOfRating,
        Text,
        static_text,
        Static,
        Editable,
        NotReadable,
        all,
        views_editmodel,
        MultiLine,
        MultiLineText,
        MultilineText,
        MultiText,
        TextBoxMultiLineScrollBars,
        HidableText,
        Date,
        DatePicker,
        Checkbox,
        BooleanYesNo,
        ComboBox,
        DropDown,
        DropDownList,
        Lookup,
        LookupList,
        ViewListBox,
        GroupBox,
        IntegralGroup,
        Grid,
        GroupedGrid,
        PropertyGrid,
        Form,
        ButtonColumn,
        LookupColumn,
        EnumColumn,
        TextBoxColumn
    }

    /// <summary>Where a property's row goes when a grid is built from several models.</summary>
    public enum PropertyGridAppendRule
    {
        None,
        First,
        Last,
        Fixed,
        Dynamic,
        After,
        Appended,
        AppendToTop,
        Uncategorized,
        OverwriteExisting,
        UserDefinedOverridesGeneric
    }

    /// <summary>
    /// The presentation of a property: its <see cref="View"/>, where its row is placed (<see cref="AppendRule"/>,
    /// <see cref="XAppend"/>), its <see cref="Order"/> and the row height as a multiple of a normal row.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ViewAttribute : Attribute
    {
        public ViewAttribute(ViewType view, PropertyGridAppendRule appendRule = PropertyGridAppendRule.None, double order = 0)
        {
            View = view;
            AppendRule = appendRule;
            Order = order;
        }

        public ViewType View { get; }

        public PropertyGridAppendRule AppendRule { get; }

        public double Order { get; }

        /// <summary>A second placement rule, applied relative to the row placed before (e.g. After, Appended, Dynamic).</summary>
        public PropertyGridAppendRule XAppend { get; set; }

        public double HeightMultiplier { get; set; } = 1;
    }

    /// <summary>The row of this property is shown under the named parent row or category, at <see cref="Order"/> among its siblings.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ParentAttribute : Attribute
    {
        public ParentAttribute(string parent, int order = 0)
        {
            Parent = parent;
            Order = order;
        }

        public string Parent { get; }

        public int Order { get; }
    }

    /// <summary>The values of this property are chosen from the lookup that the named property of the model returns.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class LookupPropertyAttribute : Attribute
    {
        public LookupPropertyAttribute(string lookupPropertyName, bool isEditable = false)
        {
            LookupPropertyName = lookupPropertyName;
            IsEditable = isEditable;
        }

        public string LookupPropertyName { get; }

        /// <summary>The user may edit the lookup's values from the property's row.</summary>
        public bool IsEditable { get; }
    }

    /// <summary>Short name of a property or enum value for narrow columns and labels.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class AbbreviationAttribute : Attribute
    {
        public AbbreviationAttribute(string abbreviation)
        {
            Abbreviation = abbreviation;
        }

        public string Abbreviation { get; }
    }

    /// <summary>The property is shown but cannot be edited.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    /// <summary>Texts shown for true and false instead of the bool values.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class BooleanDisplayStrings : Attribute
    {
        public BooleanDisplayStrings(string trueString, string falseString, bool defaultValue = false)
        {
            True = trueString;
            False = falseString;
            DefaultValue = defaultValue;
        }

        public string True { get; }

        public string False { get; }

        /// <summary>The value a new model starts with.</summary>
        public bool DefaultValue { get; }

        public string this[bool value] => value ? True : False;
    }

    /// <summary>
    /// The property holds a model of its own whose properties are shown as a sub category named
    /// <see cref="CategoryName"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class SubCategoryModelAttribute : Attribute
    {
        public SubCategoryModelAttribute(string categoryName, bool expanded = true, int order = 0, string prefix = "")
        {
            CategoryName = categoryName;
            Expanded = expanded;
            Order = order;
            Prefix = prefix;
        }

        public string CategoryName { get; }

        public bool Expanded { get; }

        public int Order { get; }

        /// <summary>Put before the labels of the sub model's rows.</summary>
        public string Prefix { get; }
    }

    /// <summary>Whether the property appears on the model's edit form.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class ViewFormAttribute : Attribute
    {
        public bool Show { get; set; } = true;
    }
}
