using System;
using Infragistics.Models.Data;
using System.ComponentModel;
using Infragistics.Models.Data.Serialization;
using System.Windows.Media;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    /// <summary> 
    /// Represents a Toolbar control for the iOS platform
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Toolbar : Infragistics.Prototypes.IOS.Model.Toolbar
    {
        public static readonly DataType DataTypeInstance;

        protected override System.Windows.Media.Color GetDefaultBackground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)246, (byte)246, (byte)247);
        }

        static Toolbar()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.IOS.Model.IOS7",
                "Toolbar",
                DataTypeKind.CompositeType,
                typeof(Toolbar),
                typeof(Infragistics.Prototypes.IOS.Model.Toolbar),
                null,
                t => new Toolbar(),
                null, null);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var toolbarTypeMetadata = new Infragistics.Prototypes.Model.Views.Design.ThemedControlDesignMetadata()
            {
                Height = (double)(45.0),
                MinHeight = (int)(20),
                Width = (double)(320.0),
                Index = (int)(2),
                Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common,
                SearchTerms = 
                {
                    "Section",
                    "Toolbar",
                    "Footer",
                },
                ControlName = SR.Toolbar,
                ImageResource = "IOS7ToolbarImage",
            };
            DataObjectImpl.AddMetadata(DataTypeInstance, toolbarTypeMetadata);
        }

        public Toolbar()
            : base()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
