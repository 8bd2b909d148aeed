/*
 * Two target view models: one for navigating to a screen scene, which can load a thumbnail through
 * the designer services, and one for opening a URL. Each flags its kind through an overridden
 * property and clears its own references on Dispose after the base cleanup.
 */
using System;
using System.Windows.Media;

using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States {
	/// <summary>
	/// A ViewModel for a target item
	/// </summary>
	public class NavigateViewModel : TargetViewModel{
		/// <summary>
		/// The display name of the last screen that was navigated to / should be navigated to
		/// </summary>
		public String FullName { get; set; }
		public File Screen { get; set; }
		public Scene Scene { get; set; }
		public NavigateTarget NavigateTarget { get; set; }
		public Services.ViewDesignerServices Services { get; set; }
		public override Boolean IsNavigation { get { return true; } }
		public override void Dispose() {
			base.Dispose();
			this.Services = null;
			this.NavigateTarget = null;
			this.Scene = null;
			this.Screen = null;
		}

		/// <summary>
		/// Returns null unless both Services and NavigateTarget are set; the thumbnail is built
		/// from the target's screen and scene, not from the Screen and Scene properties, and an
		/// older thumbnail may be reused.
		/// </summary>
		protected override ImageSource LoadThumbnail(ThumbnailPriority priority = ThumbnailPriority.Normal) {
			if (Services != null && this.NavigateTarget != null){
				return this.Services.ThumbnailServices.GetThumbnail(
					this.NavigateTarget.Screen,
					new ViewThumbnailRenderOptions(this.NavigateTarget.ScreenScene) {
						UseOldThumbnailIfAvailable = true,
						Priority = priority
					}
				);
			}
			
			return default(ImageSource);
		}
	}

	public class OpenUrlViewModel : TargetViewModel{
		public UrlTarget UrlTarget { get; set; }
		public override Boolean IsOpenUrl { get { return true; } }
		public override void Dispose() {
			base.Dispose();
			this.UrlTarget = null;
		}
	}
}
