using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Storage;
using VisualHint.SmartPropertyGrid;
using DependencyAttribute = DALRINOR.Common.PCL.DependencyAttribute;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace DALRINOR.SmartPropertyGrid
{
    public static partial class SmartPropertyGridExtensions
    {
        private const string CustomFieldsCategory = "Custom Fields";

        /// <summary>What a built grid keeps to update rows that depend on other properties.</summary>
        private sealed class BuildState
        {
            public readonly List<DependentRow> Dependencies = new List<DependentRow>();
        }

        /// <summary>A row shown only while a property of its model is true.</summary>
        private sealed class DependentRow
        {
            public PropertyEnumerator Row;
            public DependencyAttribute Dependency;
            public object Model;
        }

        /// <summary>The hyperlink a built row stands for, kept in the row's Tag.</summary>
        private sealed class LinkInfo
        {
            public PropertyTypeIDs Type;
            public ModelPropertyInfo Data;
            public object Model;
        }

        private static readonly ConditionalWeakTable<PropertyGrid, BuildState> BuildStates = new ConditionalWeakTable<PropertyGrid, BuildState>();

        /// <summary>
        /// Appends the rows of a model as its attributes describe them: a root category named after the model, sub
        /// categories ([Category], or a [Parent] that names no property), child rows under the property a [Parent] names,
        /// units appended to the value they measure (XAppend), lookups offered as lists (with an edit link when the
        /// lookup is editable), Yes/No or other texts for booleans, read-only and multi-line rows, validators from the
        /// data annotations, rows that follow other properties ([Dependency]) and, last, the instance's custom fields.
        /// With expandAll every row that has children is expanded.
        /// </summary>
        public static void BuildFromModel(this PropertyGrid grid, DynamicPropertyListBase list, object model, bool expandAll)
        {
            // Grid handlers are attached once, on the first build. The ConditionalWeakTable lets
            // the state go with the grid.
            var state = BuildStates.GetValue(grid, g =>
            {
                g.PropertyChanged += UpdateDependentRows;
                g.HyperLinkPropertyClicked += RaiseHyperLinkClicked;
                return new BuildState();
            });
            // A rebuild drops the previous dependent rows, so rows from an earlier build no longer
            // follow their properties.
            state.Dependencies.Clear();
            grid.BeginUpdate();
            try
            {
                // IDs start at 1 and keep counting through sub models, so every row built here
                // gets its own ID.
                int id = 1;
                var root = grid.AppendRootCategory(0, list.ModelName);
                // Without an EditorCategoryName, rows go straight under the root category.
                var top = string.IsNullOrEmpty(list.EditorCategoryName) ? root : grid.AppendSubCategory(root, 0, list.EditorCategoryName);
                AppendModelRows(grid, state, list, model, top, "", ref id);
                AppendCustomFields(grid, list.InstanceProperties, top, ref id);
                if (expandAll)
                    grid.ExpandAllProperties(true);
            }
            finally
            {
                grid.EndUpdate();
            }
        }

        private static void AppendModelRows(PropertyGrid grid, BuildState state, DynamicPropertyListBase list, object model, PropertyEnumerator top, string labelPrefix, ref int id)
        {
            var rows = new Dictionary<string, PropertyEnumerator>();
            var subCategories = new Dictionary<string, PropertyEnumerator>(StringComparer.OrdinalIgnoreCase);
            // Collections appear only as sub models. The index keeps declared order within
            // First/AppendToTop, unplaced and Last rows.
            var properties = list.Properties
                .Where(p => p.Visible && p.ShowOnForm && (p.SubCategory != null || !IsCollection(p.PropertyType)))
                .Select((p, index) => new { p, index })
                .OrderBy(x => Placement(x.p))
                .ThenBy(x => x.index)
                .Select(x => x.p)
                .ToList();
            // A row waits only for parents that will be shown. Others fall back to the top
            // category.
            var shown = new HashSet<string>(properties.Select(p => p.Property));
            // A row placed under (or appended to) another property's row waits until that row exists.
            var pending = new List<ModelPropertyInfo>(properties);
            while (pending.Count > 0)
            {
                int before = pending.Count;
                foreach (var p in pending.ToList())
                {
                    var parentName = p.Parent?.Parent;
                    // A Parent naming the row itself, or no property of the model, is used as a
                    // category name instead.
                    bool parentIsProperty = parentName != null && parentName != p.Property && model.GetType().GetProperty(parentName) != null;
                    if (parentIsProperty && shown.Contains(parentName) && !rows.ContainsKey(parentName))
                        continue;
                    pending.Remove(p);
                    if (p.SubCategory != null)
                    {
                        AppendSubModel(grid, state, p, model, top, ref id);
                        continue;
                    }
                    bool hasParentRow = parentIsProperty && rows.ContainsKey(parentName);
                    if (parentIsProperty && IsAppendedValue(p))
                    {
                        // A unit goes with its measure, and is left out when the measure is not shown.
                        if (hasParentRow)
                            AppendUnit(grid, rows[parentName], p, model);
                        continue;
                    }
                    PropertyEnumerator parent;
                    if (hasParentRow)
                        parent = rows[parentName];
                    else if (parentIsProperty)
                        parent = top;
                    else
                    {
                        var category = p.View?.AppendRule == PropertyGridAppendRule.Uncategorized ? null : parentName ?? p.Category;
                        parent = string.IsNullOrEmpty(category) ? top : SubCategory(grid, top, subCategories, category);
                    }
                    rows[p.Property] = AppendModelRow(grid, state, parent, p, model, labelPrefix, ref id);
                }
                // When a pass places nothing, the rows left can only be waiting on each other.
                if (pending.Count == before)
                {
                    // Rows whose parents name each other in a ring go to the top category.
                    foreach (var p in pending)
                        rows[p.Property] = AppendModelRow(grid, state, top, p, model, labelPrefix, ref id);
                    pending.Clear();
                }
            }
        }

        private static int Placement(ModelPropertyInfo p)
        {
            switch (p.View?.AppendRule)
            {
                case PropertyGridAppendRule.First:
                case PropertyGridAppendRule.AppendToTop:
                    return 0;
                case PropertyGridAppendRule.Last:
                    return 2;
                default:
                    return 1;
            }
        }

        private static bool IsAppendedValue(ModelPropertyInfo p)
        {
            var rule = p.View?.XAppend;
            return rule == PropertyGridAppendRule.Dynamic || rule == PropertyGridAppendRule.After || rule == PropertyGridAppendRule.Appended;
        }

        private static bool IsCollection(Type type)
        {
            return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
        }

        private static PropertyEnumerator SubCategory(PropertyGrid grid, PropertyEnumerator top, Dictionary<string, PropertyEnumerator> subCategories, string name)
        {
            PropertyEnumerator category;
            if (!subCategories.TryGetValue(name, out category))
                subCategories[name] = category = grid.AppendSubCategory(top, 0, SplitWords(name));
            return category;
        }

        /// <summary>"StructureFeatures" -> "Structure Features"; text that already has spaces is kept.</summary>
        private static string SplitWords(string name)
        {
            // For example, "URLField" becomes "URL Field" and "Road2Name" becomes "Road2 Name".
            return name.Contains(" ") ? name : Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }

        private static PropertyEnumerator AppendModelRow(PropertyGrid grid, BuildState state, PropertyEnumerator parent, ModelPropertyInfo p, object model, string labelPrefix, ref int id)
        {
            var attributes = new List<Attribute>();
            var lookup = LookupOf(p, model);
            if (lookup != null)
                attributes.Add(new PropertyValueDisplayedAsAttribute(false, lookup.Cast<object>().ToArray()));
            var label = labelPrefix + p.DisplayName;
            // A Label or Text dependency takes its label from another property's value, keeping
            // the prefix. The last non-empty value wins, and an empty value keeps DisplayName.
            foreach (var dependency in p.Dependencies)
                if (dependency.Dependency == PropertyDependency.Label || dependency.Dependency == PropertyDependency.Text)
                {
                    var text = Convert.ToString(ValueOf(model, dependency.PropertyName), CultureInfo.CurrentCulture);
                    if (!string.IsNullOrEmpty(text))
                        label = labelPrefix + text;
                }
            var row = grid.AppendProperty(parent, id++, label, model, p.Property, p.Description, attributes.ToArray());
            var value = row.Property.Value;
            ApplyView(grid, row, p);
            if (p.BooleanStrings != null)
                value.ResetDisplayedValues(p.BooleanStrings.True, p.BooleanStrings.False);
            // Only the first data annotation that converts to a grid validator is used.
            var validator = p.PropertyInfo.ValidationAttributes().Select(a => a.ToSPGValidator()).FirstOrDefault(v => v != null);
            if (validator != null)
                value.Validator = validator;
            if (p.IsReadOnly)
                value.ReadOnly = true;
            foreach (var dependency in p.Dependencies)
                if (dependency.Dependency == PropertyDependency.Visible || dependency.Dependency == PropertyDependency.VisibleWhenMatch)
                {
                    state.Dependencies.Add(new DependentRow { Row = row, Dependency = dependency, Model = model });
                    // Visibility starts from the current value, and UpdateDependentRows keeps it
                    // in step.
                    grid.ShowProperty(row, IsTrue(ValueOf(model, dependency.PropertyName)));
                }
            // The edit link needs an enhanced lookup. Either that lookup or the lookup attribute
            // must be editable, and the property not read-only.
            if (lookup is DALRINOR.Common.DB.PCL.IEnhancedLookup && (p.Lookup.IsEditable || ((DALRINOR.Common.DB.PCL.IEnhancedLookup)lookup).IsEditable) && !p.IsReadOnly)
                grid.AppendHyperLinkProperty(row, id++, "Edit " + p.DisplayName + " List...", "Add, change or remove the values offered for " + p.DisplayName + ".")
                    .Property.Tag = new LinkInfo { Type = PropertyTypeIDs.Lookup, Data = p, Model = model };
            return row;
        }

        private static void ApplyView(PropertyGrid grid, PropertyEnumerator row, ModelPropertyInfo p)
        {
            var view = p.View;
            if (view == null)
                return;
            switch (view.View)
            {
                case ViewType.MultiLine:
                case ViewType.MultiLineText:
                case ViewType.MultilineText:
                case ViewType.MultiText:
                case ViewType.TextBoxMultiLineScrollBars:
                    row.Property.Look = new PropertyMultilineEditLook();
                    row.Property.Feel = grid.GetRegisteredFeel(PropertyGrid.FeelNames.MultilineEdit);
                    // Multi-line rows are 3 lines high unless HeightMultiplier is above 1.
                    // Math.Round rounds half to even, so 2.5 gives 2.
                    row.Property.HeightMultiplier = view.HeightMultiplier > 1 ? (int)Math.Round(view.HeightMultiplier) : 3;
                    break;
                case ViewType.Static:
                case ViewType.static_text:
                case ViewType.Summary:
                case ViewType.View:
                    row.Property.Value.ReadOnly = true;
                    break;
                case ViewType.Date:
                case ViewType.DatePicker:
                    row.Property.Look = new PropertyDateTimeLook(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    break;
                case ViewType.Checkbox:
                    row.Property.Value.Look = new PropertyCheckboxLook();
                    row.Property.Feel = grid.GetRegisteredFeel(PropertyGrid.FeelNames.Checkbox);
                    break;
                case ViewType.BooleanYesNo:
                    row.Property.Value.ResetDisplayedValues("Yes", "No");
                    break;
            }
            if (view.HeightMultiplier > 1)
                row.Property.HeightMultiplier = (int)Math.Round(view.HeightMultiplier);
        }

        /// <summary>A unit (XAppend) becomes the second value of the row of the measure it belongs to.</summary>
        private static void AppendUnit(PropertyGrid grid, PropertyEnumerator measure, ModelPropertyInfo p, object model)
        {
            var lookup = LookupOf(p, model);
            if (lookup != null)
                measure.Property.AddValue(p.Property, model, p.Property, new PropertyValueDisplayedAsAttribute(false, lookup.Cast<object>().ToArray()));
            else
                measure.Property.AddValue(p.Property, model, p.Property);
            measure.Property.Look = new PropertyUnitLook();
            // Units can be edited only when both the measure and the unit are editable.
            if (!measure.Property.Value.ReadOnly && !p.IsReadOnly)
                measure.Property.Feel = grid.GetRegisteredFeel(PropertyGrid.FeelNames.EditUnit);
        }

        /// <summary>
        /// A property holding a model of its own is shown as a sub category with that model's rows; when it holds none,
        /// the category offers a link to create one, and an editable one offers a link to remove it.
        /// </summary>
        private static void AppendSubModel(PropertyGrid grid, BuildState state, ModelPropertyInfo p, object model, PropertyEnumerator top, ref int id)
        {
            // The category takes its label from the named property when that holds a non-empty
            // string.
            var named = ValueOf(model, p.SubCategory.CategoryName) as string;
            var label = string.IsNullOrEmpty(named) ? p.DisplayName : named;
            var category = grid.AppendSubCategory(top, id++, label);
            var subModel = p.GetValue(model);
            if (subModel == null)
            {
                grid.AppendHyperLinkProperty(category, id++, "New " + label + "...", "")
                    .Property.Tag = new LinkInfo { Type = PropertyTypeIDs.New, Data = p, Model = model };
            }
            else
            {
                var subList = subModel.GetType().BuildModelForView();
                // The same ID counter continues, and Prefix marks the sub model's labels.
                AppendModelRows(grid, state, subList, subModel, category, p.SubCategory.Prefix ?? "", ref id);
                if (!p.IsReadOnly)
                    grid.AppendHyperLinkProperty(category, id++, "Remove " + label + "...", "")
                        .Property.Tag = new LinkInfo { Type = PropertyTypeIDs.Nullify, Data = p, Model = model };
            }
            grid.ExpandProperty(category, p.SubCategory.Expanded);
        }

        /// <summary>Custom fields of the instance: one row per field, bound to the field's value.</summary>
        private static void AppendCustomFields(PropertyGrid grid, IEnumerable instanceProperties, PropertyEnumerator top, ref int id)
        {
            var fields = instanceProperties?.OfType<PropertyInstanceBase>().ToList();
            if (fields == null || fields.Count == 0)
                return;
            // Custom fields share top while it has no rows, and otherwise get their own category.
            var parent = top.Children.Property == null ? top : grid.AppendSubCategory(top, 0, CustomFieldsCategory);
            foreach (var field in fields)
            {
                var comment = (field as CustomFieldInstance)?.Column.Description ?? "";
                var row = grid.AppendProperty(parent, id++, field.Label, field, nameof(PropertyInstanceBase.ValueAsObject), comment);
                // Both bool and bool? fields show Yes/No.
                if (Nullable.GetUnderlyingType(field.ValueType) == typeof(bool) || field.ValueType == typeof(bool))
                    row.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
            }
        }

        private static IEnumerable LookupOf(ModelPropertyInfo p, object model)
        {
            return p.Lookup == null ? null : ValueOf(model, p.Lookup.LookupPropertyName) as IEnumerable;
        }

        private static object ValueOf(object model, string propertyName)
        {
            var property = model?.GetType().GetProperty(propertyName);
            // Static properties are read without an instance. A missing property gives null.
            return property == null ? null : property.GetValue(property.GetMethod.IsStatic ? null : model);
        }

        private static bool IsTrue(object value)
        {
            if (value is bool)
                return (bool)value;
            // Only null, false and "" count as false. Any other value, including 0, is true.
            return value != null && !(value is string && ((string)value).Length == 0);
        }

        private static void UpdateDependentRows(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            BuildState state;
            if (!BuildStates.TryGetValue((PropertyGrid)sender, out state))
                return;
            // Rows whose Property is null are skipped.
            foreach (var dependent in state.Dependencies)
                if (dependent.Dependency.PropertyName == e.PropertyEnum.Property.Name && dependent.Row.Property != null)
                    ((PropertyGrid)sender).ShowProperty(dependent.Row, IsTrue(ValueOf(dependent.Model, dependent.Dependency.PropertyName)));
        }

        private static void RaiseHyperLinkClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            // Only links built here carry LinkInfo. Other hyperlinks are ignored.
            var link = e.PropertyEnum.Property.Tag as LinkInfo;
            if (link != null)
                OnHyperLinkClicked(sender, new SPGExtensionsHyperlinkEventArgs((PropertyGrid)sender, e, link.Type, link.Data, link.Model));
        }
    }
}
