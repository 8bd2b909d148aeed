using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Interactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Shapes;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// Defines common properties for a ios7 Settings data object.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Settings : List
	{
		/// <summary>
		/// The data type of the ios7 Settings.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		static Settings()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "Settings", DataTypeKind.CompositeType, typeof(Settings), typeof(List), null, type => new Settings(), null, null);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var metadata = new ControlDesignMetadata();
			metadata.Width = 320;
			metadata.Height = double.NaN;
			metadata.Index = 8;
			metadata.Category = ControlCategory.Controls;
			DataCollection<string> searchTerms = metadata.SearchTerms;
			searchTerms.Capacity = 2;
			searchTerms.Add("Settings");
			searchTerms.Add("Options");
			metadata.ControlName = SR.Settings;
			metadata.ImageResource = "IOSRepeaterImage";
			metadata.HasHorizontalAutoSize = true;
			metadata.HasVerticalAutoSize = true;
			metadata.HideEnableDisableAllIteractionsAction = true;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}

		/// <summary>
		/// Gets the data type of this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
