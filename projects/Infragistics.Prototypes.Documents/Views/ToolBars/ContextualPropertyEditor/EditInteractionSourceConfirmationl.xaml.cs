/*
 * Code-behind for a XAML user control whose constructor only loads its markup.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	using System.Windows.Controls;


	public partial class EditInteractionSourceConfirmationl : UserControl
	{
		public EditInteractionSourceConfirmationl()
		{
			InitializeComponent();
		}
	}
}
