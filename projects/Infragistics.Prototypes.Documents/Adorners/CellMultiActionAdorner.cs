using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Views;
using Panel = System.Windows.Controls.Panel;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// A multi action adorner for adorning a <see cref="ICellManager"/>.
    /// </summary>
    /// <typeparam name="T">The type of the actions.</typeparam>
    public abstract class CellMultiActionAdorner<T> : MultiActionAdorner<T>
    {
        private ICellManager _cellManager;
        private ICell _cell;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellMultiActionAdorner&lt;T&gt;"/> type.
        /// </summary>
        /// <param name="services"></param>
        protected CellMultiActionAdorner(DesignerServices services) : base(services)
        {
        }

        /// <summary>
        /// The underlying model changes. Returns the current selected <see cref="Control"/> in the current screen.
        /// </summary>
        public override DataObject TargetModel
        {
            // Reports the control selected in the cell manager, unwrapped from its content item,
            // rather than the adorned model.
            get { return GetSelectedControl(); }
        }

        /// <summary>
        /// The layout root.
        /// </summary>
        internal Panel LayoutRoot
        {
            get;
            private set;
        }

        /// <summary>
        /// The cell adorner.
        /// </summary>
        internal Panel CellAdorner
        {
            get;
            private set;
        }

        /// <summary>
        /// The cell manager
        /// </summary>
        protected ICellManager CellManager
        {
            get { return this._cellManager; }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="FrameworkElement.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must supply both parts as Panels. A missing LayoutRoot makes
            // UpdateRelativeProperties throw, while a missing CellAdorner just turns the visual
            // updates off.
            LayoutRoot = (Panel)GetTemplateChild("LayoutRoot");
            CellAdorner = (Panel)GetTemplateChild("CellAdorner");
        }

        /// <summary>
        /// Configures the adorner with the main model and its visual.
        /// </summary>
        /// <param name="adornedModel">The model that is being adorned.</param>
        /// <param name="adornedVisual">The visual element of the model.</param>
        /// <param name="cellManager">The manager of the adorned cells.</param>
        public virtual void Configure(DataObject adornedModel, FrameworkElement adornedVisual, ICellManager cellManager)
        {
            base.Configure(adornedModel,adornedVisual);
            this._cellManager = cellManager;
        }

        /// <summary>
        /// Called whenever the model's ViewModel or bounds have changed.
        /// </summary>
        /// <param name="model">The model which has changed.</param>
        /// <param name="visual">The model's visual element.</param>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Rect modelBounds = Services.Tree.GetBounds(AdornedModel);
            // An empty Rect means the model has no layout yet, so the adorner keeps its previous
            // position.
            if (modelBounds.IsEmpty) return;

            Rect oldBounds = GetAdornerBounds();
            Rect newBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelBounds);

            if (newBounds != oldBounds)
            {
                Canvas.SetLeft(this, newBounds.X);
                Canvas.SetTop(this, newBounds.Y);

                Width = newBounds.Width;
                Height = newBounds.Height;

                LayoutRoot.Visibility = Visibility.Visible;

                if (newBounds.Width != oldBounds.Width || newBounds.Height != oldBounds.Height)
                {
                    // A NaN size skips both the cell update and the bounds notification, so the
                    // cached bounds stay old and the next call retries.
                    if (double.IsNaN(newBounds.Width) || double.IsNaN(newBounds.Height))
                        return;

                    UpdateVisualState(false);
                }

                NotifyBoundsChanged(oldBounds, newBounds);
            }
        }

        /// <summary>
        /// Called whenever the adorner instance has been created by a container.
        /// </summary>
        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            // These subscriptions are paired with the removals in OnAdornerDisposed. Since
            // OnAdornerCreated runs on every InitializeVisual, repeated initialisation adds
            // duplicate handlers.
            this.Services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
            this.Services.InteractiveOperationsServices.OperationBegan += OnOperationBegan;
            this.Services.InteractiveOperationsServices.OperationEnded += OnOperationEnded;
        }

        /// <summary>
        /// Called whenever the adorner has been positioned on an adorner layer.
        /// </summary>
        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();

            Visibility = Visibility.Visible;
            // The cell is looked up again each time the adorner is loaded, because the current
            // cell may have changed since the adorner was last used.
            UpdateCell();
        }

        /// <summary>
        /// Called whenever the adorner has been disposed. Use this method to remove any subscriptions.
        /// </summary>
        protected override void OnAdornerDisposed()
        {
            this.Services.InteractiveOperationsServices.OperationBegan -= OnOperationBegan;
            this.Services.InteractiveOperationsServices.OperationEnded -= OnOperationEnded;
            this.Services.ViewportServices.ViewportChanged -= ViewportServicesViewportChanged;

            // The cell subscription is dropped so a disposed adorner is no longer updated when the
            // cell moves.
            if (this._cell != null)
            {
                this._cell.BoundsChanged -= CellBoundsChanged;
            }

            base.OnAdornerDisposed();
        }

        /// <summary>
        /// Sets the visual state of the cell adorner.
        /// </summary>
        /// <param name="cellBounds">The cell bounds which should be used for the visual modification of the adorner.</param>
        protected virtual void UpdateVisualState(Rect cellBounds)
        {
        }

        private void UpdateVisualState(bool updateParentVisuals)
        {
            if (CellAdorner != null)
            {
                if (TargetModel == null)
                {
                    CellAdorner.Visibility = Visibility.Collapsed;
                    return;
                }

                CellAdorner.Visibility = Visibility.Visible;

                // The cell bounds are in unzoomed units and are scaled here. For example, Left 40
                // at a zoom of 150 gives 60.
                double zoom = Services.ViewportServices.Zoom / 100;
                // Assumes _cell is set whenever a control is selected; a null cell throws here.
                Rect transformedBounds = new Rect(_cell.Bounds.Left * zoom, _cell.Bounds.Top * zoom, _cell.Bounds.Width * zoom, _cell.Bounds.Height * zoom);
                Canvas.SetLeft(CellAdorner, transformedBounds.Left);
                Canvas.SetTop(CellAdorner, transformedBounds.Top);

                UpdateVisualState(transformedBounds);

                if (updateParentVisuals)
                {
                    // Only cell or zoom changes push an update to the adorned model. A resize
                    // coming from the adorned model itself passes false, which avoids a feedback
                    // loop.
                    Services.NotifyChangesServices.Update(AdornedModel);
                }
            }
        }

        private DataObject GetSelectedControl()
        {
            DataObject control = this._cellManager != null ? _cellManager.GetSelectedControl() : null;
            if (control != null)
            {
                // Selected items that wrap content are unwrapped, so actions apply to the inner
                // model.
                IContentItem cellData = control as IContentItem;
                if (cellData != null)
                    return cellData.Content;
            }
            return control;
        }

        protected virtual void OnOperationBegan(object sender, System.EventArgs e)
        {
            // The adorner is hidden while an interactive operation runs, so it does not sit over
            // the element being changed.
            Visibility = Visibility.Collapsed;
        }

        private void OnOperationEnded(object sender, System.EventArgs e)
        {
            Visibility = Visibility.Visible;
        }

        private void UpdateCell()
        {
            // The handler is detached from the previous cell first, so a reused adorner does not
            // follow two cells at once.
            if (this._cell != null)
                this._cell.BoundsChanged -= CellBoundsChanged;

            this._cell = this._cellManager.GetCurrentCell();

            if (this._cell != null)
                this._cell.BoundsChanged += CellBoundsChanged;
        }

        private void CellBoundsChanged(object sender, System.EventArgs e)
        {
            UpdateVisualState(true);
        }

        private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // Viewport changes that only pan leave the zoom equal, so they need no cell update.
            if (e.NewZoom != e.OldZoom)
                UpdateVisualState(true);
        }
    }
}
