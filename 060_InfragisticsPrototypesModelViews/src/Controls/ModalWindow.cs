namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Path;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.FSM;
    using Infragistics.Prototypes.Model.Views.Input;
    using Infragistics.Prototypes.Model.Views.Interaction;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Resources;
    using Infragistics.Systems.Data;
    using Infragistics.Types.Collections;


    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ModalWindow : Control
    {
        #region Events

        #endregion

        #region Fields

        private Color _color;

        #endregion

        #region Initialization

		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Controls",
			"ModalWindow",
			DataTypeKind.Object,
			typeof(ModalWindow),
			typeof(Infragistics.Prototypes.Model.Views.Control),
			null,
			(t) => new ModalWindow(),
			LoadTypeMembers,
			null);

        public static readonly DataProperty ColorProperty = DataProperty.Create(
            DataTypeInstance, "Color",
            Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
            System.Windows.Media.Colors.White,
            DataPropertyFlags.None);

		static ModalWindow()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			Infragistics.Prototypes.Model.Design.DesignMetadata metadata0 = new Infragistics.Prototypes.Model.Design.DesignMetadata();
            metadata0.Width = 100D;
            metadata0.Height = 100D;
            metadata0.ControlName = "Modal Window";
            var metadata0SearchTerms = metadata0.SearchTerms;
            metadata0SearchTerms.Capacity = 3;
            metadata0SearchTerms.Add("Modal Screen");
            metadata0SearchTerms.Add("Lightbox");
            metadata0SearchTerms.Add("Modal Dialog");
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata0);
		}

        public ModalWindow()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ColorProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ColorProperty, _color);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch(prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty)
                        return this.Color;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch(prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty)
                    {
                        this.Color = (Color)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Color = System.Windows.Media.Colors.White;
        }

        #endregion

        #region Properties

        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    DataObjectImpl.SetValue(this, ColorProperty, value, ref _color);
                }
            }
        }

        #endregion
    }
}
