/*
 * Supplies the overlay for the container being edited. Each activation builds a fresh
 * ContainerEditAdorner, configures it with the model and visual, and makes it the provider's only
 * adorner. Deactivation clears the list and then runs the base deactivation.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners.ContainerResize
{
    #region Using Directives

    using System.Windows;
    using Infragistics.Designers;
    using Infragistics.Designers.Features;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
    using Infragistics.Prototypes.Documents.Views.Services;
    using DataObject = Infragistics.Models.Data.DataObject;

    #endregion

    /// <summary>
    /// Provides the adorner anchored to the container currently being edited.
    /// </summary>
    [UsesItemPolicyAttribute(typeof(EditingContainerPolicy))]
    public class ContainerEditAdornerProvider : AdornerProvider
    {
        private readonly ViewDesignerServices _services;

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="ContainerEditAdornerProvider"/> class.
        /// </summary>
        public ContainerEditAdornerProvider(ViewDesignerServices services)
        {
            _services = services;
        }

        #endregion // constructor

        #region Base Class Overrides

        /// <summary>
        /// A new adorner is created on every activation; this method only removes the previous one
        /// from the list and does not dispose it.
        /// </summary>
        public override void Activate(DataObject model, FrameworkElement visual)
        {
            var adorner = new ContainerEditAdorner(_services);
            adorner.Configure(model, visual);

            this.Adorners.Clear();
            this.Adorners.Add(adorner);

        }

        public override void Deactivate()
        {
            this.Adorners.Clear();
            base.Deactivate();
        }

        #endregion
    }
}
