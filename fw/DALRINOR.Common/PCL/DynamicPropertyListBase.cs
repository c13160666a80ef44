using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.Extensions.PCL;
using ReadOnlyAttribute = DALRINOR.Common.Extensions.PCL.ReadOnlyAttribute;

namespace DALRINOR.Common.PCL
{
    /// <summary>
    /// The properties of a model type as views show them, read from the type's attributes once
    /// (<see cref="CommonPCLTypeExtensions.BuildModelForView"/>), in display order. A model that can be extended at
    /// run time also lists the extra properties of the instance being shown (<see cref="InstanceProperties"/>,
    /// e.g. its custom fields).
    /// </summary>
    public class DynamicPropertyListBase : IEnumerable<ModelPropertyInfo>
    {
        public DynamicPropertyListBase(Type modelType, bool canDynamicallyExtendType, string editorCategoryName, string modelName)
        {
            ModelType = modelType ?? throw new ArgumentNullException(nameof(modelType));
            CanDynamicallyExtendType = canDynamicallyExtendType;
            EditorCategoryName = editorCategoryName ?? string.Empty;
            ModelName = string.IsNullOrEmpty(modelName) ? modelType.DisplayName() : modelName;
            Properties = modelType.GetRuntimeProperties()
                .Where(p => p.GetMethod != null && p.GetMethod.IsPublic && !p.GetMethod.IsStatic && p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name)
                .Select(g => g.OrderBy(p => Depth(modelType, p.DeclaringType)).First())
                .Where(p => p.IsBrowsable() || p.GetCustomAttribute<SubCategoryModelAttribute>(true) != null)
                .Select((p, index) => new ModelPropertyInfo(p, index))
                .OrderBy(p => p.Order).ThenBy(p => p.DeclarationIndex)
                .ToList();
        }

        public Type ModelType { get; }

        /// <summary>The name views give the model (its [DisplayName] unless overridden).</summary>
        public string ModelName { get; }

        /// <summary>The category editors put the model's rows in; empty for the model's own categories.</summary>
        public string EditorCategoryName { get; }

        public bool CanDynamicallyExtendType { get; }

        public IReadOnlyList<ModelPropertyInfo> Properties { get; }

        /// <summary>Extra properties of the current instance (used when <see cref="CanDynamicallyExtendType"/>).</summary>
        public IEnumerable InstanceProperties { get; set; }

        public IEnumerator<ModelPropertyInfo> GetEnumerator() => Properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private static int Depth(Type type, Type declaring)
        {
            var depth = 0;
            for (var current = type; current != null && current != declaring; current = current.BaseType)
                depth++;
            return depth;
        }
    }

    /// <summary>One property of a model with the presentation its attributes ask for.</summary>
    public sealed class ModelPropertyInfo
    {
        internal ModelPropertyInfo(PropertyInfo property, int declarationIndex)
        {
            PropertyInfo = property;
            DeclarationIndex = declarationIndex;
            DisplayName = property.DisplayName();
            Description = property.Description();
            Category = property.GetCustomAttribute<CategoryAttribute>(true)?.Category;
            var display = property.GetCustomAttribute<DisplayAttribute>(true);
            Order = display?.GetOrder() ?? int.MaxValue;
            IsReadOnly = property.SetMethod == null || !property.SetMethod.IsPublic
                || property.GetCustomAttribute<ReadOnlyAttribute>(true) != null
                || property.GetCustomAttribute<System.ComponentModel.ReadOnlyAttribute>(true)?.IsReadOnly == true;
            View = property.GetCustomAttribute<ViewAttribute>(true);
            Parent = property.GetCustomAttribute<ParentAttribute>(true);
            Lookup = property.GetCustomAttribute<LookupPropertyAttribute>(true);
            Abbreviation = property.GetCustomAttribute<AbbreviationAttribute>(true)?.Abbreviation;
            BooleanStrings = property.GetCustomAttribute<BooleanDisplayStrings>(true);
            Dependencies = property.GetCustomAttributes<DependencyAttribute>(true).ToList();
            SubCategory = property.GetCustomAttribute<SubCategoryModelAttribute>(true);
            ShowOnForm = property.GetCustomAttribute<ViewFormAttribute>(true)?.Show ?? true;
        }

        public PropertyInfo PropertyInfo { get; }

        /// <summary>The property's name.</summary>
        public string Property => PropertyInfo.Name;

        public Type PropertyType => PropertyInfo.PropertyType;

        /// <summary>Position of the property among the model's properties as declared.</summary>
        public int DeclarationIndex { get; }

        public string DisplayName { get; }

        public string Description { get; }

        /// <summary>The [Category] of the property, or null.</summary>
        public string Category { get; }

        /// <summary>The [Display(Order)], or int.MaxValue.</summary>
        public int Order { get; }

        public bool IsReadOnly { get; }

        public ViewAttribute View { get; }

        public ParentAttribute Parent { get; }

        public LookupPropertyAttribute Lookup { get; }

        public string Abbreviation { get; }

        public BooleanDisplayStrings BooleanStrings { get; }

        public IReadOnlyList<DependencyAttribute> Dependencies { get; }

        /// <summary>Set when the property holds a sub model shown as its own category.</summary>
        public SubCategoryModelAttribute SubCategory { get; }

        public bool ShowOnForm { get; }

        /// <summary>Whether views show the property; the user's field settings switch properties off.</summary>
        public bool Visible { get; set; } = true;

        public object GetValue(object model) => PropertyInfo.GetValue(model);

        public override string ToString() => Property;
    }

    public static class CommonPCLTypeExtensions
    {
        /// <summary>Reads the model type's properties and their presentation attributes for a view.</summary>
        public static DynamicPropertyListBase BuildModelForView(this Type type, bool canDynamicallyExtendType = false, string EditorCategoryName = "", string OverrideModelName = null)
        {
            return new DynamicPropertyListBase(type, canDynamicallyExtendType, EditorCategoryName, OverrideModelName);
        }
    }
}
