using System;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// Whether a property is in a layer report by default.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ReportDefaultAttribute : Attribute
    {
        public ReportDefaultAttribute(bool show)
        {
            Show = show;
        }

        public bool Show { get; }
    }

    /// <summary>
    /// Marks a property whose value may label the asset's shape on the map.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RoadsoftLabelFieldAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that the find tool searches.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FindFieldAttribute : Attribute
    {
    }
}
