using System;

namespace VELVATEC.Roadsoft.PavementMark.OM.Annotations
{
    /// <summary>
    /// Marks the method that raises PropertyChanged, for code analysis; it changes nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a parameter or method whose value is a path to a file, for code analysis.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
    public class PathReferenceAttribute : Attribute
    {
    }
}
