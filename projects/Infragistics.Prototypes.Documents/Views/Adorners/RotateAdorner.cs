using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// The frame RotateAdornerProvider keeps on the single selected polyline while
    /// RotateAdornerPolicy is enabled (point editing disables it); it follows the polyline's
    /// bounds.
    /// </summary>
    public class RotateAdorner : BaseControlAdorner
    {
        public RotateAdorner(RotateAdornerProvider provider, ViewDesignerServices services)
            : base(provider)
        {
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Rect bounds = Services.Tree.GetBounds(model);
            if (bounds.IsEmpty)
                return;
            Rect newBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(bounds);
            Canvas.SetLeft(this, newBounds.X);
            Canvas.SetTop(this, newBounds.Y);
            Width = newBounds.Width;
            Height = newBounds.Height;
        }
    }
}
