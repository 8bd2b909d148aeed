/*
 * Design-time peer that keeps a video player at the aspect ratio of its video, using information
 * about the video URL from the URL thumbnail service. When the player is not stretched inside a
 * Bootstrap column, Resize replaces the requested height with one derived from the width.
 * GetBounds also recomputes the stored height from the video's width and height. Otherwise, or
 * when no valid video info is returned, both methods defer to the base peer.
 */
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

using Infragistics.Prototypes.Services.UrlThumbnail;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class VideoPlayerDesignPeer : ViewElementDesignPeer
    {
        //
        // PROPERTIES
        //
        private IUrlThumbnailServices _services;
        private VideoPlayer _video;

        //
        // CONSTRUCTOR(S)
        //
        public VideoPlayerDesignPeer(ViewElement viewElement, IDesignManagerHelper helper, BootstrapBoxEditor editor)
            : base(viewElement, helper, editor)
        {
            _video = viewElement as VideoPlayer;
            _services = helper.GetService<IUrlThumbnailServices>();
        }

        //
        // METHODS
        //

        #region ViewElement implementation

        public override void Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            if (!Model.Views.Controls.Bootstrap.BootstrapContainer.StretchedInsideColumn(_video))
            {
                var vidInfo = _services.GetObjectInfo(_video.VideoUrl);

                if (vidInfo != null && vidInfo.IsValidVideo())
                {
                    // Height is width times the ratio, truncated by the cast. For example, a ratio
                    // of 0.75 and a width of 400 give a height of 300.
                    newBounds = newBounds.Resize(newBounds.Left, newBounds.Top, newBounds.Width, (int)(vidInfo.HeightToWidthRatio * newBounds.Width));
                }
            }

            base.Resize(oldBounds, newBounds, operation);
        }

        public override Bounds GetBounds()
        {
            // An empty URL skips the service lookup and falls through to the base bounds.
            if (!string.IsNullOrEmpty(_video.VideoUrl) && !Model.Views.Controls.Bootstrap.BootstrapContainer.StretchedInsideColumn(_video))
            {
                var bounds = _video.GetBounds();
                var vidInfo = _services.GetObjectInfo(_video.VideoUrl);

                if (vidInfo != null && vidInfo.IsValidVideo())
                {
                    // Height is recomputed as video height times the current width divided by
                    // video width. For example, a 640×480 video shown 320 wide gives a height of
                    // 240.
                    return bounds.Resize(bounds.Left, bounds.Top, bounds.Width, (int)(vidInfo.Height * bounds.Width / vidInfo.Width));
                }
            }

            return base.GetBounds();
        }

        #endregion
    }
}
