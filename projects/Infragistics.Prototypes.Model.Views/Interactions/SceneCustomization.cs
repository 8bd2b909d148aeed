#region Namespaces

using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

#endregion

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SceneCustomization : DataObject
    {
        #region Data model

    	#region SceneCustomization

        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Interactions", "SceneCustomization", DataTypeKind.CompositeType, typeof(global::Infragistics.Prototypes.Model.Views.Interactions.SceneCustomization), typeof(DataObject), null, t => new SceneCustomization(), (t, c) => LoadTypeMembers(t, c), null);

        #endregion // SceneCustomization

        // Data Members

        // ParentControl
        public static readonly DataProperty ParentControlProperty = DataProperty.Create(DataTypeInstance, "ParentControl", typeof(global::Infragistics.Prototypes.Model.Views.SharedControl), null, DataPropertyFlags.ReadOnly | DataPropertyFlags.Parent | DataPropertyFlags.None);

        // Customizes
        public static readonly DataProperty CustomizesProperty = DataProperty.Create(DataTypeInstance, "Customizes", typeof(string), string.Empty, DataPropertyFlags.None);

        // Operations
        public static readonly DataProperty OperationsProperty = DataProperty.Create(DataTypeInstance, "Operations", typeof(DataCollection<global::Infragistics.Prototypes.Model.Views.Operations.Operation>), null, DataPropertyFlags.None);

        static SceneCustomization()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var contentMetadata = new Infragistics.Models.Data.Serialization.SerializationMetadata();
            contentMetadata.Content = OperationsProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, contentMetadata);
        }

        public SceneCustomization()
        {
            Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(ParentControlProperty);
            collection.Add(CustomizesProperty);
            collection.Add(OperationsProperty);

        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // ParentControl
            writer.WriteDataObject(ParentControlProperty, this._parentControl);

            // Customizes
            writer.WriteString(CustomizesProperty, this._customizes);

            // Operations
			writer.WriteCollection(OperationsProperty, this._operations);

            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
			switch (prop.Name.Length)
			{
				case 10:
					if ((object)prop == (object)CustomizesProperty)  // Customizes
						return (object)this.Customizes;
					if ((object)prop == (object)OperationsProperty)  // Operations
						return this.Operations;
					break;
				case 13:
					if ((object)prop == (object)ParentControlProperty)  // ParentControl
						return (object) this.ParentControl;
					break;
			}

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
			switch (prop.Name.Length)
			{
				case 10:
					if ((object)prop == (object)CustomizesProperty)  // Customizes
					{
						this.Customizes = (string)value;
						return;
					}
					if ((object)prop == (object)OperationsProperty)  // Operations
						DataObjectImpl.ThrowCannotSetCollectionProperty("Operations");
					break;
				case 13:
					if ((object)prop == (object)ParentControlProperty)  // ParentControl
						DataObjectImpl.ThrowCannotSetParentProperty("ParentControl");
					break;
			}

            base.SetValue(prop, value);
        }

        protected override void SetParent(DataObject parent, DataProperty property)
        {
            var newParent = parent as SharedControl;
            if (newParent != null)
            {
                if (this._parentControl == null)
                {
                    var oldParent = this._parentControl;
                    if ((object)oldParent != (object)newParent)
                    {
                        DataObjectImpl.SetValue(this, ParentControlProperty, newParent, null, ref this._parentControl);
                    }
                }
                else DataObjectImpl.ThrowObjectAlreadyHasAParent("ParentControl");
            }

            base.SetParent(parent, property);
        }

        protected override void UnsetParent(DataObject parent)
        {
            if ((object)parent == (object)this._parentControl)
            {
                var oldParent = this._parentControl;
                if ((object)oldParent != null)
                    DataObjectImpl.SetValue(this, ParentControlProperty, null, null, ref this._parentControl);
            }

            base.UnsetParent(parent);
        }



        #endregion // Data model

        #region Constructor

        private void Initialize()
        {
        	this.Customizes = string.Empty;

		}

        #endregion // Constructor

        #region Data Members

        #region Parent Property

        private SharedControl _parentControl;

        public SharedControl ParentControl
        {
            get { return this._parentControl; }
        }

        #endregion // Parent Property

        #region Customizes Property

        private string _customizes;

        public string Customizes
        {
            get { return this._customizes; }
            set
            {
                var accepted = this._customizes;
                if (accepted != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Customizes");

                    DataObjectImpl.SetValue(this, CustomizesProperty, value, null, ref this._customizes);
                        
                }
            }
        }

        #endregion // Customizes Property

        #region Operations Property

        private DataCollection<global::Infragistics.Prototypes.Model.Views.Operations.Operation> _operations;

        public DataCollection<global::Infragistics.Prototypes.Model.Views.Operations.Operation> Operations
        {
            get
            {
                if (this._operations == null)
                {
                    this._operations = new DataCollection<global::Infragistics.Prototypes.Model.Views.Operations.Operation>(this, OperationsProperty);
					DataObjectImpl.NotifyCollectionCreated(this, OperationsProperty, this._operations);
        
                }
                return this._operations;
            }
        }

        #endregion // Operations Property


        #endregion // Data Members
    }
}
