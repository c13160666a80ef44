// Stand-in for the VisualHint SmartPropertyGrid library: the rows of the grid (categories, properties, hyperlinks)
// and the values they bind to, written from the program's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;

namespace VisualHint.SmartPropertyGrid
{
    internal enum PropertyKind
    {
        RootCategory,
        SubCategory,
        Property,
        HyperLink
    }

    /// <summary>One row of the grid: a category, a property bound to a value, or a hyperlink.</summary>
    public class Property
    {
        internal readonly PropertyGrid Grid;
        internal readonly PropertyKind Kind;
        internal readonly List<Property> ChildList = new List<Property>();
        internal readonly List<PropertyValue> ExtraValues = new List<PropertyValue>();
        internal Property ParentProperty;
        internal bool Expanded = true;
        internal bool Visible = true;
        internal bool Enabled = true;
        internal bool AutoChild;
        private PropertyFeel _Feel;
        private PropertyLook _Look;
        private int _HeightMultiplier = 1;

        internal Property(PropertyGrid grid, PropertyKind kind, int id, string displayName, string comment)
        {
            Grid = grid;
            Kind = kind;
            Id = id;
            DisplayName = displayName ?? "";
            Name = DisplayName;
            Comment = comment ?? "";
        }

        public int Id { get; set; }
        public string Name { get; internal set; }
        public string DisplayName { get; internal set; }
        public string Comment { get; set; }
        public object Tag { get; set; }
        public PropertyValue Value { get; internal set; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Color DisabledForeColor { get; set; } = Color.Empty;
        private Font _Font;

        /// <summary>The row's font; a property row without its own has the grid's, as the callers' <c>new Font(Property.Font, style)</c> expects.</summary>
        public Font Font
        {
            get { return _Font ?? (IsCategory ? null : Grid.Font); }
            set { _Font = value; }
        }

        public PropertyFeel Feel
        {
            get { return _Feel; }
            set { _Feel = value; Grid.Invalidate(); }
        }

        public PropertyLook Look
        {
            get { return Value != null ? Value.Look : _Look; }
            set
            {
                if (Value != null)
                    Value.Look = value;
                else
                    _Look = value;
                Grid.Invalidate();
            }
        }

        public int HeightMultiplier
        {
            get { return _HeightMultiplier; }
            set { _HeightMultiplier = Math.Max(1, value); Grid.LayoutRows(); }
        }

        internal bool IsCategory => Kind == PropertyKind.RootCategory || Kind == PropertyKind.SubCategory;

        internal int Depth => ParentProperty == null ? 0 : ParentProperty.Depth + 1;

        /// <summary>Adds a second value to the row (e.g. the unit shown and edited beside a measure), known by the key.</summary>
        public PropertyValue AddValue(object key, object container, string memberName, params Attribute[] attributes)
        {
            var value = new PropertyValue(this, container, memberName, attributes);
            ExtraValues.Add(value);
            Grid.Invalidate();
            return value;
        }

        internal PropertyValue UnitValue => ExtraValues.Count > 0 ? ExtraValues[0] : null;
    }

    /// <summary>The value of a property row: either a member of a target object or a value held by the grid.</summary>
    public class PropertyValue
    {
        private readonly Property _Owner;
        private readonly PropertyDescriptor _Descriptor;
        private readonly Type _ManagedType;
        private object _ManagedValue;
        private List<KeyValuePair<object, string>> _DisplayedValues;
        private bool _ReadOnly;
        private PropertyLook _Look;

        internal PropertyValue(Property owner, object container, string memberName, Attribute[] attributes)
        {
            _Owner = owner;
            TargetInstance = container;
            if (container == null)
                throw new ArgumentNullException(nameof(container));
            _Descriptor = TypeDescriptor.GetProperties(container)[memberName];
            if (_Descriptor == null)
                throw new ArgumentException("The object " + container.GetType().Name + " has no property " + memberName + ".", nameof(memberName));
            _ReadOnly = _Descriptor.IsReadOnly;
            ApplyAttributes(_Descriptor.Attributes, attributes);
        }

        internal PropertyValue(Property owner, Type valueType, object defaultValue, Attribute[] attributes)
        {
            _Owner = owner;
            _ManagedType = valueType;
            _ManagedValue = defaultValue;
            ApplyAttributes(null, attributes);
        }

        public object TargetInstance { get; }

        /// <summary>The value's type; for a member declared as object, the type of the value it holds.</summary>
        internal Type UnderlyingType
        {
            get
            {
                var declared = _Descriptor != null ? _Descriptor.PropertyType : _ManagedType;
                if (declared == typeof(object))
                {
                    var current = GetValue();
                    if (current != null)
                        return current.GetType();
                }
                return declared;
            }
        }

        internal PropertyDescriptor Descriptor => _Descriptor;

        internal UITypeEditor Editor { get; private set; }

        internal TypeConverter Converter => _Descriptor != null && _Descriptor.PropertyType != typeof(object) ? _Descriptor.Converter : TypeDescriptor.GetConverter(UnderlyingType);

        public PropertyValidatorBase Validator { get; set; }

        public PropertyLook Look
        {
            get { return _Look; }
            set { _Look = value; _Owner.Grid.Invalidate(); }
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; _Owner.Grid.Invalidate(); }
        }

        public Image Image { get; set; }

        public PropertyGrid.ImageSources ImageSource { get; set; }

        public Size ImageSize { get; set; }

        public object GetValue()
        {
            return _Descriptor != null ? _Descriptor.GetValue(TargetInstance) : _ManagedValue;
        }

        public void SetValue(object value)
        {
            value = ConvertTo(value);
            if (_Descriptor != null)
                _Descriptor.SetValue(TargetInstance, value);
            else
                _ManagedValue = value;
            _Owner.Grid.Invalidate();
        }

        public string DisplayString => ToDisplayString(GetValue());

        /// <summary>Display strings for the standard values of the type, in their order (true/false, enum order ...).</summary>
        public void ResetDisplayedValues(params string[] displayedStrings)
        {
            _DisplayedValues = PairWithStandardValues(displayedStrings);
            _Owner.Grid.Invalidate();
        }

        public void ResetDisplayedValues(object[] displayedStrings)
        {
            _DisplayedValues = PairWithStandardValues(Array.ConvertAll(displayedStrings, o => Convert.ToString(o)));
            _Owner.Grid.Invalidate();
        }

        /// <summary>With valueDisplayPairs, the items alternate value and display string; otherwise they are display strings.</summary>
        public void ResetDisplayedValues(bool valueDisplayPairs, params object[] items)
        {
            _DisplayedValues = valueDisplayPairs
                ? PropertyValueDisplayedAsAttribute.BuildEntries(items)
                : PairWithStandardValues(Array.ConvertAll(items, o => Convert.ToString(o)));
            _Owner.Grid.Invalidate();
        }

        internal bool HasDisplayedValues => _DisplayedValues != null && _DisplayedValues.Count > 0;

        /// <summary>The values the user can pick from, with their display strings; empty when the value is free text.</summary>
        internal List<KeyValuePair<object, string>> GetChoices()
        {
            if (HasDisplayedValues)
                return _DisplayedValues;
            var choices = new List<KeyValuePair<object, string>>();
            foreach (var v in StandardValues())
                choices.Add(new KeyValuePair<object, string>(v, ToDisplayString(v)));
            return choices;
        }

        internal string ToDisplayString(object value)
        {
            if (_DisplayedValues != null)
                foreach (var pair in _DisplayedValues)
                    if (Equals(pair.Key, value) || (pair.Key != null && value != null && pair.Key.ToString() == value.ToString() && pair.Key.GetType() == value.GetType()))
                        return pair.Value;
            if (value == null)
                return "";
            var dateLook = Look as PropertyDateTimeLook;
            if (dateLook != null && value is DateTime)
                return ((DateTime)value).ToString(dateLook.Format);
            var converter = Converter;
            if (converter != null && converter.CanConvertTo(typeof(string)))
            {
                try { return converter.ConvertToString(null, System.Globalization.CultureInfo.CurrentCulture, value); }
                catch (NotSupportedException) { }
            }
            return value.ToString();
        }

        /// <summary>Turns text typed or chosen by the user into a value of the property's type.</summary>
        internal object ParseDisplayString(string text)
        {
            if (_DisplayedValues != null)
                foreach (var pair in _DisplayedValues)
                    if (string.Equals(pair.Value, text, StringComparison.CurrentCultureIgnoreCase))
                        return pair.Key;
            var type = UnderlyingType;
            if (type == typeof(string) || type == typeof(object))
                return text;
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null && string.IsNullOrWhiteSpace(text))
                return null;
            var converter = Converter;
            if (converter != null && converter.CanConvertFrom(typeof(string)))
                return converter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, text);
            return Convert.ChangeType(text, underlying ?? type, System.Globalization.CultureInfo.CurrentCulture);
        }

        private object ConvertTo(object value)
        {
            var type = UnderlyingType;
            if (value == null || type == null || type.IsInstanceOfType(value))
                return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (value is string)
                return ParseDisplayString((string)value);
            if (target.IsEnum)
                return Enum.ToObject(target, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target, System.Globalization.CultureInfo.CurrentCulture);
            var converter = Converter;
            if (converter != null && converter.CanConvertFrom(value.GetType()))
                return converter.ConvertFrom(value);
            return value;
        }

        private IEnumerable<object> StandardValues()
        {
            var type = Nullable.GetUnderlyingType(UnderlyingType) ?? UnderlyingType;
            if (type == typeof(bool))
                return new object[] { true, false };
            var converter = Converter;
            if (converter != null && converter.GetStandardValuesSupported())
            {
                var values = converter.GetStandardValues();
                if (values != null)
                {
                    var list = new List<object>();
                    foreach (var v in values)
                        list.Add(v);
                    return list;
                }
            }
            if (type.IsEnum)
                return new List<object>(Enum.GetValues(type).Cast<object>());
            return new object[0];
        }

        private List<KeyValuePair<object, string>> PairWithStandardValues(string[] displayedStrings)
        {
            var result = new List<KeyValuePair<object, string>>();
            var standard = new List<object>(StandardValues());
            for (int i = 0; i < displayedStrings.Length; i++)
                result.Add(new KeyValuePair<object, string>(standard.Count > 0 ? (i < standard.Count ? standard[i] : null) : displayedStrings[i], displayedStrings[i]));
            return result;
        }

        private void ApplyAttributes(AttributeCollection memberAttributes, Attribute[] attributes)
        {
            var all = new List<Attribute>();
            if (memberAttributes != null)
                foreach (Attribute a in memberAttributes)
                    all.Add(a);
            if (attributes != null)
                all.AddRange(attributes);
            foreach (var attribute in all)
            {
                if (attribute is PropertyValueDisplayedAsAttribute)
                {
                    var displayed = (PropertyValueDisplayedAsAttribute)attribute;
                    _DisplayedValues = displayed.Entries ?? PairWithStandardValues(displayed.DisplayStrings);
                }
                else if (attribute is ReadOnlyAttribute && ((ReadOnlyAttribute)attribute).IsReadOnly)
                    _ReadOnly = true;
                else if (attribute is EditorAttribute)
                {
                    var editorType = Type.GetType(((EditorAttribute)attribute).EditorTypeName);
                    if (editorType != null && typeof(UITypeEditor).IsAssignableFrom(editorType))
                        Editor = (UITypeEditor)Activator.CreateInstance(editorType);
                }
                else if (attribute is PropertyValidatorAttribute)
                    Validator = ((PropertyValidatorAttribute)attribute).CreateValidator();
                else if (attribute is PropertyLookAttribute)
                    _Look = (PropertyLook)Activator.CreateInstance(((PropertyLookAttribute)attribute).LookType);
                else if (attribute is PropertyFeelAttribute)
                    _Owner.Feel = _Owner.Grid.GetRegisteredFeel(((PropertyFeelAttribute)attribute).Name);
                else if (attribute is PropertyHeightMultiplierAttribute)
                    _Owner.HeightMultiplier = ((PropertyHeightMultiplierAttribute)attribute).Multiplier;
            }
        }
    }
}
