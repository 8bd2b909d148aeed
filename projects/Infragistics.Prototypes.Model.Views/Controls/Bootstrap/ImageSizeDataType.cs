using System;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls.Bootstrap
{
	/// <summary>
	/// Metadata object describing the <c>ImageSize</c> enumeration.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class ImageSizeDataType
	{
		/// <summary>
		/// Data model type instance for <see cref="ImageSize"/>.
		/// </summary>
		public static readonly DataEnumType Instance;

		static ImageSizeDataType()
		{
			Instance = new DataEnumType("Infragistics.Prototypes.Model.Views.Controls.Bootstrap", "ImageSize", typeof(ImageSize), (t) => ImageSize.Uniform, false);
			Instance.Values.Capacity = 3;
			Instance.Values.Add(new DataEnumValue("Uniform", (Int32)ImageSize.Uniform));
			Instance.Values.Add(new DataEnumValue("UniformToFill", (Int32)ImageSize.UniformToFill));
			Instance.Values.Add(new DataEnumValue("SizeToImage", (Int32)ImageSize.SizeToImage));
		}
	}
}
