using System;

namespace Infragistics.Imaging
{
    /// <summary>
    /// Represents a format for images.
    /// </summary>
    /// 
    public class ImageFormat{
        #region Protected Constructors

        /// <summary>
        /// Protected constructor that initializes the GUID.
        /// </summary>
        /// <param name="formatGuid">Guid to use.</param>
        protected ImageFormat(Guid formatGuid)
        {
            // The setter is private, so a format's Guid is fixed at construction and the
            // predefined instances below cannot be changed by callers.
            this.Guid = formatGuid;
        }

        #endregion Protected Constructors

        #region Public Properties
        /// <summary>
        /// Gets the GUID for this format.
        /// </summary>
        /// <value>GUID that uniquely defifnes this format.</value>
        public Guid Guid
        {
            // An auto-property, so the value lives in a compiler-generated field; the getter has
            // no side effects and never returns anything but the constructor argument.
            get;
            // A private setter keeps the value immutable from outside. Making it public would let
            // code change the identity of a shared static instance such as Png for every user.
            private set;
        }
        #endregion Public Properties

        #region Public Static GUIDs
        /// <summary>
        /// Windows Bitmap format GUID.
        /// </summary>
        public static readonly Guid BmpGuid = new Guid("b96b3caa-0728-11d3-9d7b-0000f81ef32e");

        /// <summary>
        /// Windows Device Independent Bitmap format GUID.
        /// </summary>
        public static readonly Guid DibGuid = new Guid("824ca8e2-a984-4668-8a14-077225372b1c");

        /// <summary>
        /// Windows Enhanced Metafile format GUID.
        /// </summary>
        public static readonly Guid EmfGuid = new Guid("b96b3cac-0728-11d3-9d7b-0000f81ef32e");

        /// <summary>
        /// Graphics Interchange Format format GUID.
        /// </summary>
        public static readonly Guid GifGuid = new Guid("1fe88d21-fe3d-4f4a-abd3-8dbad86c510a");

        /// <summary>
        /// Joint Photographic Experts Group File Interchange Format format GUID.
        /// </summary>
        public static readonly Guid JpegGuid = new Guid("0c487171-1412-4d76-b20a-4aea380ffaa7");

        /// <summary>
        /// Portable Network Graphics format GUID.
        /// </summary>
        public static readonly Guid PngGuid = new Guid("7b369cf6-0507-4f15-abe8-5768c70d1454");

        /// <summary>
        /// Tagged Image File Format format GUID.
        /// </summary>
        public static readonly Guid TiffGuid = new Guid("069b1e5e-a617-4498-aaea-d71af8933fd3");

        /// <summary>
        /// Windows Metafile format GUID.
        /// </summary>
        public static readonly Guid WmfGuid = new Guid("b96b3cad-0728-11d3-9d7b-0000f81ef32e");
        #endregion Public Static GUIDs

        #region Public Static Formats
        /// <summary>
        /// Windows Bitmap format.
        /// </summary>
        public static readonly ImageFormat Bmp = new ImageFormat(BmpGuid);

        /// <summary>
        /// Windows Device Independent Bitmap format.
        /// </summary>
        public static readonly ImageFormat Dib = new ImageFormat(DibGuid);

        /// <summary>
        /// Windows Enhanced Metafile format.
        /// </summary>
        public static readonly ImageFormat Emf = new ImageFormat(EmfGuid);

        /// <summary>
        /// Graphics Interchange Format format.
        /// </summary>
        public static readonly ImageFormat Gif = new ImageFormat(GifGuid);

        /// <summary>
        /// Joint Photographic Experts Group File Interchange Format format.
        /// </summary>
        public static readonly ImageFormat Jpeg = new ImageFormat(JpegGuid);

        /// <summary>
        /// Portable Network Graphics format.
        /// </summary>
        public static readonly ImageFormat Png = new ImageFormat(PngGuid);

        /// <summary>
        /// Tagged Image File Format format.
        /// </summary>
        public static readonly ImageFormat Tiff = new ImageFormat(TiffGuid);

        /// <summary>
        /// Windows Metafile format.
        /// </summary>
        public static readonly ImageFormat Wmf = new ImageFormat(WmfGuid);

        #endregion Public Static Formats
    }
}
