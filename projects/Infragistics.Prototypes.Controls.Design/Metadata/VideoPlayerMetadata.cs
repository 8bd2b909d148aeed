/*
 * Design-time metadata for video players that ties resizing to whether the thumbnail service
 * reports usable dimensions for the video URL, and that blocks interactions once a URL is set.
 * Each of the three resize properties re-runs the same check, so the service is queried on every
 * read.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.UrlThumbnail;
using message = Infragistics.Prototypes.Controls.Design.SR;

namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    public class VideoPlayerMetadata : ViewElementMetadata<VideoPlayer>
    {
        private readonly VideoPlayer _control;
        private readonly IUrlThumbnailServices _thumbServices;

        /// <summary>
        /// True only when the URL is non-empty, the service returns object info, and both Width and
        /// Height are numbers. An empty URL, missing info, or NaN in either dimension yields false.
        /// </summary>
        private bool VideoHasProportionsInfo
        {
            get
            {
                if (!string.IsNullOrEmpty(_control.VideoUrl))
                {
                    var objInfo = _thumbServices.GetObjectInfo(_control.VideoUrl);

                    if (objInfo != null)
                    {
                        return !double.IsNaN(objInfo.Height) && !double.IsNaN(objInfo.Width);
                    }
                }

                return false;
            }
        }
        public VideoPlayerMetadata(VideoPlayer videoPlayer, IDesignManagerHelper helper) : base(videoPlayer, helper)
        {
            _control = videoPlayer;
            // Fetched once from the helper and reused by every proportions check.
            _thumbServices = helper.GetService<IUrlThumbnailServices>();		
        }

        public override bool ResizeKeepsProportions
        {
            get
            {
                return VideoHasProportionsInfo;
            }
        }

        public override bool OnlyProportionalResizeSupported
        {
            get
            {
                return VideoHasProportionsInfo;
            }
        }

        public override bool AutoHeightOnStretch
        {
            get
            {
                return VideoHasProportionsInfo;
            }
        }

        public override bool CanAddInteractions
        {
            get 
            {
                // Interactions are allowed only while no URL is set. In the other case, the
                // description below explains why they are refused.
                return string.IsNullOrEmpty(_control.VideoUrl);
            }
        }

        public override string DisableAddInteractionsDescription
        {
            get
            {
                return message.AnInteractionCannotBeAddedOnAVideoWithUrlSet;
            }
        }
    }
}
