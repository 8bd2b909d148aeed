using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.IOS.Model
{	/// <summary>
	/// Represents an enumeration of segmented toggle content types.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum SegmentedToggleContentType
    {
		/// <summary>
		/// Specifies that the segmented toggle's content is text.
		/// </summary>
        Text,
		/// <summary>
		/// Specifies that the segmented toggle's content is an icon.
		/// </summary>
        Icon,
    }
}
