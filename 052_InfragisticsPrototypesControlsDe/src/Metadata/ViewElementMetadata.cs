namespace Infragistics.Prototypes.Controls.Design.Metadata
{
	/// <summary>
	/// Generic specialzation for metadata for forms and limitation of the element type to ViewElement only
	/// </summary>
	/// <typeparam name="TElement">The type (Model.Views.ViewElement)
	/// </typeparam>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "[07/23/2012 AB] - Better name ")]
	public class ViewElementMetadata<TElement> : DesignMetadataBase<TElement> where TElement : Model.Views.ViewElement
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the ViewElementMetadata class.
		/// </summary>
		/// <param name="control">The related control</param>
		/// <param name="helper">The design helper</param>
		public ViewElementMetadata(TElement control, IDesignManagerHelper helper) : base(control, helper, GetMetadata(control))
		{ }

		#endregion

		#region Public methods

		/// <summary>
		/// Explicitly loads the default values for the current tool.
		/// Called immediately prior to adding to the design surface.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="duringInteractiveCreation">if set to <c>true</c> the control is being created from dragging a tool from the designer toolbox.</param>
		public override void LoadDefault(Model.Views.Control control, bool duringInteractiveCreation)
		{
			//Sample data loading needs to be done after all properties of the control is set
			base.LoadDefault(control, duringInteractiveCreation);
			// Controls without an ISampleDataBuilderPeer adapter get no sample data. The base
			// defaults are applied first, so sample data sees the final property values.
			ISampleDataBuilderPeer sampleBuilderPeer = this.Helper.GetAdapter<ISampleDataBuilderPeer>(control);
			// Adds three sample items to the control.
			if (sampleBuilderPeer != null)
			{
				//Load sample data items list on the control
				sampleBuilderPeer.AddSampleData(3);
			}
		}
		#endregion

		#region Overrides

		public override bool PreserveHorizontalResizePointsWhenSmall
		{
			get
			{
				// Resize points are kept whenever the element is stretched inside a Bootstrap
				// column, regardless of the static metadata. In all other cases the static setting
				// decides.
				return Model.Views.Controls.Bootstrap.BootstrapContainer.StretchedInsideColumn(this.Control) || base.StaticMetadata.PreserveHorizontalResizePointsWhenSmall;
			}
		}
		#endregion
	}


	/// <summary>
	/// Generic specialzation for view element metadata without distinction of the PrototypeName
	/// </summary>
	/// <typeparam name="TElement">The type (Model.Views.ViewElement)
	/// </typeparam>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1010:GenericInterfacesShouldBeImplementedWithCorrespondingBase", Justification = "[07/23/2012 AB] - We don't need to implement ICollection<ViewElementMetadata>")]
	public class ViewElementMetadata : ViewElementMetadata<Model.Views.ViewElement>
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the ViewElementMetadata class.
		/// </summary>
		/// <param name="control">The view element instance</param>
		/// <param name="helper">The design helper</param>
		public ViewElementMetadata(Model.Views.ViewElement control, IDesignManagerHelper helper) : base(control, helper)
		{ }
		#endregion
	}
}
