using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]

    public abstract class ItemBase : Control, IItem
    {
 #region Public Static Fields

        public  static readonly DataType DataTypeInstance = new DataType(
                /* nameSpace */                 "Infragistics.Prototypes.Model.Views.Controls",
                /* name */                      "ItemBase",
                /* kind */                      DataTypeKind.Class,
                /* type */                      typeof(ItemBase),
                /* baseType */                  typeof(Control),
                /* implements */                null,
                /* instanceCreator */           DataObjectImpl.ThrowCreateInstanceNotSupported,
                /* typeMemberLoader */          LoadTypeMembers,
                /* serializer */                null);
        

        public  static readonly DataProperty IsSelectedProperty = DataProperty.Create(DataTypeInstance, "IsSelected", typeof(bool), 
                                                                                    /* defaultValue */       (bool)(false),
                                                                                    /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
                                    
        

#endregion //Public Static Fields

#region Private Fields
        private bool _isSelected;

#endregion //Private Fields

        Control IItem.Control
        {
            get { return this; }
        }

        IContainer IItem.ParentContainer
        {
            get { return ParentContainer; }
        }
        Control IItem.UnwrapChild()
        {
            return UnwrapChild();
        }
        protected virtual Control UnwrapChild()
        {
            return null;
        }
        #region Private Methods

        private void OnInitialized()
        {
            PropertyChanged += ItemBasePropertyChanged;
        }

        private void ItemBasePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property != IsSelectedProperty &&
                e.Property != ViewElement.ParentElementProperty)
            {
                return;
            }

            var parentItemsControl = ParentContainer as IItemsControl;
            if (parentItemsControl == null)
            {
                return;
            }

            parentItemsControl.UpdateDependenciesForSelected();
        }
        #endregion //Private Methods



#region Static Initializer

        static ItemBase()
        {
            DataObjectImpl.SetMetadataCapacity(IsSelectedProperty, 1);
            var metadata3 = new PropertyDesignMetadata { Description = global::Infragistics.Prototypes.Model.Views.SR.SelectionChanged,
                    ShowOnlyDescriptionInTimeline= true	};

            DataObjectImpl.AddMetadata(IsSelectedProperty, metadata3);
            
            
        }

#endregion //Static Initializer

#region Instance Constructor
        public ItemBase()
        {
            OnInitialized();
        }
#endregion //Instance Constructor

#region Data Type Implementation

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(IsSelectedProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
#endregion //Data Type Implementation

#region IDataObject Implementation

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteBool(IsSelectedProperty , _isSelected);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == IsSelectedProperty) { return this.IsSelected; }
                    break;

            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == IsSelectedProperty) { this.IsSelected = ((bool )(value)); return; }
                    break;


            }

            base.SetValue(prop, value);
        }
#endregion //IDataObject Implementation

#region Properties

        /// <summary>
        /// Gets/sets the IsSelected
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    DataObjectImpl.SetValue(this, IsSelectedProperty, value, null, ref _isSelected);
                }
            }
        }
 #endregion //Properties
    }
}
