// Stand-in for the VisualHint SmartPropertyGrid library: the grid control. Rows (root categories, sub categories,
// properties and hyperlinks) are drawn in two columns, label and value; a click on a value lays an editor over it
// chosen by the row's feel, and the edited value is written back to the bound object. Written from the program's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public partial class PropertyGrid : UserControl, ISupportInitialize
    {
        public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);
        public delegate void HyperLinkPropertyClickedEventHandler(object sender, PropertyHyperLinkClickedEventArgs e);
        public delegate void PropertyButtonClickedEventHandler(object sender, PropertyButtonClickedEventArgs e);
        public delegate void InPlaceCtrlVisibleEventHandler(object sender, InPlaceCtrlVisibleEventArgs e);
        public delegate void InPlaceCtrlHiddenEventHandler(object sender, InPlaceCtrlVisibleEventArgs e);
        public delegate void PropertyUpDownEventHandler(object sender, PropertyUpDownEventArgs e);
        public delegate void PropertySelectedEventHandler(object sender, PropertySelectedEventArgs e);
        public delegate void PropertyExpandedEventHandler(object sender, PropertyExpandedEventArgs e);
        public delegate void ValueValidationEventHandler(object sender, ValueValidationEventArgs e);
        public delegate void PropertyCreatedEventHandler(object sender, PropertyCreatedEventArgs e);

        internal readonly List<Property> Roots = new List<Property>();
        private readonly List<Property> _Rows = new List<Property>();
        private readonly List<int> _RowTops = new List<int>();
        private readonly Dictionary<string, PropertyFeel> _Feels = new Dictionary<string, PropertyFeel>(StringComparer.OrdinalIgnoreCase);
        private readonly VScrollBar _ScrollBar = new VScrollBar { Visible = false };
        private readonly Label _CommentsPanel = new Label { Dock = DockStyle.Bottom, Height = 40, BorderStyle = BorderStyle.FixedSingle, Padding = new Padding(2) };
        private readonly ToolTip _ToolTip = new ToolTip();
        private Property _Selected;
        private Property _ToolTipRow;
        private Control _Editor;
        private Property _EditedRow;
        private int _UpdateDepth;
        private bool _Initializing;
        private double _LabelColumnWidthRatio = 0.4;
        private object _SelectedObject;

        public PropertyGrid()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Controls.Add(_ScrollBar);
            Controls.Add(_CommentsPanel);
            _ScrollBar.ValueChanged += (s, e) => { HideEditor(true); Invalidate(); };
            foreach (var name in new[] { FeelNames.Button, FeelNames.Checkbox, FeelNames.Edit, FeelNames.EditUnit, FeelNames.EditUpDown, FeelNames.UpDown,
                         FeelNames.EditList, FeelNames.List, FeelNames.MultilineEdit, FeelNames.TrackbarEdit, FeelNames.None, FeelNames.DateTime,
                         FeelNames.RadioButton, FeelNames.UITypeEditor })
                _Feels[name] = new PropertyFeel(name);
        }

        public static class FeelNames
        {
            public const string Button = "button";
            public const string Checkbox = "checkbox";
            public const string Edit = "edit";
            public const string EditUnit = "editunit";
            public const string EditUpDown = "editupdown";
            public const string UpDown = "updown";
            public const string EditList = "editlist";
            public const string List = "list";
            public const string MultilineEdit = "multilineedit";
            public const string TrackbarEdit = "trackbaredit";
            public const string None = "none";
            public const string DateTime = "datetime";
            public const string RadioButton = "radiobutton";
            public const string UITypeEditor = "uitypeeditor";
        }

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event HyperLinkPropertyClickedEventHandler HyperLinkPropertyClicked;
        public event PropertyButtonClickedEventHandler PropertyButtonClicked;
        public event InPlaceCtrlVisibleEventHandler InPlaceCtrlVisible;
        public event InPlaceCtrlHiddenEventHandler InPlaceCtrlHidden;
        public event PropertyUpDownEventHandler PropertyUpDown;
        public event PropertySelectedEventHandler PropertySelected;
        public event PropertyExpandedEventHandler PropertyExpanded;
        public event ValueValidationEventHandler ValueValidation;
        public event PropertyCreatedEventHandler PropertyCreated;

        #endregion

        #region Appearance

        public Color PropertyLabelBackColor { get; set; } = SystemColors.Window;
        public Color PropertyValueBackColor { get; set; } = SystemColors.Window;
        public Color GridColor { get; set; } = SystemColors.ControlLight;
        public Color SelectedBackColor { get; set; } = SystemColors.Highlight;
        public Color SelectedNotFocusedBackColor { get; set; } = SystemColors.ControlLight;
        public Color DisabledForeColor { get; set; } = SystemColors.GrayText;
        public Color ReadOnlyForeColor { get; set; } = SystemColors.GrayText;
        public ReadOnlyVisuals ReadOnlyVisual { get; set; } = ReadOnlyVisuals.Grey;
        public ToolTipModes ToolTipMode { get; set; } = ToolTipModes.ToolTipsOnLabelsAndValues;
        public NavigationKeyModes NavigationKeyMode { get; set; } = NavigationKeyModes.TabKey;
        public TabKeyNavigationModes TabKeyNavigationMode { get; set; } = TabKeyNavigationModes.TabKeyInChildProperties;
        public ValueNotValidBehaviorModes ValueNotValidBehaviorMode { get; set; } = ValueNotValidBehaviorModes.IgnoreAndRestore;
        public DisplayModes DisplayMode { get; set; } = DisplayModes.Categorized;
        public bool ColumnsLock { get; set; }
        public bool ShowAdditionalIndentation { get; set; }
        public bool NeedsControlKeyForHyperlinks { get; set; }

        public int CommentsHeight
        {
            get { return _CommentsPanel.Height; }
            set { _CommentsPanel.Height = value; }
        }

        public bool CommentsVisibility
        {
            get { return _CommentsPanel.Visible; }
            set { _CommentsPanel.Visible = value; }
        }

        public double LabelColumnWidthRatio
        {
            get { return _LabelColumnWidthRatio; }
            set { _LabelColumnWidthRatio = Math.Max(0.05, Math.Min(0.95, value)); HideEditor(true); Invalidate(); }
        }

        public int LeftColumnWidth
        {
            get { return LabelWidth; }
            set { LabelColumnWidthRatio = GridWidth > 0 ? (double)value / GridWidth : 0.4; }
        }

        #endregion

        #region Building rows

        public PropertyEnumerator AppendRootCategory(int id, string label)
        {
            return Add(null, new Property(this, PropertyKind.RootCategory, id, label, ""), -1);
        }

        public PropertyEnumerator AppendSubCategory(PropertyEnumerator parent, int instanceId, string label)
        {
            return Add(parent.Property, new Property(this, PropertyKind.SubCategory, instanceId, label, ""), -1);
        }

        public PropertyEnumerator AppendProperty(PropertyEnumerator parent, int instanceId, string label, object obj, string memberName, string comment = "", params Attribute[] Attributes)
        {
            return Add(parent.Property, CreateBound(instanceId, label, obj, memberName, comment, Attributes), -1);
        }

        public PropertyEnumerator InsertProperty(PropertyEnumerator before, int instanceId, string label, object obj, string memberName, string comment = "", params Attribute[] Attributes)
        {
            return Insert(before, CreateBound(instanceId, label, obj, memberName, comment, Attributes));
        }

        public PropertyEnumerator AppendManagedProperty(PropertyEnumerator parent, int instanceId, string label, Type valueType, object defaultValue, string comment = "", params Attribute[] Attributes)
        {
            var property = new Property(this, PropertyKind.Property, instanceId, label, comment);
            property.Value = new PropertyValue(property, valueType, defaultValue, Attributes);
            return Add(parent.Property, property, -1);
        }

        public PropertyEnumerator AppendHyperLinkProperty(PropertyEnumerator parent, int instanceId, string label, string comment = "")
        {
            return Add(parent.Property, new Property(this, PropertyKind.HyperLink, instanceId, label, comment), -1);
        }

        public PropertyEnumerator InsertHyperLinkProperty(PropertyEnumerator before, int instanceId, string label, string comment = "")
        {
            return Insert(before, new Property(this, PropertyKind.HyperLink, instanceId, label, comment));
        }

        private Property CreateBound(int id, string label, object obj, string memberName, string comment, Attribute[] attributes)
        {
            var property = new Property(this, PropertyKind.Property, id, label, comment) { Name = memberName };
            property.Value = new PropertyValue(property, obj, memberName, attributes);
            return property;
        }

        private PropertyEnumerator Insert(PropertyEnumerator before, Property property)
        {
            var anchor = before.Property;
            var siblings = anchor.ParentProperty != null ? anchor.ParentProperty.ChildList : Roots;
            return Add(anchor.ParentProperty, property, siblings.IndexOf(anchor));
        }

        private PropertyEnumerator Add(Property parent, Property property, int index)
        {
            property.ParentProperty = parent;
            var siblings = parent != null ? parent.ChildList : Roots;
            if (index < 0)
                siblings.Add(property);
            else
                siblings.Insert(index, property);
            if (parent != null && parent.Kind == PropertyKind.Property && parent.ChildList.Count == 1)
                parent.Expanded = false;
            CreateObjectChildren(property);
            var enumerator = new PropertyEnumerator(this, property);
            PropertyCreated?.Invoke(this, new PropertyCreatedEventArgs(enumerator));
            LayoutRows();
            return enumerator;
        }

        /// <summary>A value whose type converter exposes properties (an expandable object) gets a child row for each.</summary>
        private void CreateObjectChildren(Property property)
        {
            var value = property.Value;
            if (value == null || value.TargetInstance == null)
                return;
            var current = value.GetValue();
            var converter = value.Converter;
            if (current == null || converter == null || !converter.GetPropertiesSupported())
                return;
            foreach (PropertyDescriptor descriptor in converter.GetProperties(current))
            {
                if (!descriptor.IsBrowsable)
                    continue;
                var child = new Property(this, PropertyKind.Property, property.Id, descriptor.DisplayName, descriptor.Description) { Name = descriptor.Name, AutoChild = true, ParentProperty = property };
                child.Value = new PropertyValue(child, current, descriptor.Name, null);
                property.ChildList.Add(child);
            }
            property.Expanded = false;
        }

        /// <summary>Rebuilds the child rows that show the properties of the row's current value.</summary>
        public void RecreateProperty(PropertyEnumerator propertyEnum)
        {
            var property = propertyEnum.Property;
            property.ChildList.RemoveAll(c => c.AutoChild);
            bool expanded = property.Expanded;
            CreateObjectChildren(property);
            property.Expanded = expanded;
            LayoutRows();
        }

        public void DeleteProperty(PropertyEnumerator propertyEnum)
        {
            var property = propertyEnum.Property;
            if (property == null)
                return;
            if (IsInSubtree(_EditedRow, property))
                HideEditor(false);
            if (IsInSubtree(_Selected, property))
                _Selected = null;
            (property.ParentProperty != null ? property.ParentProperty.ChildList : Roots).Remove(property);
            LayoutRows();
        }

        public void Clear()
        {
            HideEditor(false);
            Roots.Clear();
            _Selected = null;
            _CommentsPanel.Text = "";
            LayoutRows();
        }

        /// <summary>Shows the public properties of an object, grouped by their Category attribute.</summary>
        public object SelectedObject
        {
            get { return _SelectedObject; }
            set
            {
                _SelectedObject = value;
                Clear();
                if (value == null)
                    return;
                var categories = new Dictionary<string, PropertyEnumerator>();
                int id = 1;
                foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(value))
                {
                    if (!descriptor.IsBrowsable)
                        continue;
                    var category = string.IsNullOrEmpty(descriptor.Category) ? "Misc" : descriptor.Category;
                    PropertyEnumerator categoryEnum;
                    if (!categories.TryGetValue(category, out categoryEnum))
                        categories[category] = categoryEnum = AppendRootCategory(0, category);
                    AppendProperty(categoryEnum, id++, descriptor.DisplayName, value, descriptor.Name, descriptor.Description);
                }
            }
        }

        #endregion

        #region Finding and walking rows

        public PropertyEnumerator FindProperty(int id)
        {
            foreach (var property in AllRows())
                if (property.Id == id && !property.IsCategory)
                    return new PropertyEnumerator(this, property);
            foreach (var property in AllRows())
                if (property.Id == id)
                    return new PropertyEnumerator(this, property);
            return new PropertyEnumerator(this, null);
        }

        public PropertyEnumerator FirstProperty => new PropertyEnumerator(this, Roots.Count > 0 ? Roots[0] : null);

        public PropertyEnumerator LastProperty
        {
            get
            {
                Property last = null;
                foreach (var property in AllRows())
                    last = property;
                return new PropertyEnumerator(this, last);
            }
        }

        public PropertyEnumerator FirstDisplayedProperty => new PropertyEnumerator(this, _Rows.Count > 0 ? _Rows[Math.Min(_ScrollBar.Value, _Rows.Count - 1)] : null);

        public PropertyEnumerator SelectedPropertyEnumerator => new PropertyEnumerator(this, _Selected);

        public IEnumerator<PropertyEnumerator> GetEnumerator()
        {
            foreach (var property in AllRows())
                yield return new PropertyEnumerator(this, property);
        }

        internal IEnumerable<Property> AllRows()
        {
            var stack = new Stack<Property>();
            for (int i = Roots.Count - 1; i >= 0; i--)
                stack.Push(Roots[i]);
            while (stack.Count > 0)
            {
                var property = stack.Pop();
                yield return property;
                for (int i = property.ChildList.Count - 1; i >= 0; i--)
                    stack.Push(property.ChildList[i]);
            }
        }

        private static bool IsInSubtree(Property candidate, Property root)
        {
            for (var p = candidate; p != null; p = p.ParentProperty)
                if (p == root)
                    return true;
            return false;
        }

        #endregion

        #region Row state

        public void ExpandProperty(PropertyEnumerator propertyEnum, bool expand)
        {
            var property = propertyEnum.Property;
            if (property == null || property.Expanded == expand)
                return;
            property.Expanded = expand;
            LayoutRows();
            PropertyExpanded?.Invoke(this, new PropertyExpandedEventArgs(propertyEnum, expand));
        }

        public void ExpandAllProperties(bool expand = true)
        {
            foreach (var property in AllRows())
                if (property.ChildList.Count > 0)
                    property.Expanded = expand;
            LayoutRows();
        }

        public void ShowProperty(PropertyEnumerator propertyEnum, bool show)
        {
            if (propertyEnum.Property == null)
                return;
            propertyEnum.Property.Visible = show;
            LayoutRows();
        }

        public void EnableProperty(PropertyEnumerator propertyEnum, bool enable)
        {
            if (propertyEnum.Property == null)
                return;
            propertyEnum.Property.Enabled = enable;
            Invalidate();
        }

        public void SelectProperty(PropertyEnumerator propertyEnum)
        {
            Select(propertyEnum.Property);
        }

        public void SelectAndFocusProperty(PropertyEnumerator propertyEnum)
        {
            Focus();
            Select(propertyEnum.Property);
            EnsureVisible(propertyEnum.Property);
            if (propertyEnum.Property != null && !propertyEnum.Property.IsCategory)
                ShowEditor(propertyEnum.Property);
        }

        public PropertyFeel GetRegisteredFeel(string feelName)
        {
            PropertyFeel feel;
            if (feelName == null || !_Feels.TryGetValue(feelName, out feel))
                throw new ArgumentException("No feel is registered under the name '" + feelName + "'.", nameof(feelName));
            return feel;
        }

        /// <summary>Sets the label column wide enough for the longest visible label.</summary>
        public void AdjustLabelColumn()
        {
            if (GridWidth <= 0)
                return;
            int widest = 0;
            using (var g = CreateGraphics())
                foreach (var property in AllRows())
                    if (property.Kind == PropertyKind.Property || property.Kind == PropertyKind.SubCategory)
                        widest = Math.Max(widest, Indent(property) + TextRenderer.MeasureText(g, property.DisplayName, RowFont(property)).Width + 8);
            LabelColumnWidthRatio = Math.Min(0.7, (double)widest / GridWidth);
        }

        /// <summary>Sizes the comments area to the selected row's comment.</summary>
        public void AdjustComments(bool adjust)
        {
            if (!adjust || !CommentsVisibility)
                return;
            using (var g = CreateGraphics())
            {
                var size = TextRenderer.MeasureText(g, _CommentsPanel.Text, _CommentsPanel.Font, new Size(Math.Max(1, _CommentsPanel.Width - 6), int.MaxValue), TextFormatFlags.WordBreak);
                _CommentsPanel.Height = Math.Max(CommentsHeight, Math.Min(Height / 2, size.Height + 8));
            }
        }

        public void BeginUpdate()
        {
            _UpdateDepth++;
        }

        public void EndUpdate()
        {
            if (_UpdateDepth > 0 && --_UpdateDepth == 0)
                LayoutRows();
        }

        /// <summary>Keeps the scroll position while rows are rebuilt.</summary>
        public void BeginVerticalFreeze()
        {
            _FrozenScroll = _ScrollBar.Value;
            BeginUpdate();
        }

        public void EndVerticalFreeze()
        {
            EndUpdate();
            _ScrollBar.Value = Math.Max(_ScrollBar.Minimum, Math.Min(_FrozenScroll, Math.Max(_ScrollBar.Minimum, _ScrollBar.Maximum - _ScrollBar.LargeChange + 1)));
        }

        private int _FrozenScroll;

        public override void Refresh()
        {
            if (_Editor != null && _EditedRow != null && !_Editor.ContainsFocus)
                HideEditor(false);
            LayoutRows();
            base.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ToolTip.Dispose();
                _BoldFont?.Dispose();
            }
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
            _Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _Initializing = false;
            LayoutRows();
        }

        #endregion
    }
}
