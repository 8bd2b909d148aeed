using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    #region Class Box
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Box : Control
    {
        #region Constructors
        public Box()
        {
    
        }
        #endregion //Constructors
        
        #region Class
        [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
        public static readonly DataType DataTypeInstance = 
            new DataType("Infragistics.Prototypes.Model.Views.Controls", // nameSpace
                         "Box", // name
                         DataTypeKind.Instance, // kind
                         typeof(Box), // clrType
                         typeof(Control), // baseType
                         null, // implementedTypes
                         (t) => new Box(), // createInstance
                         null); // loadMembers
        #endregion //Class
        
        #region Overrides
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion // Overrides
  
  
    }
    #endregion //Class Box
}
#pragma warning restore 162, 219
