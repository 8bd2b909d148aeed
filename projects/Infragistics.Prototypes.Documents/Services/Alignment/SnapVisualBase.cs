namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    using System.Windows;

    /// <summary>Exposes base members for a visual that provides alignment feedback to the user during a resize.</summary>
    public abstract class SnapVisualBase
    {
        #region Fields
        private readonly ISnapCanvas _canvas;
        #endregion // Fields

        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="SnapVisualBase"/> class.</summary>
        protected SnapVisualBase(ISnapCanvas canvas)
        {
            _canvas = canvas;
        }
        #endregion // Constructor

        #region Properties
        protected ISnapCanvas Canvas
        {
            get { return _canvas; }
        }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Divides by the zoom so that a measure in screen units becomes a canvas measure; at zoom
        /// 2, a measure of 4 becomes 2.0. A zoom of zero gives infinity.
        /// </summary>
        protected double ToHardMeasure(int measure)
        {
            return measure / Canvas.Zoom;
        }
        #endregion // Methods
    }
}
