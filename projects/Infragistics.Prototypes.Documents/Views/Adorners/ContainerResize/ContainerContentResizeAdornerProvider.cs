namespace Infragistics.Prototypes.Documents.Views.Adorners.ContainerResize
{
    #region Using Directives
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Designers;
    using Infragistics.Designers.Features;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Adorners;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using DataObject = Infragistics.Models.Data.DataObject;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

    #endregion // Using Directives

    /// <summary>
    /// Provides a <see cref="ContainerContentResizeAdorner"/> for the visual and model that it is attached to.
    /// </summary>
    [UsesItemPolicy(typeof(ScrollableContainerEditPolicy))]
    public class ContainerContentResizeAdornerProvider : AdornerProvider
    {
        #region Local Members
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// A single adorner is created on first use and then reused by every later activation.
        /// </summary>
        private ContainerContentResizeAdorner _adorner;
        #endregion //Local Members

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="ContainerContentResizeAdornerProvider"/> class.
        /// </summary>
        public ContainerContentResizeAdornerProvider(ViewDesignerServices services)
        {
            _services = services;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Method creating and configuring the adorner  with the appropriate instance of <see cref="DataObject"/> and <see cref="FrameworkElement"/>.
        /// </summary>
        public override void Activate(DataObject model, FrameworkElement visual)
        {
            if (this._adorner == null)
            {
                this._adorner = new ContainerContentResizeAdorner(this._services);
            }

            // Reconfigures the cached adorner for the new model and visual.
            this._adorner.Configure(model, visual);

            // Clearing before adding keeps exactly one adorner in the collection when Activate
            // runs again without a Deactivate in between.
            this.Adorners.Clear();
            this.Adorners.Add(this._adorner);
        }

        /// <summary>
        /// Method deactivating the adorner.
        /// </summary>
        public override void Deactivate()
        {
            // The cached adorner is only removed from the collection. It is kept for the next
            // Activate.
            this.Adorners.Clear();
            base.Deactivate();
        }
        #endregion //Public Methods
    }
}
