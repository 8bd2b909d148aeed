using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Annotations;
using Infragistics.Prototypes.Model.Views;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Binding;
using Infragistics.Models.Injection;
using Infragistics.Models.Security;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents an enumeration of navigation button directions.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum NavigationButtonDirection
	{
		/// <summary>
		/// Represents the left-hand side of a collection.
		/// </summary>
        Left,
		/// <summary>
		/// Represents the right-hand side of a collection.
		/// </summary>
        Right,
	}	
}
