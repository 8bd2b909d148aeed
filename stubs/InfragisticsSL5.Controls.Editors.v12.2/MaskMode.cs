// Stand-in for the vendor editors' MaskMode: which of the literals and prompt characters a masked text includes.
namespace Infragistics.Controls.Editors
{
	public enum MaskMode
	{
		IncludeLiterals,
		IncludePromptChars,
		IncludeBoth,
		IncludeLiteralsWithPadding
	}
}
