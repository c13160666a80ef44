using System;

namespace VELVATEC.Roadsoft.Shared.Annotations
{
    /// <summary>
    /// Specify the details of implicitly used symbols with ImplicitUseAttribute.
    /// Templates should be edited to reflect changes.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// The default value.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>
        /// Indicates something which is accessed.
        /// </summary>
        Access = 1,
        /// <summary>
        /// Indicates entity to which a value is assigned.
        /// </summary>
        Assign = 2,
        /// <summary>
        /// Indicates a type which is instantiated.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        /// Indicates a type which is instantiated.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }
}
