using System;
using System.CodeDom.Compiler;

using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Represents a control that hosts content. The container input mode on this control implies new views added into this 
    /// container should be sized to fill the container.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Box : Control
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Box", DataTypeKind.Object, typeof(Box), typeof(Control), null, t => new Box(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
