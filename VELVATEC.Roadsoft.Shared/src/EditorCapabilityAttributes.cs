/*
 * Declares four attributes for marking code elements. Two carry a value that is set once in the
 * constructor: a visibility flag and an Importable choice. The other two carry no data, so their
 * presence alone is the signal.
 */
using System;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Usable on any target, at most once per element, and not seen on subclasses because Inherited
    /// is false.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class ConditionalVisibilityAttribute : Attribute
    {
        // See the attribute guidelines at 
        //  http://go.microsoft.com/fwlink/?LinkId=85236
        readonly bool _ConditionalVisibility;

        // This is a positional argument
        public ConditionalVisibilityAttribute(bool conditionalVisibility)
        {
            _ConditionalVisibility = conditionalVisibility;
        }

        public bool ConditionalVisibility
        {
            get { return _ConditionalVisibility; }
        }
    }

    /// <summary>
    /// A data-free marker; code can only test whether an element carries it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class BasemapLayerAttribute : Attribute
    {
        public BasemapLayerAttribute()
        {
        }
    }

    /// <summary>
    /// Stores the Importable value passed in, which stays read-only afterward.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class ImportableLayerAttribute : Attribute
    {
        // See the attribute guidelines at 
        //  http://go.microsoft.com/fwlink/?LinkId=85236
        readonly Importable _ImportableType;

        // This is a positional argument
        public ImportableLayerAttribute(Importable imporatableType)
        {
            _ImportableType = imporatableType;
        }

        public Importable ImportableType
        {
            get { return _ImportableType; }
        }
    }

    /// <summary>
    /// Like BasemapLayerAttribute, a marker with no data, applied at most once and not inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
    public sealed class JurisdictionalAttribute : Attribute
    {
        public JurisdictionalAttribute()
        {
        }
    }
}
