using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Prototypes.Documents.Policies;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Provides a mouse selection adorner for the mouse selection tool to allow it to function.
    /// </summary>
    [UsesItemPolicy(typeof(MouseSelectionToolActivePolicy))]
    public class MouseSelectionAdornerProvider : AdornerProvider
    {
        /// <summary>
        /// Services used to find the model root and its visual, which the adorner is attached to.
        /// </summary>
        private readonly DesignerServices _services;

        /// <summary>
        /// Initializes a new instance of the MouseSelectionAdornerProvider class.
        /// </summary>
        /// <param name="services"><see cref="DesignerServices"/> instance to be used during lifetime of mouse selection tool.</param>
        public MouseSelectionAdornerProvider(DesignerServices services)
        {
            MouseSelectionAdorner = new MouseSelectionAdorner();
            _services = services;
        }

        /// <summary>
        /// Gets the reference to the mouse selection adorner.
        /// </summary>
        /// <value>The reference to the mouse selection adorner to be used by the designer tool.</value>
        public MouseSelectionAdorner MouseSelectionAdorner { get; private set; }

        /// <summary>
        /// Called when activating the provider.
        /// </summary>
        /// <param name="model">The root model.</param>
        /// <param name="visual">The visual of the root model.</param>
        public override void Activate(Models.Data.DataObject model, FrameworkElement visual)
        {
            // Cleared first so repeated activation never adds the same adorner twice. It always
            // adorns the model root and ignores the arguments.
            Adorners.Clear();
            MouseSelectionAdorner.Configure(_services.ModelRoot, _services.ToVisual(_services.ModelRoot));
            Adorners.Add(MouseSelectionAdorner);
        }

        /// <summary>
        /// Deativates the adorner.
        /// </summary>
        public override void Deactivate()
        {
            // The adorner stays in the collection; it only shrinks to zero size.
            MouseSelectionAdorner.Deactivate();
        }
    }
}
