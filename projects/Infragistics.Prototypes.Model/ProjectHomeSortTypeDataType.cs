namespace Infragistics.Prototypes.Model
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    
    /// <summary>
    /// An enum describing how to sort the list of projects in ProjectHome.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class ProjectHomeSortTypeDataType
    {
        /// <summary>
        /// Represents the <see cref="DataType"/> instance for <see cref="ProjectHomeSortType"/>.
        /// </summary>
        /// <remarks>
        /// This is a static property for <see cref="DataEnumType"/> types that is used throughout
        /// the type system as a representation of this type ('MetaDataType').
        /// </remarks>
        public static readonly DataEnumType Instance;

        static ProjectHomeSortTypeDataType()
        {
            // create the instance
    		Instance = new DataEnumType("Infragistics.Prototypes.Model", "ProjectHomeSortType", typeof(ProjectHomeSortType), t => ProjectHomeSortType.RecentlyChanged, false);
            Instance.Values.Capacity = 2;
            Instance.Values.Add(new DataEnumValue("RecentlyChanged", 0));
            Instance.Values.Add(new DataEnumValue("Name", 1));
        }
    }
    
}
