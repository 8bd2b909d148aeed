/*
 * Design-time metadata for image controls whose resize behaviour depends on whether
 * BootstrapContainer.StretchedInsideColumn reports the image as stretched inside a column. When it
 * is stretched, resizing keeps proportions, horizontal auto-size is not offered, and a resize does
 * not clear auto-size on both dimensions. Otherwise the base decides proportions and the other two
 * properties answer true.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.UrlThumbnail;

namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    public class ImageMetadata : ViewElementMetadata<Model.Views.Controls.Image>
    {
        private readonly Model.Views.Controls.Image _control;

        public ImageMetadata(Model.Views.Controls.Image image,
            IDesignManagerHelper helper) : base(image, helper)
        {
            _control = image;
        }

        public override bool ResizeKeepsProportions
        {
            get
            {
                // Stretching forces proportional resizing, and the base answer is consulted only
                // when the image is not stretched.
                return BootstrapContainer.StretchedInsideColumn(_control) || base.ResizeKeepsProportions;
            }
        }

        public override bool HasHorizontalAutoSize
        {
            get
            {
                // if we are stretching inside this should not be up for auto-sizing
                return !BootstrapContainer.StretchedInsideColumn(_control);
            }
        }

        public override bool ResizeShouldRemoveAutoSizeOnBothDimensions
        {
            get
            {
                // if we are stretching inside this should not be up for auto-sizing
                return !BootstrapContainer.StretchedInsideColumn(_control);
            }
        }
    }
}
