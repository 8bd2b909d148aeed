/*
 * Builds the data-model metadata for the InputKind enumeration once, on first use of the class.
 * The metadata holds its namespace and name, its CLR type, a default of Any and the named values.
 * The static constructor fills Instance from DataTypeInstance, so the metadata is complete before
 * any caller reads it.
 */
namespace Infragistics.Prototypes.Model.Views.Platforms
{
    /// <summary>
    /// Provides access to type information for the <see cref="Infragistics.Prototypes.Model.Views.Platforms.InputKind" /> enumeration.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class InputKindDataType
    {
        #region Fields 

        /// <summary>
        /// Gets metadata about the <see cref="Infragistics.Prototypes.Model.Views.Platforms.InputKind" /> enumeration. 
        /// \</summary>
        public static readonly global::Infragistics.Models.Data.DataEnumType Instance;
        #endregion // Fields

        #region Constructor

        static InputKindDataType()
        {
            Instance = DataTypeInstance();
        }
        #endregion // Constructor 

        #region Methods

        private static global::Infragistics.Models.Data.DataEnumType DataTypeInstance()
        {
            global::Infragistics.Models.Data.DataEnumType dataType  = new global::Infragistics.Models.Data.DataEnumType("Infragistics.Prototypes.Model.Views.Platforms", "InputKind", typeof(global::Infragistics.Prototypes.Model.Views.Platforms.InputKind), new  global::System.Func<global::Infragistics.Models.Data.DataType, object>((t) => (object)global::Infragistics.Prototypes.Model.Views.Platforms.InputKind.Any), false);
            // Capacity matches the four entries added below. Each name is paired with its numeric
            // value (Any 0, Keyboard 1, Mouse 2, Touch 3), and these pairs must stay in step with
            // the InputKind enum.
            dataType.Values.Capacity = 4;
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Any", 0));
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Keyboard", 1));
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Mouse", 2));
            dataType.Values.Add(new global::Infragistics.Models.Data.DataEnumValue("Touch", 3));
            return dataType;
        }
        #endregion // Methods
    }
}
