using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Features
{
    /// <summary>
    /// A feature provider that puts adorners on the adorner layer for a model. The feature manager
    /// activates it with the model and its view, adds the adorners it then holds to the layer, and
    /// deactivates it once those adorners have left the layer.
    /// </summary>
    public abstract class AdornerProvider : FeatureProvider
    {
        protected AdornerProvider()
        {
            Adorners = new List<IAdorner>();
        }

        /// <summary>
        /// Called with the model and its view before the adorners are added to the layer.
        /// Subclasses fill <see cref="Adorners"/> here.
        /// </summary>
        public virtual void Activate(DataObject model, FrameworkElement visual)
        {
        }

        /// <summary>
        /// Called after the adorners have been removed from the layer.
        /// </summary>
        public virtual void Deactivate()
        {
        }

        public IList<IAdorner> Adorners { get; private set; }
    }
}
