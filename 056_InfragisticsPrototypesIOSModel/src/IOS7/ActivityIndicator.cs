namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Primitives;
	using Infragistics.Prototypes.Model.Views.Design;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ActivityIndicator : Infragistics.Prototypes.IOS.Model.ActivityIndicator
	{
		#region Static Properties

		/// <summary>
		/// The data type instance for the ActivityIndicator data type.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		#endregion // Static Properties
		#region Protected Methods

		#region SetControlBounds

		/// <summary>
		/// Implementation for the exposed SetControlBounds method.
		/// </summary>
		/// <param name="bounds">The new bounds.</param>
		protected override void SetControlBounds(Bounds bounds)
		{
			var adjustedBounds = Bounds.Create(
				bounds.Left,
				bounds.Top,
				System.Math.Min(bounds.Width, bounds.Height),
				System.Math.Min(bounds.Width, bounds.Height),
				bounds.MinWidth,
				bounds.MaxWidth,
				bounds.MinHeight,
				bounds.MaxHeight,
				false,
				false);
			Panel.SetBounds(this, adjustedBounds);
		}
		#endregion // SetControlBounds

		#endregion // Protected Methods

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ActivityIndicator"/> class.
		/// </summary>
		public ActivityIndicator()
		{
		}

		#endregion

		#region Private Static Methods

		static ActivityIndicator()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7","ActivityIndicator", DataTypeKind.DataObject, typeof(ActivityIndicator), typeof(Infragistics.Prototypes.IOS.Model.ActivityIndicator), null, (t) => new ActivityIndicator(), null, null );

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			ControlDesignMetadata activityIndicatorMetaData = new ControlDesignMetadata { Width = 35, Height = 35, MinWidth = 20, MinHeight = 20, Index = 7, ResizeKeepsProportions = true, Category = ControlCategory.Controls, SearchTerms = { "Loading", "Progress" }, ControlName = SR.ActivityIndicator, ImageResource = "IOS7ActivityIndicatorImage", HideEnableDisableAllIteractionsAction = true };
			DataObjectImpl.AddMetadata(DataTypeInstance, activityIndicatorMetaData);
		}

		#endregion // Private Static Methods

		#region Base Class Overrides

		#region GetDataType

		/// <summary>
		/// Returns the <see cref="DataType"/> that describes this <see cref="DataObject"/>'s type.
		/// </summary>
		/// <returns>The data type that represents this data object.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#endregion // GetDataType

		#endregion // Base Class Overrides
	}
}
