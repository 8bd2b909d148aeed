using System.Windows;
using System.Windows.Controls;


namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// Represents a presentation layer that shows a collection of
    /// <see cref="ViewDesignerNotice" />s.
    /// </summary>
    public class ViewDesignerNoticesLayer : ItemsControl
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ViewDesignerNoticesLayer" /> class.
        /// </summary>
        public ViewDesignerNoticesLayer() : base()
        {
            // Points at this type so the default style registered for it applies instead of the
            // plain ItemsControl style.
            DefaultStyleKey = typeof(ViewDesignerNoticesLayer);
        }
    }
}
