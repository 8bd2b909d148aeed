/*
 * Holds an image copied out of a rendered bitmap: the bytes plus the width, height, row stride and
 * pixel format needed to read them. It is immutable once built, and DoRenderBrowser produces one
 * per completed render.
 */
using System;
using System.Windows.Media;
using Infragistics.Prototypes.CEF;
using Xilium.CefGlue;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.ThumbRender.Html
{
    class ImageInfo
    {
        /// <summary>
        /// Not copied by the constructor, so the caller's array is shared.
        /// </summary>
        readonly byte[] _buffer;
        readonly int _width;
        readonly int _height;
        readonly int _stride;
        readonly PixelFormat _format;

        public ImageInfo(byte[] buffer, int width, int height, int stride, PixelFormat format)
        {
            _buffer = buffer;
            _width = width;
            _height = height;
            _stride = stride;
            _format = format;
        }

        public int Width => _width;
        public int Height => _height;
        public byte[] Buffer => _buffer;
        public int Stride => _stride;
        public PixelFormat Format => _format;
    }
}
