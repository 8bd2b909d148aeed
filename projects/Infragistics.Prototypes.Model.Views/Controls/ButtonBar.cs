using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]

    public class ButtonBar : TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>
    {
 #region Public Static Fields

        public  static readonly DataType DataTypeInstance = new DataType(
                /* nameSpace */                 "Infragistics.Prototypes.Model.Views.Controls",
                /* name */                      "ButtonBar",
                /* kind */                      DataTypeKind.Class,
                /* type */                      typeof(ButtonBar),
                /* baseType */                  typeof(TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>),
                /* implements */                null,
                /* instanceCreator */           t => new ButtonBar(),
                /* typeMemberLoader */          LoadTypeMembers,
                /* serializer */                null);
        

        public  static readonly DataProperty OrientationProperty = DataProperty.Create(DataTypeInstance, "Orientation", (DataType)(OrientationDataType.Instance), 
                                                                                    /* defaultValue */       (Orientation)(Orientation.Horizontal),
                                                                                    /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
                                    
        

#endregion //Public Static Fields

#region Private Fields
        private Orientation _orientation;

#endregion //Private Fields

#region Event Helper Methods
        protected override ButtonBarItemEventArgs CreateItemEventArgs(ButtonBarItem item)
        {
            return new ButtonBarItemEventArgs(item);
        }
#endregion //Event Helper Methods

#region Static Initializer

        private static void LoadDefault(DataObject obj)
        {
            ButtonBar itemsControl = (ButtonBar) (obj);
            itemsControl.Items.Add(new ButtonBarItem { Text= "Button1", IsSelected= true});
            itemsControl.Items.Add(new ButtonBarItem { Text= "Button2"});
            itemsControl.Items.Add(new ButtonBarItem { Text= "Button3"});
            
            
        }
        static ButtonBar()
        {
            DataObjectImpl.SetMetadataCapacity(OrientationProperty, 1);
            DataObjectImpl.AddMetadata(OrientationProperty, new PropertyDesignMetadata{
                          Description = global::Infragistics.Prototypes.Model.Views.SR.ButtonDirection,
				
            });
            
            
        }

#endregion //Static Initializer

#region Instance Constructor
        public ButtonBar()
        {
            Initialize();
        }
#endregion //Instance Constructor

#region Data Type Implementation

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(OrientationProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
#endregion //Data Type Implementation

#region IDataObject Implementation

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(OrientationProperty, _orientation);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 11:
                    if (prop == OrientationProperty) { return this.Orientation; }
                    break;

            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 11:
                    if (prop == OrientationProperty) { this.Orientation = ((Orientation)(value)); return; }
                    break;


            }

            base.SetValue(prop, value);
        }
#endregion //IDataObject Implementation

#region Private Methods
    private void Initialize()
    {
        this.Orientation = Orientation.Horizontal;
    }

#endregion //Private Methods

#region Properties

        /// <summary>
        /// Gets/sets the Orientation
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if (_orientation != value)
                {
                    DataObjectImpl.SetValue(this, OrientationProperty, value, null, ref _orientation);
                }
            }
        }
 #endregion //Properties
    }
}
