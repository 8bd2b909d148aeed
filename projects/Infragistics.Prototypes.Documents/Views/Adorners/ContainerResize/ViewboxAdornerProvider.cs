/*
 * Supplies the Viewbox adorner for views under the scrollable-container edit policy, creating one
 * adorner on first activation and reusing it, reconfigured for each model and visual.
 */
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;

namespace Infragistics.Prototypes.Documents.Views.Adorners.ContainerResize
{
    /// <summary>
    /// The attribute names ScrollableContainerEditPolicy as the item policy this provider uses.
    /// </summary>
    [UsesItemPolicy(typeof(ScrollableContainerEditPolicy))]
    public class ViewboxAdornerProvider : AdornerProvider
    {
        private readonly Services.ViewDesignerServices _services;
        private ViewboxAdorner _adorner;

        public ViewboxAdornerProvider(Services.ViewDesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// Clearing before adding keeps the single adorner in the list once, however often Activate
        /// is called.
        /// </summary>
        public override void Activate(Infragistics.Models.Data.DataObject model, System.Windows.FrameworkElement visual)
        {
            if (_adorner == null)
            {
                _adorner = new ViewboxAdorner(_services);
            }

            _adorner.Configure(model, visual);
            Adorners.Clear();
            Adorners.Add(_adorner);
        }

        /// <summary>
        /// Removes the adorner but keeps the instance for the next activation.
        /// </summary>
        public override void Deactivate()
        {
            Adorners.Clear();
            base.Deactivate();
        }
    }
}
