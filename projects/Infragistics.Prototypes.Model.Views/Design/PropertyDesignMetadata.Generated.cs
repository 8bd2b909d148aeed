using System.CodeDom.Compiler;
using System; 
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
	/// <summary>
	/// Provides metadata for a property.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class PropertyDesignMetadata : DataObject
	{
	    
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyDesignMetadata"/> class.
		/// </summary>
        public PropertyDesignMetadata()
		{
			OnInitialized();
		}

		#endregion // Constructor
	
		#region Public Instance Methods

		/// <summary>
		/// Gets or sets a value that is the literal string value used when building a description for a designer.
        /// </summary>
		public string Description
		{
			get;
            set;
		}

		/// <summary>
		/// Gets or sets a bool value that indicate whether the timeline should show only description for this property.
        /// </summary>
		public bool ShowOnlyDescriptionInTimeline
		{
			get;
            set;
		}

		/// <summary>
		/// Gets or sets a bool value that indicate whether the timeline show change property operation.
        /// </summary>
		public bool SetOperationDisplaysInTimeline
		{
			get;
            set;
		}

		/// <summary>
		/// Gets or sets a value that indicates whether duration dialog can be shown for animation.
        /// </summary>
		public bool CanDefineAnimationDuration
		{
			get;
            set;
		}

		/// <summary>
		/// Gets or sets a function that receives a property and a value and return a string that describe the value on the property.
        ///
		/// <para>Should return <b>null</b> (or a string of zero-length) to have a use the default description.</para>
        /// </summary>
		public Func<DataProperty, Object, String> SetDescription
		{
			get;
            set;
		}

		/// <summary>
		/// Gets the specialized string format used by designers when describing a value set on a property.
		/// </summary>
		/// <param name="property">The data property in question.</param>
		/// <param name="value">The value to be set on the property.</param>
		/// <returns>A string that represents the description to use or <b>null</b> (or a string of zero-length) if the default description should be used.</returns>
		public static string GetSetDescription(DataProperty property, object value)
		{
			PropertyDesignMetadata propertyDesignMetadata = property.GetMetadata<PropertyDesignMetadata>();

			if (propertyDesignMetadata != null && propertyDesignMetadata.SetDescription != null)
			    return propertyDesignMetadata.SetDescription(property, value);

			return null;
		}
  
		/// <summary>
		/// Resolves the property description by looking (in this order) in metadata, the resource file and finally on the property name itself.
		/// </summary>
		/// <param name="property">The property to get the description for. Cannot be <b>null</b>.</param>
		/// <returns>The description for the property; never <b>null</b>.</returns>
		public static string GetPropertyDescription(DataProperty property)
		{
			PropertyDesignMetadata propertyDesignMetadata = property.GetMetadata<PropertyDesignMetadata>();

			if (propertyDesignMetadata != null && !string.IsNullOrEmpty(propertyDesignMetadata.Description))
				return propertyDesignMetadata.Description;

			var temp = SR.ResourceManager.GetString(property.OwnerDataType.Name + '_' + property.Name);
			if (!string.IsNullOrEmpty(temp))
				return temp;

			temp = SR.ResourceManager.GetString(property.Name);
			if (!string.IsNullOrEmpty(temp))
				return temp;

			return property.Name;
		}

		/// <summary>
		/// Gets a value indicating whether the timeline should show only description for the property.
		/// </summary>
		/// <param name="property">Reference to the property data.</param>
		/// <returns>True if timeline should only show description for the property.</returns>
		public static bool ShouldShowOnlyDescriptionInTimeline(DataProperty property)
		{
			PropertyDesignMetadata propertyDesignMetadata = property.GetMetadata<PropertyDesignMetadata>();

			if (propertyDesignMetadata != null)
			{
				return propertyDesignMetadata.ShowOnlyDescriptionInTimeline;
			}

			return false;
		}

		/// <summary>
		/// Gets the metadata about this object's type
		/// </summary>
		/// <returns>Type metadata</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#endregion // Public Instance Methods
        
        #region Overrides

		#endregion // Overrides

		#region Member Variables

		private static readonly DataType _dataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Design",
			"PropertyDesignMetadata",
			DataTypeKind.CompositeType,
			typeof(PropertyDesignMetadata),
			typeof(DataObject),
			null,
			t => new PropertyDesignMetadata(),
            null,
			null);
        
        #endregion // Member Variables

		#region Public Members

		/// <summary>
		/// Gets a statically cached instance of the metadata about this type.
		/// </summary>
		public static readonly DataType DataTypeInstance = _dataTypeInstance;
	    
		#endregion // Public Members

		#region Private Members

        private void OnInitialized()
        {
            SetOperationDisplaysInTimeline = true;
            CanDefineAnimationDuration = true;
        }

        #endregion // Private Members        		
	}
}
