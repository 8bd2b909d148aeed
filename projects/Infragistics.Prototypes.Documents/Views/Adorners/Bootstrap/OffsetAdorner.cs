/*
 * Labels a Bootstrap column or control with its offset. It draws the text "Offset: n" to the left
 * of the element, centred vertically, and a horizontal line running left toward the distance the
 * offset spans at the current zoom. The owning BootstrapContainer comes from the model, or else
 * from the parent control's visual. The adorner collapses when the offset is zero or less.
 * UpdateRelativeProperties sets IsCell for Column models, and IsCell changes how that span width
 * is calculated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Bootstrap;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class OffsetAdorner : BaseControlAdorner
    {
        public static readonly DependencyProperty IsCellProperty = DependencyProperty.Register("IsCell", typeof(bool), typeof(OffsetAdorner), new PropertyMetadata(false));

        private TextBlock _offsetText;
        private FrameworkElement _offsetLabel;
        private Line _offsetLine;

        public OffsetAdorner(DesignerServices services) : base(services, false)
        {
            IsHitTestVisible = false;
            // Placed one layer above the selection adorners.
            SetZIndex(AdornerIndex.SelectionLayer + 1);
        }

        public bool IsCell
        {
            get { return (bool)GetValue(IsCellProperty); }
            set { SetValue(IsCellProperty, value); }
        }

        /// <summary>
        /// Looked up again on each access, and UpdateOffset reads it twice.
        /// </summary>
        private BootstrapContainer BootstrapParent
        {
            get
            {
				BootstrapContainer container = AdornedModel.TopFromModel(Services.ToVisual);
                if (container == null)
                {
                    container = Services.ToVisual(((Infragistics.Prototypes.Model.Views.Control)AdornedModel).ParentControl).FromScrollableContainer();
                }
                return container;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _offsetText = GetTemplateChild("OffsetText") as TextBlock;
            _offsetLabel = GetTemplateChild("OffsetLabel") as FrameworkElement;
            _offsetLine = GetTemplateChild("OffsetLine") as Line;
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            IsCell = model is Model.Views.Controls.Bootstrap.Column;

            UpdateOffset();
        }

        private void UpdateOffset()
        {
            var offset = this.BootstrapParent.GetActualOffset(this.AdornedVisual);
            if (offset <= 0)
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            Visibility = Visibility.Visible;

            var zoom = Services.ViewportServices.Zoom / 100;

            var modelBounds = Services.Tree.GetBounds(AdornedModel);
            var adornerBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelBounds);

            // The adorner sits at the element's top-left corner, so the child coordinates below
            // are relative to the element and negative values lie to its left.
            Canvas.SetLeft(this, adornerBounds.X);
            Canvas.SetTop(this, adornerBounds.Y);

            _offsetText.Text = String.Format("Offset: {0}", offset);

            // Measuring against unbounded space gives the label's natural size before any layout
            // pass.
            _offsetLabel.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            // Example: an element 100 high and a label 20 high give a label top of 40, truncated
            // to whole pixels.
            Canvas.SetTop(_offsetLabel, (Int32)((adornerBounds.Height - _offsetLabel.DesiredSize.Height) / 2d));
            // The label's right edge ends 8 pixels left of the element; a label 50 wide starts at
            // -58.
            Canvas.SetLeft(_offsetLabel, -8 - (Int32)_offsetLabel.DesiredSize.Width);

            _offsetLine.Y1 = _offsetLine.Y2 = adornerBounds.Height / 2d;
            // The line starts at the offset's span width scaled by zoom; IsCell negated is passed
            // for both flags.
            _offsetLine.X1 = -this.BootstrapParent.CalculateWidth(offset, !this.IsCell, !this.IsCell) * zoom;
            _offsetLine.X2 = -12d - _offsetLabel.DesiredSize.Width;
            // The line is hidden when it would be shorter than 10 pixels. Example: label width 50
            // gives X2=-62; a span of 60 gives X1=-60 and -50>-62 hides it, while a span of 100
            // gives -90 and keeps it visible.
            _offsetLine.Visibility = (_offsetLine.X1 + 10 > _offsetLine.X2) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
