/*
 * Builds a toolbox entry for a model data type by reading that type's design metadata. The
 * metadata supplies the size, image, name, search terms and tooltip that are handed to the base
 * item.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public class ControlToolboxItem : ToolboxItem
	{
		/// <summary>
		/// Chains to the private constructor so GetMetadata runs once and its single result feeds
		/// every base argument.
		/// </summary>
		public ControlToolboxItem(DataType dataType)
			: this(dataType.GetMetadata<DesignMetadata>(), dataType)
		{
		}

		private ControlToolboxItem(DesignMetadata designMetadata, DataType dataType)
			: base(
				new Size(designMetadata.Width, designMetadata.Height),
				designMetadata.ImageResource,
				designMetadata.ControlName,
				designMetadata.SearchTerms,
				dataType,
				designMetadata.InsertionTooltip)
		{
		}

		/// <summary>
		/// Index is only stored here and is not read anywhere in this class.
		/// </summary>
		public int Index { get; set; }
	}
}
