using System;

namespace Infragistics.UX.Logging
{
    /// <summary>
    /// Says how a member used implicitly, such as by reflection, is counted as used.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and fixed-signature instantiation, value 0x7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Only entity marked with attribute considered used
        /// </summary>
        Access = 0x1,

        /// <summary>
        /// Indicates implicit assignment to a member
        /// </summary>
        Assign = 0x2,

        InstantiatedWithFixedConstructorSignature = 0x4,

        InstantiatedNoFixedConstructorSignature = 0x8,
    }

    /// <summary>
    /// Says whether the implicit-use mark covers the entity, its members or both.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        /// <summary>
        /// WithMembers below is Itself plus Members, value 0x3.
        /// </summary>
        Itself = 0x1,

        /// <summary>
        /// Members of entity marked with attribute are considered used
        /// </summary>
        Members = 0x2,

        /// <summary>
        /// Entity marked with attribute and all its members considered used
        /// </summary>
        WithMembers = Itself | Members
    }
}
