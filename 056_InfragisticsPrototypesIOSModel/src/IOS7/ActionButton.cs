namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ActionButton : Infragistics.Prototypes.IOS.Model.ActionButton
	{
		#region Static Properties

		/// <summary>
		/// The data type instance for the ActionButton data type.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		#endregion // Static Properties
		#region Protected Methods

		#region GetDefaultForeground

		/// <summary>
		/// Returns the default value for Foreground.
		/// </summary>
		/// <returns>Default value for Foreground.</returns>
		protected override Color GetDefaultForeground()
		{
			return Color.FromArgb(255, 0, 122, 255);
		}
		#endregion // GetDefaultForeground


		#region GetDefaultFontSize

		/// <summary>
		/// Returns the default value for FontSize.
		/// </summary>
		/// <returns>Default value for FontSize.</returns>
		protected override double GetDefaultFontSize()
		{
			return 16.0;
		}
		#endregion // GetDefaultFontSize

		#endregion // Protected Methods


		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionButton"/> class.
		/// </summary>
		public ActionButton()
		{
		}

		#endregion
		#region Private Static Methods

		static ActionButton()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7","ActionButton", DataTypeKind.DataObject, typeof(ActionButton), typeof(Infragistics.Prototypes.IOS.Model.ActionButton), null, (t) => new ActionButton(), null, null );

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			ControlDesignMetadata actionButtonMetaData = new ControlDesignMetadata { Width = 50, Height = 30, MinWidth = 20, MinHeight = 12, Category = ControlCategory.Controls, Index = 3, SearchTerms =  { "Command", "Action", "Button"}, ControlName = SR.ActionButton, LoadDefault = Infragistics.Prototypes.IOS.Model.ActionButton.LoadDefault, TextProperty = Button.TextProperty, ImageResource = "IOS7ActionButtonImage" };
			DataObjectImpl.AddMetadata(DataTypeInstance, actionButtonMetaData);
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
