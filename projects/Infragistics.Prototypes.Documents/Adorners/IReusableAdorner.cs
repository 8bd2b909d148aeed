using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// An adorner that a provider keeps in a pool: configured for a model each time it is handed
    /// out, and given back to its provider when disposed.
    /// </summary>
    public interface IReusableAdorner : IAdorner
    {
        void Configure(DataObject adornedModel, FrameworkElement adornedVisual);

        void SetZIndex(AdornerIndex index);
    }
}
