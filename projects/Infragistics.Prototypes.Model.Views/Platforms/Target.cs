using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;


namespace Infragistics.Prototypes.Model.Views.Platforms {
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Target : DataObject {

        #region DataType

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Platforms",
            "Target",
            DataTypeKind.Class,
			typeof(Target),
			typeof(DataObject),
			null,
			t => new Target(),
			LoadTypeMembers,
			null);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
			collection.Capacity = 2;
			collection.Add(KindProperty);
			collection.Add(InputsProperty);
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }

        #endregion

        #region Properties

        public static readonly DataProperty KindProperty = DataProperty.Create(
            DataTypeInstance,
            "Kind",
            TargetKindDataType.Instance,
			default(TargetKind),
            DataPropertyFlags.None);
			
        private TargetKind _kind;
		
        public static readonly DataProperty InputsProperty = DataProperty.Create(
            DataTypeInstance,
            "Inputs",
            typeof(DataCollection<InputKind>),
            null,
            DataPropertyFlags.None);
			
		private DataCollection<InputKind> _inputs;

        #endregion

        #region Public Members

        protected override void WriteValues(IDataPropertyWriter writer) {
			writer.WriteEnum(KindProperty, _kind, TargetKindDataType.Instance.Flags);
			writer.WriteCollection(InputsProperty, _inputs);
            base.WriteValues(writer);
		}

        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            switch (prop.Name.Length) {
                case 4:
                    if (prop == KindProperty) return Kind;
                    break;
                case 6:
                    if (prop == InputsProperty) return Inputs;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value) {
            switch (prop.Name.Length) {
                case 4:
                    if (prop == KindProperty) { Kind = (TargetKind)value; return; }
                    break;
                case 6:
                    if (prop == InputsProperty) { DataObjectImpl.ThrowCannotSetCollectionProperty("Inputs"); }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion

        public TargetKind Kind {
            get { return _kind; }
            set {
                if(_kind == value) return;
DataObjectImpl.SetValue(this, KindProperty, value, null, ref _kind);
            }
        }
        public DataCollection<InputKind> Inputs {
            get {
                if(_inputs == null) {
                    _inputs = new DataCollection<InputKind>(this, InputsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, InputsProperty, _inputs);
                }
                return _inputs;
            }
        }
    }
}
