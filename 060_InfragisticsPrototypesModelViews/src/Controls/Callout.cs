using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Media;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// A call out.
	/// </summary>
	// NB: Do not edit this source file directly, it is generated from modelling data
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Callout : Note
	{
		#region DataType
		public static readonly new DataType DataTypeInstance = new DataType(
				  "Infragistics.Prototypes.Model.Views.Controls",
				  "Callout",
				  DataTypeKind.Object, 
				  typeof(Callout), 
				  typeof(Note),
				  null, 
				  (DataType t) => new Callout(),  
				  null,
				  null);

		public Callout()
		{
		}
		#endregion // DataType

		#region Metadata
		#region Static Constructor
		static Callout()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			var tmControlMetadata = new ControlDesignMetadata();
			tmControlMetadata.Width = 32d;
			tmControlMetadata.Height = 32d;
			tmControlMetadata.Index = 1;
			tmControlMetadata.CanBeGrouped = false;
			tmControlMetadata.BlocksElementsDroppedOverContainers = false;
			tmControlMetadata.Category = ControlCategory.AnnotationsMarkup;
			var tmSearchTerms = tmControlMetadata.SearchTerms;
			tmSearchTerms.Capacity = 4;

			tmSearchTerms.Add("Dot");
			tmSearchTerms.Add("Number");
			tmSearchTerms.Add("Marker");
			tmSearchTerms.Add("Markup");
			tmControlMetadata.ResizeKeepsProportions = true;
			tmControlMetadata.IsAnnotation = true;
			tmControlMetadata.HideEnableDisableAllIteractionsAction = true;
			tmControlMetadata.SupportsResponsive = true;
			tmControlMetadata.SupportsStretchMode = false;

			DataObjectImpl.AddMetadata(DataTypeInstance,tmControlMetadata);
		}

		#endregion // Static Constructor
		#endregion // Metadata

		#region GetDataType
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType

		#region Utilities
		#region Utilities

		protected override FontStyle GetDefaultFontStyle()
		{
			return FontStyle.Bold;
		}

		protected override void SetControlBounds(Bounds bounds)
		{
			Bounds newBounds = Bounds.Create(
				bounds.Left,
				bounds.Top,
				Math.Min(bounds.Width, bounds.Height),
				Math.Min(bounds.Width, bounds.Height),
				bounds.MinWidth,
				bounds.MaxWidth,
				bounds.MinHeight,
				bounds.MaxHeight,
				false, false );

			Panel.SetBounds(this, newBounds);
		}
		#endregion // Utilities
		#endregion // Utilities
	}
}
