namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Media;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Controls;
	using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
	/// <summary>
	/// Represents a control that displays a numeric value on top an area of color. It can also be used to display an icon indicating an alert or an activity.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Badge : Infragistics.Prototypes.IOS.Model.Badge
	{
		
		/// <summary>
		/// The data type representing the <see cref="Badge"/> control type.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance;
		
		/// <summary>
		/// Gets an array of ElementControlPickerDefinition.
		/// </summary>
		public static Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] ElementList
		{
			get
			{
				return new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] 
					{
						new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition()
						{
							Description = "Big Number",
							Name = Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.BigNumber),
							ValueAssignments = new Dictionary<Infragistics.Models.Data.DataProperty, object>()
							{
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty,
									Model.ThemeDefaultValues.FontFamily
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty,
									"1"
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty,
									14.0
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty,
									System.Windows.Media.Color.FromArgb(255,255,0,0)
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty,
									System.Windows.Media.Colors.White
								},								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty,
									Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold
								},
								{
									Infragistics.Prototypes.IOS.Model.Badge.TypeProperty,
									Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.BigNumber)
								}

							},
							ResourceData = "IOS7BadgeMenuTemplateData"
						},
						new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition()
						{
							Description = "Big Exclamation Mark",
							Name = Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.BigExclamationMark),
							ValueAssignments = new Dictionary<Infragistics.Models.Data.DataProperty, object>()
							{
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty,
									Model.ThemeDefaultValues.FontFamily
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty,
									"!"
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty,
									14.0
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty,
									System.Windows.Media.Color.FromArgb(255,255,0,0)
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty,
									System.Windows.Media.Colors.White
								},								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty,
									Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold
								},
								{
									Infragistics.Prototypes.IOS.Model.Badge.TypeProperty,
									Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.BigExclamationMark)
								}

							},
							ResourceData = "IOS7BadgeMenuTemplateData"
						},
						new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition()
						{
							Description = "Small Number",
							Name = Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.SmallNumber),
							ValueAssignments = new Dictionary<Infragistics.Models.Data.DataProperty, object>()
							{
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty,
									Model.ThemeDefaultValues.FontFamily
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty,
									"1"
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty,
									11.0
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty,
									System.Windows.Media.Color.FromArgb(255,255,0,0)
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty,
									System.Windows.Media.Colors.White
								},								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty,
									Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold
								},
								{
									Infragistics.Prototypes.IOS.Model.Badge.TypeProperty,
									Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.SmallNumber)
								}

							},
							ResourceData = "IOS7BadgeSmallMenuTemplateData"
						},
						new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition()
						{
							Description = "Small Exclamation Mark",
							Name = Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.SmallExclamationMark),
							ValueAssignments = new Dictionary<Infragistics.Models.Data.DataProperty, object>()
							{
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty,
									Model.ThemeDefaultValues.FontFamily
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty,
									"!"
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty,
									11.0
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty,
									System.Windows.Media.Color.FromArgb(255,255,0,0)
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty,
									System.Windows.Media.Colors.White
								},								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty,
									Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold
								},
								{
									Infragistics.Prototypes.IOS.Model.Badge.TypeProperty,
									Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.SmallExclamationMark)
								}

							},
							ResourceData = "IOS7BadgeSmallMenuTemplateData"
						},
						new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition()
						{
							Description = "Table View",
							Name = Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.TableView),
							ValueAssignments = new Dictionary<Infragistics.Models.Data.DataProperty, object>()
							{
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty,
									Model.ThemeDefaultValues.FontFamily
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty,
									"1"
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty,
									16.0
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty,
									System.Windows.Media.Color.FromArgb(255,141,153,177)
								},
								{
									Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty,
									System.Windows.Media.Colors.White
								},								{
									Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty,
									Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic
								},
								{
									Infragistics.Prototypes.IOS.Model.Badge.TypeProperty,
									Infragistics.Prototypes.IOS.Model.Badge.GetTypeName(BadgeType.TableView)
								}

							},
							ResourceData = "IOS7BadgeTableViewTemplateData"
						}
					};
			}
		}
		
		/// <summary>
		/// Gets the resource key of a IOS7.Badge by a string.
		/// </summary>
		/// <param name="name">A string.</param>
		/// <returns>The IOS7.Badge resource key.</returns>
		public static string GetResourceKey(string name)
		{
			Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition match = ElementList.FirstOrDefault((element) => element.Name == name);
			if (match != null)
			{
				return "IOS7" + match.Name;
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Gets the description of a IOS7.Badge by its type.
		/// </summary>
		/// <param name="type">A string.</param>
		/// <param name="elementList">A array.</param>
		/// <returns>The IOS7.Badge description.</returns>
		public static string GetTypeDescription(string type, Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] elementList)
		{
			Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition match = elementList.FirstOrDefault((el) => el.Name == type);
			if (match != null)
			{
				return match.Description;
			}
			return string.Empty;
		}
		
		///<summary>
		///Returns a Color instance to be used as the default value of the Background property.
		///</summary>
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255,255,0,0);
		}
		
		///<summary>
		///Returns a double instance to be used as the default value of the FontSize property.
		///</summary>
		protected override double GetDefaultFontSize()
		{
			return 14.0;
		}
		
		///<summary>
		///Returns a FontStyle instance to be used as the default value of the FontStyle property.
		///</summary>
		protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
		{
			return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
		}
		static Badge()
		{
			DataTypeInstance = new global::Infragistics.Models.Data.DataType(ns: "Infragistics.Prototypes.IOS.Model.IOS7", name: "Badge", kind: global::Infragistics.Models.Data.DataTypeKind.CompositeType, instanceType: typeof(Badge), baseType: typeof(Infragistics.Prototypes.IOS.Model.Badge), typeArguments: null, createInstanceFunc: (t) => new Badge(), loadMembersAction: null, serializer: null);
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata controldesignmetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
			{
				Width = double.NaN,
				Height = double.NaN, 
				ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None,
				Index = 1,
				SearchTerms = { "Numeric", "Number", "Quantity" }, 
				Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.ControlContent,
				LoadDefault = Infragistics.Prototypes.IOS.Model.Badge.LoadDefault,
				ControlName = Model.SR.Badge,
				ImageResource = "IOS7BadgeImage"

			};
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, controldesignmetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Infragistics.Prototypes.IOS.Model.IOS7.Badge"/> class.
		/// </summary>
		public Badge() 
		{

		}
		
		///<summary>
		///Returns the <see cref="DataType"/> of the current object.
		///</summary>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
