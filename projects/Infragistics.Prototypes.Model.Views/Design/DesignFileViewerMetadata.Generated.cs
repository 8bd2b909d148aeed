using System.CodeDom.Compiler;
using System; 
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
	/// <summary>
	/// Provides design-time metadata for a file viewer.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class DesignFileViewerMetadata : DataObject
	{
	    
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DesignFileViewerMetadata"/> class.
		/// </summary>
        public DesignFileViewerMetadata()
		{
		}

		#endregion // Constructor
	
		#region Public Instance Methods

		/// <summary>
		/// Adds support for the ability for the DesignFileViewer to show a browse button.
        /// </summary>
		public bool SupportBrowseFile
		{
			get;
            set;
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
			"DesignFileViewerMetadata",
			DataTypeKind.CompositeType,
			typeof(DesignFileViewerMetadata),
			typeof(DataObject),
			null,
			t => new DesignFileViewerMetadata(),
            null,
			null);
        
        #endregion // Member Variables

		#region Public Members

		/// <summary>
		/// Gets a statically cached instance of the metadata about this type.
		/// </summary>
		public static readonly DataType DataTypeInstance = _dataTypeInstance;
	    
		#endregion // Public Members
	}
}
