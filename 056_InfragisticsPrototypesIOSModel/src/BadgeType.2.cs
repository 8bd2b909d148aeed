using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.IOS.Model
{	/// <summary>
	/// Represents the type of badge to display.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum BadgeType
    {
		/// <summary>
		/// Represents a badge that shows numbers and is square in shape.
		/// </summary>
        BigNumber,
		/// <summary>
		/// Represents a badge that shows an exclamation mark and is square in shape.
		/// </summary>
        BigExclamationMark,
		/// <summary>
		/// Represents a badge that shows numbers and is round in shape.
		/// </summary>
        SmallNumber,
		/// <summary>
		/// Represents a badge that shows an exclamation mark and is round in shape.
		/// </summary>
        SmallExclamationMark,
		/// <summary>
		/// Represents a badge that draws a rectangle.
		/// </summary>
        TableView,
    }
}
