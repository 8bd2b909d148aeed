using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]

    public class ButtonBarItem : ItemBase
    {
 #region Public Static Fields

        public  static readonly DataType DataTypeInstance = new DataType(
                /* nameSpace */                 "Infragistics.Prototypes.Model.Views.Controls",
                /* name */                      "ButtonBarItem",
                /* kind */                      DataTypeKind.Class,
                /* type */                      typeof(ButtonBarItem),
                /* baseType */                  typeof(ItemBase),
                /* implements */                null,
                /* instanceCreator */           t => new ButtonBarItem(),
                /* typeMemberLoader */          LoadTypeMembers,
                /* serializer */                null);
        

        public  static readonly DataProperty TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), 
                                                            /* defaultValue */       (string)(string.Empty),
                                                            /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
                                    
        

#endregion //Public Static Fields

#region Private Fields
        private string _text;

#endregion //Private Fields

#region Static Initializer

        static ButtonBarItem()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new DesignMetadata{ 
                DisplayInToolbox= false,
                ResizeDirection= global::Infragistics.Prototypes.Model.Design.ResizeDirections.None,
                IsMovable= false,
                IsSelectable= false,
                IsCollapsable= false,
                TextProperty= ButtonBarItem.TextProperty,
                IsSubSelectable= true,
            });
        }

#endregion //Static Initializer

#region Instance Constructor
        public ButtonBarItem()
        {
            Initialize();
        }
#endregion //Instance Constructor

#region Public Properties

        public ButtonBar ButtonBar { get { return this.ParentControl as ButtonBar; } }
#endregion //Public Properties
#region Data Type Implementation

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(TextProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
#endregion //Data Type Implementation

#region IDataObject Implementation

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty , _text);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TextProperty) { return this.Text; }
                    break;

            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TextProperty) { this.Text = ((string )(value)); return; }
                    break;


            }

            base.SetValue(prop, value);
        }
#endregion //IDataObject Implementation

#region Private Methods
    private void Initialize()
    {
        this.Text = String.Empty;
    }
#endregion //Private Methods

#region Properties

        /// <summary>
        /// Gets/sets the Text
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                    DataObjectImpl.SetValue(this, TextProperty, value, null, ref _text);
                }
            }
        }
 #endregion //Properties
    }
}
