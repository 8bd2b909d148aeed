using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents an enumeration of toolbar strip heights.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum StripHeight
	{
		/// <summary>
		/// Specifies a large strip height.
		/// </summary>
		Large,
		/// <summary>
		/// Specifies a small strip height.
		/// </summary>
		Small,
	}	
}
