using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using System.Windows.Media;
using Convert = System.Convert;
using Infragistics.Prototypes.Model.Views.Primitives;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Model
{
	#region Settings

	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Settings : List
	{

new 		public static readonly DataType DataTypeInstance;

		static Settings()
		{
			// instantiate the data type that is used to 
			// represent this control type
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Settings", DataTypeKind.CompositeType, typeof(Settings), typeof(List), null, (t) => new Settings(), null, null);
			// set the metadata capacity to store all the 
			// metadata for this control type
			DataObjectImpl.SetMetadataCapacity(Settings.DataTypeInstance, 1);
			// create the control design time metadata for this 
			// control type
			ControlDesignMetadata controlDesignMetadata = new ControlDesignMetadata();
			controlDesignMetadata.Width = 302D;
			controlDesignMetadata.Height = double.NaN;
			controlDesignMetadata.Index = 8;
			controlDesignMetadata.Category = ControlCategory.Data;

			// create the collection of search terms and add them to the design 
			// time metadata
			DataCollection<string> searchTerms = controlDesignMetadata.SearchTerms;
			searchTerms.Capacity = 2;
			searchTerms.Add("Settings");
			searchTerms.Add("Options");
			controlDesignMetadata.ControlName = SR.Settings;
			controlDesignMetadata.ImageResource = "IOSRepeaterImage";
			controlDesignMetadata.LoadDefault = LoadDefault;
			controlDesignMetadata.HasHorizontalAutoSize = true;
			controlDesignMetadata.HasVerticalAutoSize = true;
			// add the control design time metadata to the data 
			// type object
			DataObjectImpl.AddMetadata(Settings.DataTypeInstance, controlDesignMetadata);
		}

		public static void LoadDefault(DataObject obj)
		{
			Settings instance = (Settings)obj;
			{
				instance.CornerRadius = new CornerRadius(8.0);
				instance.BorderColor = Color.FromArgb(255, 175, 179, 186);
				instance.Background = Color.FromArgb(255, 247, 247, 247);
				Container content = new Container() 
				{ 
					ClipToContainer = true
				};
				ListItemContent listItemContent1 = new ListItemContent() 
				{ 
					Content = content, 
					Color = Color.FromArgb(255, 175, 179, 186), 
					Thickness = new Thickness(0.0, 1.0, 0.0, 0.0), 
					Padding = new Thickness()
				};
				Layout layout2 = (Layout)264U;
				Panel.LayoutExtensionProperty.SetValue(listItemContent1, layout2);
				BoundsHelper.SetBounds(listItemContent1, Bounds.Create(0, 0, 0, 44, 0, int.MaxValue, 0, int.MaxValue, true, false));
				instance.Template = new Template() 
				{ 
					Content = listItemContent1
				};
				Label label1 = new Label() 
				{ 
					Text = SR.Item1, 
					FontSize = 16.0, 
					FontStyle = FontStyle.Bold, 
					Foreground = Colors.Black
				};
				BoundsHelper.SetBounds(label1, Bounds.CreateAutoSize(10, 10, 0, 0));
				content.Add(label1);
				SharedPart part1 = new SharedPart();
				part1.Customizations.Add(OperationFactory.Set(instance, listItemContent1, ContainerBox.ThicknessProperty, new Thickness(0.0)));
				instance.Items.Add(new ListItem() 
				{ 
					Content = part1
				});
				SharedPart part2 = new SharedPart();
				part2.Customizations.Add(OperationFactory.Set(instance, label1, Label.TextProperty, SR.Item2));
				instance.Items.Add(new ListItem() 
				{ 
					Content = part2
				});
				SharedPart part3 = new SharedPart();
				part3.Customizations.Add(OperationFactory.Set(instance, listItemContent1, Panel.BoundsExtensionProperty, Bounds.Create(0, 0, 0, 42, 0, int.MaxValue, 0, int.MaxValue, true, false)));
				part3.Customizations.Add(OperationFactory.Set(instance, label1, Label.TextProperty, SR.Item3));
				instance.Items.Add(new ListItem() 
				{ 
					Content = part3
				});
			}
		}

		public Settings()
		{
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

	}

	#endregion	//Settings
}
