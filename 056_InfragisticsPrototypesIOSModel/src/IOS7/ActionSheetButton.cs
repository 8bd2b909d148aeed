/*
 * Supplies the iOS 7 action sheet button's picker presets and default values. GetElementList hands
 * instances the static ElementList, which lists four presets: Delete, Cancel, Call and Action.
 * Each preset maps DataProperty identifiers from Button, Text and the base ActionSheetButton to
 * values, and all four share one ResourceKey. The default overrides return the same background,
 * foreground and font style that most presets assign.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[Infragistics.Models.Data.Language.DataTypeGenerationAttribute]
	public partial class ActionSheetButton
	{
		/// <summary>
		/// Routes the instance-level request to the static list, so code holding any instance gets
		/// this subtype's presets rather than the base type's.
		/// </summary>
		protected override Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] GetElementList()
		{
			return ElementList;
		}

		/// <summary>
		/// The `new` modifier hides the base type's static ElementList. Every get builds a fresh
		/// array and fresh dictionaries, so a caller that changes one result leaves later results
		/// untouched.
		/// </summary>
		public new static Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] ElementList
		{
			get
			{
				return new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[]
                {   new ElementControlPickerDefinition{ 
					// ButtonTypeProperty receives the same string as the button text. The font
					// family comes from ThemeDefaultValues, as in Header.LoadDefault.
					Description = "Delete", 
					Name = "ActionSheetButtonDelete", 
					ValueAssignments = new Dictionary<DataProperty, object> { 
						{ Button.BackgroundProperty, Color.FromArgb(255, 238, 238, 238)}, 
						{ Text.ForegroundProperty, Color.FromArgb(255, 253,   71,  43) },  
						{ Button.TextProperty, @"Delete"}, 
						{ Prototypes.IOS.Model.ActionSheetButton.ButtonTypeProperty, @"Delete"} ,
						{ Text.FontSizeProperty, 20.0 },
						{ Text.FontStyleProperty, FontStyle.Bold },
						{ Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }
					},

					ResourceKey = "IOS7ActionSheetButtonTemplateData" },

					new ElementControlPickerDefinition { 
					Description = "Cancel", 
					Name = "ActionSheetButtonCancel", 
					ValueAssignments = new Dictionary<DataProperty, object> { 
						{ Button.BackgroundProperty, Color.FromArgb(255, 238, 238, 238) }, 
						{ Text.ForegroundProperty, Color.FromArgb(255,   0, 122, 255) }, 
						{ Button.TextProperty, @"Cancel"}, 
						{ Prototypes.IOS.Model.ActionSheetButton.ButtonTypeProperty, @"Cancel"} ,
						{ Text.FontSizeProperty, 20.0 },
						{ Text.FontStyleProperty, FontStyle.SemiBold },
						{ Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }
					},

					ResourceKey = "IOS7ActionSheetButtonTemplateData" },

					new ElementControlPickerDefinition { 
					Description = "Call", 
					Name = "ActionSheetButtonCall", 
					ValueAssignments = new Dictionary<DataProperty, object> { 
						{ Button.BackgroundProperty, Color.FromArgb(255,  76, 218, 100) }, 
						{ Text.ForegroundProperty, Prototypes.Model.Views.Primitives.Colors.White }, 
						{ Button.TextProperty, @"Call"}, 
						{ Prototypes.IOS.Model.ActionSheetButton.ButtonTypeProperty, @"Call"} ,
						{ Text.FontSizeProperty, 20.0 },
						{ Text.FontStyleProperty, FontStyle.Bold },
						{ Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }
					},

					ResourceKey = "IOS7ActionSheetButtonTemplateData" },

					new ElementControlPickerDefinition { 
					Description = "Action", 
					Name = "ActionSheetButtonAction", 
					ValueAssignments = new Dictionary<DataProperty, object> { 
						{ Button.BackgroundProperty, Color.FromArgb(255, 238, 238, 238) }, 
						{ Text.ForegroundProperty, Color.FromArgb(255,   0, 122, 255) }, 
						{ Button.TextProperty, @"Action"}, 
						{ Prototypes.IOS.Model.ActionSheetButton.ButtonTypeProperty, @"Action"} ,
						{ Text.FontSizeProperty, 20.0 },
						{ Text.FontStyleProperty, FontStyle.Bold },
						{ Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }
					},

					ResourceKey = "IOS7ActionSheetButtonTemplateData" },
				};

			}
		}

		/// <summary>
		/// Equals the foreground assigned by the Cancel and Action presets.
		/// </summary>
		protected override Color GetDefaultForeground()
		{
			return Color.FromArgb(255, 0, 122, 255);
		}

		/// <summary>
		/// Matches the Delete, Call and Action presets; only Cancel assigns SemiBold.
		/// </summary>
		protected override FontStyle GetDefaultFontStyle()
		{
			return FontStyle.Bold;
		}

		/// <summary>
		/// Equals the background of the Delete, Cancel and Action presets; only Call assigns a
		/// different one.
		/// </summary>
		protected override Color GetDefaultBackground()
		{
			return Color.FromArgb(255, 238, 238, 238);
		}

	}
}
