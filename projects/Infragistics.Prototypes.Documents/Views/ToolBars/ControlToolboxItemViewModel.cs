namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	using Infragistics.Models.Data;
	using Prototypes.Model.Design;
	using Prototypes.Model.Views;
	using Prototypes.Model.Views.Design;

	/// <summary>
	/// View-model for a control toolbox item
	/// </summary>
	public class ControlToolboxItemViewModel : ToolboxItemViewModel
	{
		#region Constructor
		/// <summary>
		/// Initialize a new instance of the <see cref="ControlToolboxItemViewModel"/> class with the specified arguments.
		/// </summary>
		public ControlToolboxItemViewModel( DataType dataType )
			: this( dataType.GetMetadata<DesignMetadata>( true ), dataType )
		{
		}
		#endregion
		#region Constructor (Private)
		/// <summary>
		/// Metadata is read once and split across base arguments; width and height become the
		/// item's default drop size.
		/// </summary>
		private ControlToolboxItemViewModel( DesignMetadata designMetadata, DataType dataType )
			: base( new System.Windows.Size(designMetadata.Width, designMetadata.Height), designMetadata.ImageResource, designMetadata.ControlName, designMetadata.SearchTerms, dataType, designMetadata.InsertionTooltip )
		{
		}
		#endregion
		#region Methods
		#region CreateInstance
		/// <summary>
		/// Creates the default instance of the <see cref="ToolboxItemViewModel.DataType"/> to represent the toolbox item.
		/// </summary>
		public override Models.Data.DataObject CreateInstance()
		{
			// A new data object is created on every call, so each drag gets its own model.
			return (Models.Data.DataObject)this.DataType.CreateInstance();
		}
		#endregion
		#endregion
	}
}
