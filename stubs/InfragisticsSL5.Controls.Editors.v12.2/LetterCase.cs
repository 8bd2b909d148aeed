// Stand-in for the vendor editors' LetterCase: the case that a mask's ">" and "<" parts give the letters.
namespace Infragistics.Controls.Editors
{
	public enum LetterCase
	{
		None,
		UpperCase,
		LowerCase
	}
}
