// Stand-in for the vendor's SpecializedTextBox, the text box inside its editors' templates.
using System.Windows.Controls;

namespace Infragistics.Controls.Editors.Primitives
{
	public class SpecializedTextBox : TextBox
	{
	}
}
