/*
 * Describes one thumbnail request: which project, screen, state and key frame to show, the target
 * size, where the image goes, and whether chrome and annotations are drawn. Every value is fixed
 * at construction except Log, which stays settable.
 */
using System.IO;

namespace Infragistics.Prototypes.ThumbRender.Html
{
    public class RenderRequest
    {
        /// <summary>
        /// Sentinel width and height. ResizeToThumbnail returns the captured bitmap unscaled only
        /// when both dimensions equal this value.
        /// </summary>
        public const int NaturalSize = -1;

        private readonly int _requestId;
        private readonly string _screen;
        private readonly string _stateId;
        private readonly int _keyFrameIndex;
        private readonly string _projectPath;

        private readonly bool _showChrome;
        private readonly bool _showAnnotations;

        private readonly int _width;
        private readonly int _height;
        /// <summary>
        /// Stored as given. The request neither opens nor disposes it.
        /// </summary>
        private readonly Stream _outputStream;
        private readonly long _lastModified;

        public RenderRequest(int requestId, string projectPath, string screen, string stateId, int keyFrameIndex, long lastModified, Stream outputStream,
            int width, int height, bool showChrome, bool showAnnotations)
        {
            _requestId = requestId;
            _projectPath = projectPath;
            _screen = screen;
            _stateId = stateId;
            _keyFrameIndex = keyFrameIndex;
            _width = width;
            _height = height;
            _outputStream = outputStream;
            _showChrome = showChrome;
            _showAnnotations = showAnnotations;
            _lastModified = lastModified;
        }

        public string Screen => _screen;

        public string StateId => _stateId;

        public Stream OutputStream => _outputStream;

        public string ProjectPath => _projectPath;

        public int RequestId => _requestId;
        
        public int KeyFrameIndex => _keyFrameIndex;

        public bool ShowChrome => _showChrome;

        public bool ShowAnnotations => _showAnnotations;

        /// <summary>
        /// The only mutable member. Any part holding the request can attach text to it after
        /// construction.
        /// </summary>
        public string Log { get; set; }

        public int Width => _width;

        public int Height => _height;

        public long LastModified => _lastModified;
    }
}
