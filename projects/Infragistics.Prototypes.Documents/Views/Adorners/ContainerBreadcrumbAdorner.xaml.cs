namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    using Infragistics.Prototypes.Documents.Views.Services;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
    using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
	using Infragistics.Prototypes.Documents.Adorners;

    /// <summary>
    /// Represents an adorner that is to be shown on a <see cref="Prototype"/>.
    /// </summary>
    public partial class ContainerBreadcrumbAdorner : BaseUserControlAdorner
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Null until the first UpdateRelativeProperties and reset on dispose, so a reused adorner
        /// rebuilds its trail.
        /// </summary>
        private List<ControlNameViewModel> _containerNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerBreadcrumbAdorner"/> class.
        /// </summary>
		/// <param name="services">The designer services instance.</param>
		public ContainerBreadcrumbAdorner(ViewDesignerServices services)
        {
            this.InitializeComponent();
            _services = services;
			this.SetZIndex(AdornerIndex.ContainerBreadcrumb);
		}

		private static readonly Infragistics.UX.Logging.ILog _Log = Infragistics.UX.Logging.LogFactory.GetLogger(typeof(ContainerBreadcrumbAdorner));

        public void ContainerClick(object sender, EventArgs args)
        {
            // Tag carries the entry's Control binding. Anything that is not a ViewElement is
            // ignored.
            var control = ((FrameworkElement)sender).Tag as Infragistics.Prototypes.Model.Views.ViewElement;
            if (control == null)
                return;

            _services.ContainerEditServices.EditContainer(control, ContainerEditSource.UserInteractive);
        }

        /// <summary>
        /// Updates the transformation of the <see cref="Infragistics.Models.Data.DataObject" /> being adorned to reflect the layout
        /// and rendering color mode of the adorned <see cref="Infragistics.Models.Data.DataObject" />.
        /// </summary>
        /// <param name="model">The <see cref="Infragistics.Models.Data.DataObject"/> being adorned.</param>
        /// <param name="visual">The visual of the <see cref="Infragistics.Models.Data.DataObject"/> being adorned.</param>
        public override void UpdateRelativeProperties(Infragistics.Models.Data.DataObject model, FrameworkElement visual)
        {
            if (this._containerNames == null)
            {
                // Each root container's editing object is cast to Control. Any other type throws
                // InvalidCastException here.
                this._containerNames = _services.ContainerEditServices.BreadcrumbRootContainers.Select(rc => _services.ControlInitializingServices.GetControlNameViewModel((Infragistics.Prototypes.Model.Views.Control)rc.Container.EditingObject)).ToList();
				// Bound here and unbound in OnAdornerDisposed. Both sides must stay paired.
				_containerNames.ForEach(v => v.Bind());
                // IsLast marks the final entry in the list.
                var entries = _containerNames.Select(cn => new BreadcrumbAdornerItem()
                    {
                        ControlName = cn.ControlName,
                        Control = cn.Control,
                        IsLast = _containerNames.IndexOf(cn) == _containerNames.Count - 1
                    }).ToList();

                this.Breadcrumb.ItemsSource = entries;
            }

            // Collapsed when there are no containers to show. Only the top position is set; the
            // left is left untouched.
            this.Visibility = (_containerNames.Count == 0) ? Visibility.Collapsed : Visibility.Visible;
            Canvas.SetTop(this, 13);
        }

		protected override void OnAdornerDisposed()
		{
			if (_containerNames == null)
				return;
			foreach (var n in _containerNames)
				n.Unbind();
			_containerNames = null;
		}

		private void ExitContainerEditClick(object sender, RoutedEventArgs e)
        {
            // The close button goes back to the first container, not to the previous one.
            _services.ContainerEditServices.EditFirstContainer(ContainerEditSource.UserInteractive);
        }
    }
}
