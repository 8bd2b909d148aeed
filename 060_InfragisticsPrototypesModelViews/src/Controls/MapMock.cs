namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Design;
    
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class MapMock: MockBase
    {
        #region Type Definition
        
        #region DataTypeInstance
        /// <summary>
        /// Represents the contract implementation for the attribute
        /// </summary>
        /// <remarks>
        /// Used for registering metadata for properties and methods, commands.
        /// </remarks>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls", 
            @"MapMock",
            DataTypeKind.Object,
            typeof(MapMock), 
            typeof(MockBase), 
            null, 
            t => new MapMock(), 
            LoadTypeMembers);
        #endregion DataTypeInstance

        #region PROPERTIES
        /// <summary>
        /// Property descriptor
        /// </summary>
        public static readonly DataProperty EmbedCodeProperty = DataProperty.Create(
            DataTypeInstance,
            @"EmbedCode",
            typeof(string),
            string.Empty,
            DataPropertyFlags.None);
        #endregion PROPERTIES
        
        #region METADATA
        
        static MapMock()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata designMetadata = new ControlDesignMetadata();
            designMetadata.Width = 200.0;
            designMetadata.Height = 200.0;
            designMetadata.Index = 2;
            designMetadata.Category = ControlCategory.Mockups;
            DataCollection<string> searchTerms = designMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Image");
            searchTerms.Add("Map");
            searchTerms.Add("Chart");
            designMetadata.ControlName = "Map";
            designMetadata.ResizeDirection = ResizeDirections.All;
            designMetadata.ResizeKeepsProportions = false;
            designMetadata.HideEnableDisableAllIteractionsAction = true;
            designMetadata.SupportsResponsive = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);
        }
        
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(EmbedCodeProperty);
        }
        #endregion METADATA

        #endregion Type Definition
        
        #region Constructors
        
        public MapMock()
        {
            Initialize();
        }
        #endregion Constructors
        
        #region Public implementation
        
        /// <summary>
        /// Provides support for writing values when serializing through <see cref="Infragistics.Models.Data.Serialization.DataSerializer"/> infrastructure.
        /// </summary>
        /// <param name="writer">A writer to write the values to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(EmbedCodeProperty, _embedCode);
            base.WriteValues(writer);
        }
        
        #region DataObject Implementation
        
        /// <summary>
        /// Gets the type of the current data object.
        /// </summary>
        /// <returns>The type of the current data object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        
        #endregion DataObject Implementation
        #endregion Public implementation
        
        #region Generic implementation
        
        #region DataObject Implementation
        
        /// <summary>
        /// Gets a property value of the current member.
        /// </summary>
        /// <param name="prop">The property to get the value for.</param>
        /// <param name="createDefaultInstance">Indicates whether to create a default value using "Factory" method and to return it if the value was not set on the object.</param>
        /// <returns>The value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            int case_ = prop.Name.Length;
            if (case_ == 9) { // EmbedCode
                if (object.ReferenceEquals(prop, EmbedCodeProperty)) { 
                    return EmbedCode;
                }
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        /// <summary>
        /// Sets a property value of the current member.
        /// </summary>
        /// <param name="prop">The property to set the value for.</param>
        /// <param name="value">The value to be set for the property.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            int case_ = prop.Name.Length;
            if (case_ == 9) { // EmbedCode
                if (object.ReferenceEquals(prop, EmbedCodeProperty)) { 
                    EmbedCode = (string)value;
                    return;
                }
            }
            base.SetValue(prop, value);
        }
        #endregion DataObject Implementation
            
        #region Utility implementation
        
        /// <summary>
        /// Used by constructor to initialize state
        /// </summary>
        private void Initialize()
        {
            EmbedCode = string.Empty;
        }
        #endregion Utility implementation
        #endregion Generic implementation

        #region Property Support
        
        private string _embedCode;
        
        #region Public Properties
        
        public string EmbedCode { 
            get { return _embedCode; } 
            set {
                if (_embedCode != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "EmbedCode");
                    DataObjectImpl.SetValue(this, EmbedCodeProperty, value, null, ref _embedCode);
                }
            }
        }
        #endregion Public Properties
        #endregion Property Support
        #region Public members
        
        public static MockElementControlPickerDefinition[] ElementList
        {
            get {
                return new[] {
                    new MockElementControlPickerDefinition() {
                        Description = "Street Map", 
                        Name = "StreetMapMockControl"
                    }
                };
            }
        }
        #endregion Public members
        #region Override members
        
        public override MockElementControlPickerDefinition[] Definitions
        {
            get {
                return ElementList;
            }
        } // Definitions
        #endregion Override members
    } // Infragistics.Prototypes.Model.Views.Controls.MapMock
}
