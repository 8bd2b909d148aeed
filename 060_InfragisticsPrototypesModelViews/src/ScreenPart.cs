using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Interactions;
using System;
using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Model.Views {
    /// <summary>
    /// Represents a screen part, which is a <see cref="View"/> that serves as a reuseable element in the application.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ScreenPart : View, ITemplate 
    {
        public static readonly DataType DataTypeInstance;

        static ScreenPart() {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "ScreenPart", DataTypeKind.Class,
                typeof(ScreenPart), typeof(View), (Type[])null, t => new ScreenPart(),
                (Action<DataType, DataCollection<DataMember>>)null, (DataSerializer)null);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new RootModelMetadata() { Version = "2" });
        }

        #region ITemplate

        ViewElement ITemplate.Control { get { return this; } }

        ViewElement ITemplate.Content { get { return Content; } }

        string ITemplate.DefaultScene { get { return DefaultScene.Id; } }
        #endregion

        protected override IBindScope CreateBindScope() {
            return new ViewBindScope(this);
        }

        protected override DocumentType GetDocumentType() {
            return DocumentType.BuiltInScreen;
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }
    }
}
