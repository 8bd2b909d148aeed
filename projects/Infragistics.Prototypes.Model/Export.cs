namespace Infragistics.Prototypes.Model {
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Export : DataObject {
        
        private String _id;
        
        private DataCollection<String> _screenpartCategories;

        /// <summary>
        /// Initializes a new instance of the <see cref="Export"/> class.
        /// </summary>
        public Export() {
            this.Initialize();
        }
        
        public static Export GetInfo(DataObject obj) {
            return ((Export)(InfoExtensionProperty.GetValue(obj)));
        }
        
        public static void SetInfo(DataObject obj, Export value) {
            InfoExtensionProperty.SetValue(obj, value);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            collection.Capacity = 3;
            collection.Add(IdProperty);
            collection.Add(ScreenpartCategoriesProperty);
            collection.Add(InfoExtensionProperty);
        }
        
        /// <summary>
        /// Gets the type of this <see cref="DataObject"/>.
        /// </summary>
        /// <returns>the type of this <see cref="DataObject"/></returns>
        public override DataType GetDataType() {
            return DataTypeInstance;
        }
        
        /// <summary>
        /// Writes property values during a serialization operation.
        /// </summary>
        /// <param name="writer"><see cref="IDataPropertyWriter"/> into which the values should be written.</param>
        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteString(IdProperty, this._id);
            writer.WriteCollection(ScreenpartCategoriesProperty, this.ScreenpartCategories);
            base.WriteValues(writer);
        }
        
        // Gets a property value.
        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            switch (prop.Name.Length) {
                case 2:
                    if((prop == IdProperty)) {
                        return this.Id;
                    }
                    break;
                case 20:
                    if((prop == ScreenpartCategoriesProperty)) {
                        return this.ScreenpartCategories;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        // Sets a property value.
        protected override void SetValue(DataProperty prop, object value) {
            switch (prop.Name.Length) {
                case 2:
                    if((prop == IdProperty)) {
                        this.Id = ((String)(value));
                        return;
                    }
                    break;
                case 20:
                    if((prop == ScreenpartCategoriesProperty)) {
                        Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("ScreenpartCategories");
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        
        private void Initialize() {
            this.Id = String.Empty;
        }
        
        public String Id {
            get {
                return this._id;
            }
            set {
                // Equality Test
                if((this._id != value)) {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, "Id");
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, IdProperty, value, ((Action<String, String>)(null)), ref this._id);
                }
            }
        }
        
        /// <summary>
        /// Returns the items in a collection.
        /// </summary>
        public DataCollection<String> ScreenpartCategories {
            get {
                // Create
                if((this._screenpartCategories == null)) {
                    this._screenpartCategories = new DataCollection<String>(this, ScreenpartCategoriesProperty);
                }
                return this._screenpartCategories;
            }
        }
        
        // All members in the same order they are declared in the data type as source code
        
        /// <summary>
        /// Identifies the <see cref="DataType"/> of this <see cref="Export"/>.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model", "Export", DataTypeKind.Object, typeof(Export), typeof(DataObject), null, new Func<DataType, object>(t => new Export()), LoadTypeMembers, null);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="Id"/> property.
        /// </summary>
        public static readonly DataProperty IdProperty = DataProperty.Create(DataTypeInstance, "Id", typeof(String), String.Empty, DataPropertyFlags.None);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="ScreenpartCategories"/> property.
        /// </summary>
        public static readonly DataProperty ScreenpartCategoriesProperty = DataProperty.Create(DataTypeInstance, "ScreenpartCategories", typeof(DataCollection<String>), null, DataPropertyFlags.None);
        
        /// <summary>
        /// Identifies a <see cref="DataProperty"/> for the <see cref="GetInfo"/> and <see cref="SetInfo"/> methods.
        /// </summary>
        public static readonly DataProperty InfoExtensionProperty = DataProperty.Create(DataTypeInstance, "Info", typeof(Export), null, DataPropertyFlags.Extension);
    }
}
