using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.IOS.Model
{	/// <summary>
	/// Represents an enumeration of placement directions for the popover.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum PopoverArrowPlacement
    {
		/// <summary>
		/// Specifies that the popover is placed above the caller.
		/// </summary>
        Top,
		/// <summary>
		/// Specifies that the popover is placed below the caller.
		/// </summary>
        Bottom,
    }
}
