using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Model
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum DocumentType
	{
		
		Dummy = 0,
		
		Page = 1,
		
		ScreenPart = 2,
		
		Flow = 3,
		
		Shares = 4,
		
		Versions = 5,

	}
}
