/*
 * Places a placeholder over the adorned visual. Each update maps the visual's full area into
 * adorner-layer coordinates, caps the placeholder at 150 × 55, centers it inside that area and
 * reports the change.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using System;
using System.Windows;
using Canvas = System.Windows.Controls.Canvas;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class EmptyContainerAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// The placeholder is at most 150 × 55 and shrinks to fit a smaller container.
        /// </summary>
        private const int DefaultWidth = 150;
        private const int DefaultHeight = 55;

        public EmptyContainerAdorner()
        {
            InitializeComponent();
        }
        #region Overrides

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // The rectangle starts at (0, 0) and has the visual's actual size, so the transform
            // gives the visual's whole area in adorner-layer coordinates.
            Rect bounds = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual).TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));
            Rect position = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);

            if (bounds == position)
            {
                return;
            }

            // The placeholder is centered in the container. Example: a 100 × 200 container at (10,
            // 10) gives 100 × 55 at left 10, top 82.5.
            Height = Math.Min(DefaultHeight, bounds.Height);
            Width = Math.Min(DefaultWidth, bounds.Width);

            // Height and Width are set first because these offsets use the capped values.
            Canvas.SetTop(this, bounds.Y + (bounds.Height - Height) / 2);
            Canvas.SetLeft(this, bounds.X + (bounds.Width - Width) / 2);

            // The event receives the placeholder's previous rectangle and the visual's transformed
            // bounds.
            NotifyBoundsChanged(position, bounds);
        }

        #endregion
    }
}
