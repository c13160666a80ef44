using System;


namespace VELVATEC.Roadsoft.PavementMark.OM.Annotations
{
    /// <summary>
    /// These are bit flags combined with OR. WithMembers equals Itself | Members.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default refers to Itself, declared below. Enum members may use later members, so Default
        /// equals 1.
        /// </summary>
        Default = Itself,
        Itself = 1,
        // Members of entity marked with attribute are considered used
        Members = 2,
        // Entity marked with attribute and all its members considered used
        WithMembers = 3,
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is 1 | 2 | 4 = 7. InstantiatedNoFixedConstructorSignature (8) is not part of it.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        // Field, property, event is treated as used by implicit assignment
        Assign = 2,
        // Member is known to be used by runtime with fixed constructor signature about runtime and member kind 
        // (members should be private and should have attributes on them; 
        // otherwise it will be reported by compiler as unused members)
        InstantiatedWithFixedConstructorSignature = 4,
        // Types, to which this atributed is applied, is known to be used by runtime (no made assumption about constructor signature)
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
