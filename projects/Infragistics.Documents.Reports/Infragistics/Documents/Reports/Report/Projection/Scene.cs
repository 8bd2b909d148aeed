/*
 * A mutable rectangle given by left, top, width and height. Site reads a composition's Scene for
 * the available width, and ImageArea adds the scene offset to its view origin when placing the
 * image.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection
{
    internal class Scene
    {       
        private float _left;
        private float _top;
        private float _width;
        private float _height;

        /// <summary>
        /// The parameterless constructor leaves every side at zero.
        /// </summary>
        public Scene()
        {
        }

        public Scene(float left, float top, float width, float height)
        {
            _left = left;
            _top = top;
            _width = width;
            _height = height;
        }

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public float Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public float Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }
    }
}
