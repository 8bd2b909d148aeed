/*
 * Navigation node for a screen-part target; it differs from NavigateViewModel only by its type.
 */
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class ScreenPartNavigateViewModel : NavigateViewModel
	{
		public ScreenPartNavigateViewModel(IThumbnailServices thumbnailServices)
			: base(thumbnailServices)
		{
		}
	}
}
