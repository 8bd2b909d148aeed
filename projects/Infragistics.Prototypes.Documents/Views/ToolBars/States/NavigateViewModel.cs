/*
 * Flow node for a navigation target. Its thumbnail is a large rendering of the target screen's
 * scene, fetched through the thumbnail service given to the constructor. It reports itself as
 * navigation and drops its references on Dispose.
 */
using System.Windows.Media;

using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class NavigateViewModel : TargetViewModel
	{
		private IThumbnailServices _thumbnailServices;

		public NavigateViewModel(IThumbnailServices thumbnailServices)
		{
			this._thumbnailServices = thumbnailServices;
		}

		public NavigateTarget NavigateTarget { get; set; }
		
		public override bool IsNavigation
		{
			get
			{
				return true;
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			// After these references are cleared, LoadThumbnail returns null.
			this._thumbnailServices = null;
			this.NavigateTarget = null;
			this.Scene = null;
			this.Screen = null;
		}

		protected override ImageSource LoadThumbnail(ThumbnailPriority priority = ThumbnailPriority.Low)
		{
			if (this._thumbnailServices != null && this.NavigateTarget != null)
			{
				// An older cached thumbnail is accepted if one exists. Priority comes from the
				// caller: Low through the Thumbnail getter and High through InfoBoxThumbnail.
				var result = this._thumbnailServices.GetThumbnail(this.NavigateTarget.Screen,
					new ViewThumbnailRenderOptions(this.NavigateTarget.ScreenScene, null, ThumbnailSize.Large)
					{
						UseOldThumbnailIfAvailable = true,
						Priority = priority
					});
				return result;
			}
			return null;
		}
	}
}
