using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents an enumeration of toolbar items modes.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum TabBarItemsMode
	{
		/// <summary>
		/// Specifies that the items do not stretch beyond their content.
		/// </summary>
		Fixed,
		/// <summary>
		/// Specifies that the items stretch to fill the available space.
		/// </summary>
		Stretch,
	}	
}
