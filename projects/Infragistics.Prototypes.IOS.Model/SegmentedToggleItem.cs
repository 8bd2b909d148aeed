using System.CodeDom.Compiler;
using System.Windows.Media.Effects;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.IOS.Model
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SegmentedToggleItem : ButtonBarItem
    {
        #region Static

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        public static readonly DataProperty IconProperty;

        static SegmentedToggleItem()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model", "SegmentedToggleItem",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(SegmentedToggleItem), typeof(ButtonBarItem), null, (DataType t) => new SegmentedToggleItem(), LoadTypeMembers, null);

            IconProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Icon", typeof(Infragistics.Prototypes.Model.Views.Controls.Icon), null, Infragistics.Models.Data.DataPropertyFlags.None);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            Infragistics.Prototypes.Model.Design.DesignMetadata metadata1 = new Infragistics.Prototypes.Model.Design.DesignMetadata();
            metadata1.DisplayInToolbox = false;
            metadata1.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
            metadata1.IsMovable = false;
            metadata1.IsSelectable = false;
            metadata1.IsCollapsable = false;
            metadata1.TextProperty = ButtonBarItem.TextProperty;
            metadata1.IsSubSelectable = true;
            metadata1.CanDropInAnotherParentInElementsAndLayers = false;

            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata1);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(IconProperty, 1);

            Infragistics.Prototypes.Model.Design.DesignMetadata metadata2 = new Infragistics.Prototypes.Model.Design.DesignMetadata();
            metadata2.InVisualTree = false;

            Infragistics.Models.Data.DataObjectImpl.AddMetadata(IconProperty, metadata2);
        }

        #endregion Static
        #region Constructors
        public SegmentedToggleItem()
        {
            
        }
        #endregion //Constructors

        #region Methods

        #region Static

        #endregion Static

        #region LoadTypeMembers
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;

            collection.Add(IconProperty);
        }
        #endregion LoadTypeMembers

		#region Public
            #region GetDataType
            /// <summary>
            /// Gets the <see cref="DataType"/> of the current object.
            /// </summary>
            /// <returns>The <see cref="DataType"/> of the current object.</returns>
            public override Infragistics.Models.Data.DataType GetDataType()
            {
                return DataTypeInstance;
            }
            #endregion //GetDataType

            #region WriteValues
            protected override void WriteValues(IDataPropertyWriter writer)
            {
                writer.WriteDataObject(IconProperty, _icon);
    
                base.WriteValues(writer);
            }
            #endregion //WriteValues

            #region GetValue
            protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
            {
                switch (prop.Name.Length)
                {
				    case 4: //Icon
                    
                        if (prop == IconProperty)
                        {
                            return this.Icon;
                        }
                        break;
                }
                return base.GetValue(prop, createDefaultInstance);
            }
            #endregion //GetValue

            #region SetValue
            protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
            {
                switch (prop.Name.Length)
                {
				    case 4: //Icon
                    
                        if (prop == IconProperty)
                        {
                            this.Icon = (Infragistics.Prototypes.Model.Views.Controls.Icon)value;
                            return;
                        }
                        break;
                }
                base.SetValue(prop, value);
            }
            #endregion //SetValue
        #endregion Public

        #region Internal

        #endregion Internal

        #region Protected
            #region PropertyGetters
            #endregion PropertyGetters
        #endregion Protected

        #region Private
        #endregion Private

        #endregion Methods

        #region Properties
            #region Icon
            private Infragistics.Prototypes.Model.Views.Controls.Icon _icon;
            public Infragistics.Prototypes.Model.Views.Controls.Icon Icon
            {
                get
                {
                    return _icon;
                }
                set
                {
                    if (_icon != value)
                    {
                        Infragistics.Models.Data.DataObjectImpl.SetDataObjectValue<Infragistics.Prototypes.Model.Views.Controls.Icon>(this, IconProperty, value, null, ref _icon);
                        
                    }
                }
            }
            #endregion Icon

            #region SegmentedToggle
            public SegmentedToggle SegmentedToggle
            {
                get
                {
                    return this.ParentControl as SegmentedToggle;
                }
            }
            #endregion // SegmentedToggle
        #endregion //Properties
    }
}
