/*
 * Partial user control whose constructor only builds the content declared in its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public partial class EndTimelineInteractionMenu : UserControl
	{
		public EndTimelineInteractionMenu()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
