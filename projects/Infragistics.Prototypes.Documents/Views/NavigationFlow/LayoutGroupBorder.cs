/*
 * View model for a rectangle drawn around a group in the navigation flow. It stores unscaled
 * coordinates and reports them multiplied by the current scale. Translate shifts the stored
 * origin, and Zoom only swaps the scale factor. Both raise change notifications for the derived
 * properties so bindings refresh.
 */
using Infragistics.Prototypes.Documents.Views.ToolBars.States;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    public class LayoutGroupBorder : Extensions.ViewModelBase, INavigationFlowItem
    {
        private int _x;
        private int _y;
        private int _width;
        private int _height;
        private bool _isVisible = true;
        /// <summary>
        /// Multiplier applied by every position and size getter; stored values themselves stay
        /// unscaled.
        /// </summary>
        private double _scale = 1;

        public LayoutGroupBorder(double scale)
        {
            _scale = scale;
        }

        public int X
        {
            // Example: a stored _x of 10 at scale 1.5 reads as 15; fractional results are
            // truncated toward zero.
            get { return (int)(_x * _scale); }
            set { SetValue(ref _x, value, "X"); }
        }

        public int Y
        {
            get { return (int)(_y*_scale); }
            set { SetValue(ref _y, value, "Y"); }
        }

        public int Width
        {
            get { return (int)(_width*_scale); }
            set { SetValue(ref _width, value, "Width"); }
        }

        public int Height
        {
            get { return (int)(_height*_scale); }
            set { SetValue(ref _height, value, "Height"); }
        }

        /// <summary>
        /// Derived from the scaled X and Width, so it has no field of its own.
        /// </summary>
        public int EndX
        {
            get { return X + Width; }
            set { Width = value - X; }
        }

        public int EndY
        {
            get { return Y + Height; }
            set { Height = value - Y; }
        }

        public int ZIndex { get { return 0; } }

        public bool IsVisible 
        {
            get { return _isVisible; }
            set { SetValue(ref _isVisible, value, "IsVisible"); } 
        }

        /// <summary>
        /// The backing fields are changed directly, so the notifications for the affected
        /// properties are raised here explicitly.
        /// </summary>
        public void Translate(int deltaX, int deltaY)
        {
            // _x and _y move while width and height stay, so EndX and EndY shift with them.
            _x += deltaX;
            _y += deltaY;
            RaisePropertyChanged("X", "Y", "EndX", "EndY");
        }

        /// <summary>
        /// Nothing stored changes except the factor, yet every scaled getter now returns a new
        /// value, hence the full list of notifications.
        /// </summary>
        public void Zoom(double scale)
        {
            _scale = scale;
            RaisePropertyChanged("X", "Y", "EndX", "EndY", "Width", "Height");
        }

        /// <summary>
        /// Built from the scaled values, so the bounds follow the current zoom.
        /// </summary>
        public System.Windows.Rect GetBounds()
        {
            return new System.Windows.Rect(X, Y, Width, Height);
        }

        void IFlowItem.Bind()
        {
            base.Bind();
        }

        void IFlowItem.Unbind()
        {
            base.Unbind();
        }

        public void Dispose()
        {
            
        }
    }
}
