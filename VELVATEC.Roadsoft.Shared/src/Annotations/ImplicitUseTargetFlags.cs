using System;

namespace VELVATEC.Roadsoft.Shared.Annotations
{
    /// <summary>
    /// Roadsoft specific annotation used to identify implicit uses
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default value (Itself).
        /// </summary>
        Default = Itself,

        /// <summary>
        /// Annotation itself is used.
        /// </summary>
        Itself = 1,
        /// <summary>
        /// Members marked with this attribute are used.
        /// </summary>
        Members = 2,
        
        /// <summary>
        /// Annotation itself and anything inside it is used.
        /// </summary>
        WithMembers = Itself | Members
    }
}
