using System;
using System.Linq;
using System.Windows;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// This enumeration determines the different options for rendering the thumbnail 
    /// </summary>
    [Flags]
    public enum ViewThumbnailRenderHints
    {
        /// <summary>
        /// Default implementation for rendering a thumbnail
        /// </summary>
        None = 0,

        /// <summary>
        /// Includes annotations when rendering the thumbnail
        /// </summary>
        IncludeAnnotations = 0x01,

        /// <summary>
        /// Includes clipping to viewport when rendering the thumbnail
        /// </summary>
        ClipToViewport = 0x02,
    }

    /// <summary>
    /// This class encapsulates method and property necessary to render a view thumbnail.
    /// This class can be extended for you to fit custom extension needs for view rendering
    /// </summary>
    public class ViewThumbnailRenderOptions : ThumbnailRenderOptions
    {
        private readonly String _stateId;
        private readonly String _animationSegmentId;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewThumbnailRenderOptions"/>
        /// </summary>
        /// <param name="stateId"> ID of the state in the text representation (doesn't contain the #!) </param>
        /// <param name="animationSegmentId"> ID of the animation segment we wish, that this thumbnail will use to take snapshot when rendering </param>
        /// <summary>
        /// A thumbnail of the state at its natural size, with no animation segment.
        /// </summary>
        public ViewThumbnailRenderOptions(String stateId)
            : this(stateId, null) { }

        public ViewThumbnailRenderOptions(String stateId, String animationSegmentId)
            : this(stateId, animationSegmentId, -1, -1, ImageFormat.Png) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewThumbnailRenderOptions"/>
        /// </summary>
        /// <param name="stateId"> ID of the state in the text representation (doesn't contain the #!) </param>
        /// <param name="animationSegmentId"> ID of the animation segment we wish, that this thumbnail will use to take snapshot when rendering </param>
        /// <param name="size"> Size of the thumbnail </param>
        public ViewThumbnailRenderOptions(String stateId, String animationSegmentId, ThumbnailSize size)
            : this(stateId, animationSegmentId, size, ImageFormat.Png) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewThumbnailRenderOptions"/>
        /// </summary>
        /// <param name="stateId"> ID of the state in the text representation (doesn't contain the #!) </param>
        /// <param name="animationSegmentId"> ID of the animation segment we wish, that this thumbnail will use to take snapshot when rendering </param>
        /// <param name="width"> Width of the thumbnail </param>
        /// <param name="height"> Height of the thumbnail </param>
        public ViewThumbnailRenderOptions(String stateId, String animationSegmentId, int width, int height)
            : this(stateId, animationSegmentId, width, height, ImageFormat.Png) { }

        /// <summary>
        /// A thumbnail of the state at the given size, with no animation segment.
        /// </summary>
        public ViewThumbnailRenderOptions(String stateId, int width, int height)
            : this(stateId, null, width, height, ImageFormat.Png) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewThumbnailRenderOptions"/>
        /// </summary>
        /// <param name="stateId"> ID of the state in the text representation (doesn't contain the #!) </param>
        /// <param name="animationSegmentId"> ID of the animation segment we wish, that this thumbnail will use to take snapshot when rendering </param>
        /// <param name="size"> Size of the thumbnail </param>
        /// <param name="format"> Image format of the thumbnail </param>
        public ViewThumbnailRenderOptions(String stateId, String animationSegmentId, ThumbnailSize size, ImageFormat format)
            : base(size, format)
        {
            _stateId = stateId;
            _animationSegmentId = animationSegmentId;

            // Note: Animation segment thumbnails are rendered in normal size and are later converted to the actual size
            // (the normal size of the thumbnail doesn't necessary equal the new size), because of that they must not 
            // use the cache in order to produce JIT thumbnail
            UseCache = string.IsNullOrEmpty(_animationSegmentId);
            // Every constructor turns on annotations, viewport clipping and server-side rendering.
            // Callers have to clear them afterwards if they are not wanted.
            IncludeAnnotations = true;
            ClipToViewport = true;
            UseServerSideRendering = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewThumbnailRenderOptions"/>
        /// </summary>
        /// <param name="stateId"> ID of the state in the text representation (doesn't contain the #!) </param>
        /// <param name="animationSegmentId"> ID of the animation segment we wish, that this thumbnail will use to take snapshot when rendering </param>
        /// <param name="width"> Width of the thumbnail </param>
        /// <param name="height"> Height of the thumbnail </param>
        /// <param name="format"> Image format of the thumbnail </param>
        public ViewThumbnailRenderOptions(String stateId, String animationSegmentId, int width, int height, ImageFormat format)
            : base(width, height, format)
        {
            _stateId = stateId;
            _animationSegmentId = animationSegmentId;

            // Note: Animation segment thumbnails are rendered in normal size and are later converted to the actual size
            // (the normal size of the thumbnail doesn't necessary equal the new size), because of that they must not 
            // use the cache in order to produce JIT thumbnail
            UseCache = string.IsNullOrEmpty(_animationSegmentId);
            IncludeAnnotations = true;
            ClipToViewport = true;
            UseServerSideRendering = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether annotations should be rendered in thumbnail.
        /// </summary>
        public bool IncludeAnnotations { get; set; }

        /// <summary>
        /// Gets or sets whether the view thumbnail should be clipped to his viewport rectangle.
        /// </summary>
        public bool ClipToViewport { get; set; }

        /// <summary>
        /// Gets the animation segment being rendered.
        /// </summary>
        public String AnimationSegment
        {
            get { return _animationSegmentId; }
        }

        /// <summary>
        /// Gets the state being rendered.
        /// </summary>
        public String State
        {
            get { return _stateId; }
        }

        #endregion

        /// <summary>
        /// Returns the ODTP extension at this state, if the annotations are not included, then this string is formated in 
        /// a different pattern which allows us to identify that this thumbnail is only of the view, not including annotations.
        /// </summary>
        /// <returns> Returns the ODTP extension </returns>
        public override string GetExtension()
        {
            // Thumbnails without annotations get an "#N" marker so they differ from annotated ones
            // for the same state. For state "s1" the result is "#s1#N" plus the base extension,
            // otherwise "#s1" plus the base extension.
            if (IncludeAnnotations == false)
            {
                return "#" + _stateId + "#N" + base.GetExtension();
            }

            return "#" + _stateId + base.GetExtension();
        }

        /// <summary>
        /// Creates new instance of thumbnail options, in case this instance needs to be cloned.
        /// </summary>
        /// <returns> Returns ThumbnailRenderOptions containing different values from this instance. </returns>
        protected override ThumbnailRenderOptions CloneNewInstance()
        {
            // Goes through the width/height constructor, which sets the defaults again, so the two
            // flags are copied over afterwards. UseCache is worked out again from the animation
            // segment, and UseServerSideRendering goes back to true rather than being copied.
            return new ViewThumbnailRenderOptions(_stateId, _animationSegmentId, Width, Height, ImageFormat)
            {
                ClipToViewport = ClipToViewport,
                IncludeAnnotations = IncludeAnnotations
            };
        }
    }
}
