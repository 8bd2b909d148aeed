/*
 * Thumbnail render options that add a state id and an animation segment id to the size and format
 * handled by the base class. Every constructor ends in one of the two that call the base and set
 * the defaults: caching only without an animation segment, annotations included, clipping to the
 * viewport, and server-side rendering. GetExtension builds its string from the state id and the
 * annotation flag, and CloneNewInstance rebuilds an equal instance through the constructor.
 */
using System;
using System.Windows;


namespace Infragistics.Prototypes.Services
{
    public class ViewThumbnailRenderOptions : ThumbnailRenderOptions
    {
        private readonly String _stateId;
        private readonly String _animationSegmentId;
        /// <summary>
        /// Passes -1 for width and height with PNG format; how -1 is treated is decided by the base
        /// class.
        /// </summary>
        public ViewThumbnailRenderOptions( String stateId, String animationSegmentId )
            : this( stateId, animationSegmentId, -1, -1, ImageFormat.Png )
        {
        }

        public ViewThumbnailRenderOptions( String stateId, String animationSegmentId, ThumbnailSize size )
            : this( stateId, animationSegmentId, size, ImageFormat.Png )
        {
        }

        public ViewThumbnailRenderOptions( String stateId, String animationSegmentId, Int32 width, Int32 height )
            : this( stateId, animationSegmentId, width, height, ImageFormat.Png )
        {
        }

        public ViewThumbnailRenderOptions( String stateId, String animationSegmentId, ThumbnailSize size, ImageFormat format )
            : base( size, format )
        {
            _stateId = stateId;
            _animationSegmentId = animationSegmentId;
            // Caching is on only when the animation segment id is null or empty: "" gives true,
            // "seg1" gives false.
            this.UseCache = String.IsNullOrEmpty( _animationSegmentId );
            this.IncludeAnnotations = true;
            this.ClipToViewport = true;
            this.UseServerSideRendering = true;
        }
        
        public ViewThumbnailRenderOptions( String stateId, String animationSegmentId, Int32 width, Int32 height, ImageFormat format )
            : base( width, height, format )
        {
            _stateId = stateId;
            _animationSegmentId = animationSegmentId;
            this.UseCache = String.IsNullOrEmpty( _animationSegmentId );
            this.IncludeAnnotations = true;
            this.ClipToViewport = true;
            this.UseServerSideRendering = true;
        }
        
        public Boolean IncludeAnnotations { get;set;}

        public Boolean ClipToViewport{ get;set;}

        public String AnimationSegment{ get{ return _animationSegmentId; } }

        public String State{ get{ return _stateId; } }

        /// <summary>
        /// Prefixes the base extension with "#" and the state id, adding "#N" when annotations are
        /// off; state "S1" without annotations gives "#S1#N" followed by the base result.
        /// </summary>
        public override String GetExtension()
        {
            if( !IncludeAnnotations )
                return "#" + _stateId + "#N" + base.GetExtension();
            else
                return "#" + _stateId + base.GetExtension();
        }

        protected override ThumbnailRenderOptions CloneNewInstance()
        {
            // Going through the constructor resets UseCache and UseServerSideRendering to their
            // defaults, while ClipToViewport and IncludeAnnotations are copied from this instance.
            return new ViewThumbnailRenderOptions( _stateId, _animationSegmentId, this.Width, this.Height, this.ImageFormat ) { ClipToViewport = this.ClipToViewport, IncludeAnnotations=this.IncludeAnnotations };
        }
    }
}
