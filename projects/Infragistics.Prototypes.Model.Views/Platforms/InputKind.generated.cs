using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
/// <summary>
/// Generated enum; Any means no particular input method is required.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
public enum InputKind 
{
	Any,
	Keyboard,
	Mouse,
	Touch,
	// the name PlatformInfo uses for an event that any input raises
	None = Any,
}
}
