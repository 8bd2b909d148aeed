using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Mouse selection adorner
    /// </summary>
    public partial class MouseSelectionAdorner : UserControl, IAdorner, IReportableElement
    {
        /// <summary>
        /// Rubber-band overlay. The rectangle spans from the press point to the current pointer, in
        /// either direction.
        /// </summary>
        private FrameworkElement _modelVisual;
        private DataObject _model;
        private bool _active;
        private double _initialX;
        private double _initialY;

        /// <summary>
        /// Initialize new instance of <see cref="MouseSelectionAdorner"/>.
        /// </summary>
        public MouseSelectionAdorner()
        {
            InitializeComponent();
            Tasks = new List<Task>();
        }

        /// <summary>
        /// Gets the visual of current adorner.
        /// </summary>
        /// <value>The visual of current adorner.</value>
        public FrameworkElement Visual
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets enabled tasks list for current adorner.
        /// </summary>
        /// <value>The list of enabled tasks for adorner.</value>
        public IList<Task> Tasks
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the model which current adorner adorns.
        /// </summary>
        /// <value>The model which adorned by current adorner.</value>
        public DataObject AdornedModel
        {
            get { return _model; }
        }

        /// <summary>
        /// Gets the visual of the adorned element.
        /// </summary>
        /// <value>The visual of the adorned element.</value>
        public FrameworkElement AdornedVisual
        {
            get { return _modelVisual; }
        }

        /// <summary>
        /// Gets Z-index position of the adorner.
        /// </summary>
        /// <value>Z-index position of the adorner.</value>
        public int ZIndex
        {
            get { return 0; }
        }

        /// <summary>Configures a new adorner.</summary>
        /// <remarks>Adorners are not added to the adorner layer until configured.</remarks>
        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            _modelVisual = adornedVisual;
            _model = adornedModel;
        }

        /// <summary>Returns adorner dimensions from mouse position.</summary>
        public Rect GetTranslatedDimensions(Point origin)
        {
            double left = Canvas.GetLeft(Rectangle);
            // Picks the edge for origin. If the start lies at or left of the rectangle, origin is
            // the left edge; otherwise origin is the right edge and the width is subtracted.
            left = _initialX <= left ? origin.X : origin.X - Rectangle.Width;
            double top = Canvas.GetTop(Rectangle);
            top = _initialY <= top ? origin.Y : origin.Y - Rectangle.Height;
            return new Rect(left, top, Rectangle.Width, Rectangle.Height);
        }

        /// <summary>
        /// Deactivates the custom adorner and changes its size to 0 so that to stop it from reporting dimensions.
        /// </summary>
        public void Deactivate()
        {
            _active = false;
            // Zero size means a deactivated adorner reports no selection area.
            Rectangle.Width = 0;
            Rectangle.Height = 0;
        }

        /// <summary>
        /// Activates the adorner and sets the initial mouse position.
        /// </summary>
        /// <param name="position">The position of the mouse.</param>
        public void Activate(Point position)
        {
            // Repeated activation keeps the first anchor, so it stays fixed during the drag.
            if (_active)
            {
                return;
            }

            _active = true;
            _initialX = position.X;
            _initialY = position.Y;
        }

        /// <summary>
        /// Changes the dimensions of the mouse selection adorner to be used by the designer to decide which objects were selected.
        /// </summary>
        /// <param name="position">The current mouse position.</param>
        public void UpdatePosition(Point position)
        {
            // Abs and Min normalise drags up or to the left. Start (50,50) and current (20,80)
            // give left 20, top 50 and a 30×30 rectangle.
            Rectangle.Width = Math.Abs(position.X - _initialX);
            Rectangle.Height = Math.Abs(position.Y - _initialY);
            Canvas.SetLeft(Rectangle, Math.Min(_initialX, position.X));
            Canvas.SetTop(Rectangle, Math.Min(_initialY, position.Y));
        }

        /// <summary>
        /// Was introduced to support interface, no actions performed.
        /// </summary>
        public void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {

        }

        /// <summary>
        /// Was introduced to support interface, no actions performed.
        /// </summary>
        public void ElementUnloaded(DataObject model, FrameworkElement visual)
        {

        }

        /// <summary>
        /// Was introduced to support interface, no actions performed.
        /// </summary>
        public void InitializeVisual(IContainerServices containerServices)
        {
        }

        /// <summary>
        /// Was introduced to support interface, no actions performed.
        /// </summary>
        public bool InitializePosition(IAdornerLayer layer)
        {
            // Always false: this adorner sets no position of its own here.
            return false;
        }

        /// <summary>
        /// Was introduced to support interface, no actions performed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
