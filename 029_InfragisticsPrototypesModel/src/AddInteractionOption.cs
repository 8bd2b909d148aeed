using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Model
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum AddInteractionOption
	{
		
		None = 0,
		
		NewScreen = 1,
		
		Navigate = 2,

	}
}
