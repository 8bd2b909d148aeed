using System;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Language;	

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Defines the <see cref="Header" /> control.
	/// </summary>
	[DataTypeGenerationAttribute]
	[ThemePropertyValue( "Background", "Background" )]
	[ThemePropertyValue( "Foreground", "Foreground" )]
	[ThemedControlDesignMetadata( Height = 45,
		MinHeight = 20,
		Width = 320,
		ControlName = SR.Header,
		ImageResource = "IOSHeaderImage",
		Category = ControlCategory.Content,
		Index = 0,
		SearchTerms = new[] { "Section", "Title" },
		TextProperty = "Text",
		LoadDefault = "LoadDefault" )]
	[HideEnableDisableAllIteractionsActionAttribute]
	public partial class Header : Text
	{
		#region Methods

		#region Protected

		/// <summary>
		/// When overridden, returns the default background value.
		/// </summary>
		protected virtual Color GetDefaultBackground()
		{
			// Used both by the Background property's per-object default and by Initialize, so an
			// override changes the initial value and the reported default together.
			return Colors.Transparent;
		}

		#endregion Protected

		#region Protected Static

		// Bound by name in the metadata attribute and by the generated metadata, so renaming it
		// breaks both. Throws InvalidCastException for anything that is not a Header.
		protected static void LoadDefault( DataObject dataObject )
		{
			Header typedObject = (Header)dataObject;
			typedObject.Text = SR.HeaderDefaultText;
			typedObject.FontFamily = ThemeDefaultValues.FontFamily;
		}

		#endregion Protected Static

		#endregion Methods

		#region Public

		/// <summary>
		/// Gets whether the text is set to the default.
		/// </summary>
		public override bool HasDefaultText
		{
			get
			{
				// Must compare against the same resource string that LoadDefault writes, or
				// default text stops being detected.
				return Text == SR.HeaderDefaultText;
			}
		}

		#endregion Public
		#region Property Defaults

		/// <summary>
		/// When overridden, returns the default font size value.
		/// </summary>
		protected override double GetDefaultFontSize()
		{
			return 19.0;;
		}

		/// <summary>
		/// When overridden, returns the default font style value.
		/// </summary>
		protected override FontStyle GetDefaultFontStyle()
		{
			return FontStyle.SemiBold;
		}

		/// <summary>
		/// When overridden, returns the default foreground color value.
		/// </summary>
		protected override Color GetDefaultForeground()
		{
			return Colors.White;
		}

		#endregion Property Defaults
	}
}
