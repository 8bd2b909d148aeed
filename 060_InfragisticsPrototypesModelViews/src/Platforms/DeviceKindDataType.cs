/*
 * Builds the data-model metadata for the DeviceKind enumeration once, on first use of the class.
 * The metadata holds the enumeration's namespace and name, its CLR type, a default of Desktop and
 * the list of named values. The static constructor fills Instance from DataTypeInstance, so the
 * metadata is complete before any caller can read it.
 */
namespace Infragistics.Prototypes.Model.Views.Platforms
{
    /// <summary>
    /// Provides access to type information for the <see cref="Infragistics.Prototypes.Model.Views.Platforms.DeviceKind" /> enumeration.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class DeviceKindDataType
    {
        #region Fields 

        /// <summary>
        /// Gets metadata about the <see cref="Infragistics.Prototypes.Model.Views.Platforms.DeviceKind" /> enumeration. 
        /// \</summary>
        public static readonly global::Infragistics.Models.Data.DataEnumType Instance;
        #endregion // Fields

        #region Constructor

        static DeviceKindDataType()
        {
            Instance = DataTypeInstance();
        }
        #endregion // Constructor 

        #region Methods

        private static global::Infragistics.Models.Data.DataEnumType DataTypeInstance()
        {
            global::Infragistics.Models.Data.DataEnumType dataType  = new global::Infragistics.Models.Data.DataEnumType("Infragistics.Prototypes.Model.Views.Platforms", "DeviceKind", typeof(global::Infragistics.Prototypes.Model.Views.Platforms.DeviceKind), new  global::System.Func<global::Infragistics.Models.Data.DataType, object>((t) => (object)global::Infragistics.Prototypes.Model.Views.Platforms.DeviceKind.Desktop), false);
            // Capacity matches the three entries added below. Each name is paired with its numeric
            // value (Desktop 0, Tablet 1, Phone 2), and these pairs must stay in step with the
            // DeviceKind enum.
            dataType.Values.Capacity = 3;
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Desktop", 0));
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Tablet", 1));
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Phone", 2));
            return dataType;
        }
        #endregion // Methods
    }
}
