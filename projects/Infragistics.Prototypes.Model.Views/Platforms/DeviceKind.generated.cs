/*
 * Generated enum of three device kinds; Desktop, listed first, is zero and the default.
 */
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
[global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
public enum DeviceKind 
{
	Desktop,
	Tablet,
	Phone,
}
}
