namespace Infragistics.Prototypes.Model.Views.Platforms
{
    /// <summary>
    /// Provides access to type information for the <see cref="Infragistics.Prototypes.Model.Views.Platforms.TargetKind" /> enumeration.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class TargetKindDataType
    {
        #region Fields 

        /// <summary>
        /// Gets metadata about the <see cref="Infragistics.Prototypes.Model.Views.Platforms.TargetKind" /> enumeration. 
        /// \</summary>
        public static readonly global::Infragistics.Models.Data.DataEnumType Instance;
        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Runs once, on first use of the type, so Instance is built before any caller can read it.
        /// </summary>
        static TargetKindDataType()
        {
            Instance = DataTypeInstance();
        }
        #endregion // Constructor 

        #region Methods

        private static global::Infragistics.Models.Data.DataEnumType DataTypeInstance()
        {
            // Names and numbers must match the TargetKind members. The default value factory
            // yields TargetKind.Neutral, numbered 0.
            global::Infragistics.Models.Data.DataEnumType dataType  = new global::Infragistics.Models.Data.DataEnumType("Infragistics.Prototypes.Model.Views.Platforms", "TargetKind", typeof(global::Infragistics.Prototypes.Model.Views.Platforms.TargetKind), new  global::System.Func<global::Infragistics.Models.Data.DataType, object>((t) => (object)global::Infragistics.Prototypes.Model.Views.Platforms.TargetKind.Neutral), false);
            // Matches the three values added below, so the list never has to grow.
            dataType.Values.Capacity = 3;
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Neutral", 0));
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Web", 1));
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Mobile", 2));
            return dataType;
        }
        #endregion // Methods
    }
}
