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
	/// Represents an enumeration of gradient types.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum GradientType
	{
		/// <summary>
		/// Represents no gradient.
		/// </summary>
		None,
		/// <summary>
		/// Represents a smooth gradient.
		/// </summary>
		Smooth,
		/// <summary>
		/// Represents a sharp gradient.
		/// </summary>
		Sharp,
	}	
}
