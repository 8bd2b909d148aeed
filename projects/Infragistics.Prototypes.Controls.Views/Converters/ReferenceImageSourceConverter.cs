/*
 * Gets a medium-size thumbnail image for a document reference through the thumbnail service handed
 * to the constructor, one way only. The stored service is reused for every conversion.
 */
using System;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class ReferenceImageSourceConverter : DataConverter<DocRef, ImageSource>
    {
        private readonly IThumbnailServices _thumbnailServices;
        
        public ReferenceImageSourceConverter(IThumbnailServices thumbnailServices)
        {
            _thumbnailServices = thumbnailServices;
        }

        public override ImageSource Convert(DocRef value, IConvertContext context)
        {
            // A null reference yields no image and skips the service call entirely.
            if(value == null)
                return null;

            // Every call goes to the service; this converter keeps no cache of its own, so any
            // reuse of thumbnails depends on the service.
            return _thumbnailServices.GetThumbnail(value,
                                                   new ThumbnailRenderOptions(
                                                       size: ThumbnailSize.Medium));
        }

        /// <summary>
        /// Throws NotSupportedException, so an image is never mapped back to a reference.
        /// </summary>
        public override DocRef ConvertBack(ImageSource value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
    }
}
