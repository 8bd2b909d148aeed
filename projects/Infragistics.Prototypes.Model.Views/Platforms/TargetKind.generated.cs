/*
 * Generated enum of three target kinds; Neutral, listed first, is zero and the default.
 */
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
[global::System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
public enum TargetKind 
{
	Neutral,
	Web,
	Mobile,
}
}
