using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Models.Data;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// Represents a base class to all cell multi action adorner providers implementation. It is responsible to display the desired <see cref="CellMultiActionAdorner&lt;T&gt;"/> on a cell.
    /// </summary>
    /// <typeparam name="T">The type of the adorner.</typeparam>
    /// <typeparam name="TAction">The type of the actions of the adorner.</typeparam>
    [UsesItemPolicy(typeof(Policies.DirectManipulationPolicy))]
    public abstract class CellMultiActionAdornerProvider<T, TAction> : AdornerProvider where T : CellMultiActionAdorner<TAction>
    {
        private readonly DesignerServices _services;
        /// <summary>
        /// A single adorner is created lazily and reused on every activation, so only one cell
        /// adorner exists per provider.
        /// </summary>
        private T _adorner;

        /// <summary>
        /// Creates the desired adorner type.
        /// </summary>
        /// <param name="services">The services of the designer.</param>
        protected abstract T CreateAdorner(DesignerServices services);

        /// <summary>
        /// Initializes a new instance of the <see cref="CellMultiActionAdornerProvider&lt;T,TAction&gt;"/> type.
        /// </summary>
        /// <param name="services">The services of the designer.</param>
        protected CellMultiActionAdornerProvider(DesignerServices services)
        {
            this._services = services;
        }

        /// <summary>
        /// Determine whether the provider should currently return an adorner for the specified position. 
        /// </summary>
        /// <param name="model"></param>
        /// <param name="visual"></param>
        public override void Activate(DataObject model, FrameworkElement visual)
        {
            // The collection is cleared first so the same adorner is never listed twice.
            Adorners.Clear();

            if (this._adorner == null)
            {
                this._adorner = CreateAdorner(this._services);
            }

            // The cell manager is fetched on each activation, so the adorner always uses the
            // current one.
            this._adorner.Configure(model, visual, _services.ControlDesignServices.CellManager);
            Adorners.Add(this._adorner);
        }
    }
}
