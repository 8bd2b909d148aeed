/*
 * Draws an overlay around the container being edited and fades everything outside it. Configure
 * fades the siblings of the container and of each of its ancestors, records the container's
 * children, and subscribes to transaction endings and to visual-tree additions and removals.
 * Disposal unsubscribes and restores the faded elements. After each transaction, new children are
 * unfaded and children that left the container are faded. Elements added to the visual tree are
 * faded or unfaded according to how they relate to the editing object. UpdateAdorner sizes a
 * background panel to the root visual and sets its border thickness so that only the container's
 * rectangle lies inside the border.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners.ContainerResize
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Infragistics.Designers;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Transactions;
    using Infragistics.Prototypes.Documents.Adorners;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
    using Control = Infragistics.Prototypes.Model.Views.Control;
    using Panel = Infragistics.Prototypes.Model.Views.Panel;
    using DataObject = Infragistics.Models.Data.DataObject;

    #endregion

    /// <summary>
    /// Adorner that displays an overlay over the current container being edited. 
    /// </summary>
    public partial class ContainerEditAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Opacity of the white mask that faded elements get; a mask of opacity 1 restores them.
        /// </summary>
        private const double FadeOpacity = 0.3;

        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Children known to be in the container; after each transaction it is compared with the
        /// live children to find additions and removals.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<Control> _opacityUpdatedContainerChildren = new System.Collections.Generic.HashSet<Control>();
        /// <summary>
        /// Elements currently masked. The Add result in FadeElement keeps an element from being
        /// faded twice, and disposal unfades what is left here.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<ViewElement> _fadedElementsVisuals = new System.Collections.Generic.HashSet<ViewElement>();

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="ContainerEditAdorner"/> class.
        /// </summary>
        public ContainerEditAdorner(ViewDesignerServices services)
            : base(services, false)
        {
            _services = services;
            InitializeComponent();
        }

        #endregion // constructor

        #region Properties

        /// <summary>
        /// Area inside the panel's border, which is the container's rectangle in panel coordinates.
        /// For example, a 1000x800 panel with border 100 left, 50 top, 300 right and 250 bottom
        /// gives Rect(100, 50, 600, 500).
        /// </summary>
        internal Rect InnerAdornerBounds
        {
            get
            {
                var margin = this.BackgroundPanel.BorderThickness;
                return new Rect(
                    margin.Left,
                    margin.Top,
                    this.BackgroundPanel.ActualWidth - (margin.Left + margin.Right),
                    this.BackgroundPanel.ActualHeight - (margin.Top + margin.Bottom));
            }
        }

        /// <summary>
        /// Groups always get the overlay; other models get it only in the collapsed-column case.
        /// </summary>
        private bool DisplayOverlay
        {
            get
            {
                if (this.AdornedModel is Group)
                {
                    return true;
                }

                return this.DisplayOverlayWithoutContent;
            }
        }

        /// <summary>
        /// True only for a Column whose visual, or any visual ancestor, is collapsed; UpdateAdorner
        /// then fills the whole panel with a color instead of leaving a cutout.
        /// </summary>
        private bool DisplayOverlayWithoutContent
        {
            get
            {
                if (this.AdornedModel is Column &&
                   (this.AdornedVisual.Visibility == Visibility.Collapsed ||
                    this.AdornedVisual.GetVisualAncestors().Any(va => va.Visibility == Visibility.Collapsed)))
                {
                    return true;
                }

                return false;
            }
        }
        #endregion

        #region Base Class Overrides

        /// <summary>
        /// adornedModel must be a Panel, or the cast throws. The event subscriptions made here are
        /// released in OnAdornerDisposed.
        /// </summary>
        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);

            var container = (Panel)adornedModel;
            // Starts at the container's tree node; siblings at every level up are faded, while the
            // container's own descendants are left untouched.
            this.FadeAncestorsAndSiblings(_services.Tree.Find(container));

            foreach (var child in container.Children)
            {
                this._opacityUpdatedContainerChildren.Add(child);
            }

            this._services.UndoRedoServices.Ended += TransactionEnded;
            this._services.ModelViewServices.ModelAddedToVisualTree += ModelAddedToVisualTree;
            this._services.ModelViewServices.ModelRemovedFromVisualTree += ModelRemovedFromVisualTree;
        }

        /// <summary>
        /// Ignores its arguments and recomputes the overlay from the adorned model.
        /// </summary>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            this.UpdateAdorner();
        }

        protected override void OnAdornerDisposed()
        {
            this._services.UndoRedoServices.Ended -= TransactionEnded;
            this._services.ModelViewServices.ModelAddedToVisualTree -= ModelAddedToVisualTree;
            this._services.ModelViewServices.ModelRemovedFromVisualTree -= ModelRemovedFromVisualTree;

            // ToList takes a copy because UnfadeElement removes entries from the set during the
            // loop.
            foreach (var faded in this._fadedElementsVisuals.ToList())
            {
                this.UnfadeElement(faded);
            }

            this._opacityUpdatedContainerChildren.Clear();

            base.OnAdornerDisposed();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Drops removed elements from the faded set so that disposal won't touch them; their masks
        /// are left as they are.
        /// </summary>
        private void ModelRemovedFromVisualTree(object sender, Designers.Layers.RenderedViewEventArgs e)
        {
            var removedViewElement = e.DataObject as ViewElement;
            if (removedViewElement != null)
            {
                this._fadedElementsVisuals.Remove(removedViewElement);
            }
        }

        /// <summary>
        /// c is the editing object. An added element outside its ancestor chain and subtree is
        /// faded unless an already faded ancestor covers it. Faded descendants of the added element
        /// are then unfaded, so the fade is held only by the outermost element. Free-floating
        /// elements are skipped first.
        /// </summary>
        private void ModelAddedToVisualTree(object sender, Designers.Layers.RenderedViewEventArgs e)
        {
            var c = this._services.ContainerEditServices.EditingObject;
            var addedViewElement = (ViewElement)e.DataObject;

            // If the added element has no parent it is free floating 
            // if we add it to the adorner we run into infinite loop
            if (addedViewElement.ParentElement == null)
            {
                return;
            }

            // True when the added element is inside the editing object or on its ancestor chain.
            var isDescendant = c.IsAncestorOf(addedViewElement) || addedViewElement.IsAncestorOf(c);
            if (!isDescendant)
            {
                if (!this._fadedElementsVisuals.Any(faded => faded.IsAncestorOf(addedViewElement)))
                {
                    this.FadeElement(addedViewElement);
                }

                foreach (var element in this._fadedElementsVisuals.Where(faded => addedViewElement.IsAncestorOf(faded)).ToList())
                {
                    this.UnfadeElement(element);
                }
            }
            else
            {
                // Only descendants of the editing object are unfaded; an ancestor of it keeps its
                // current state.
                var visual = e.DataObject as ViewElement;
                if (visual != null && c.IsAncestorOf(visual))
                {
                    this.UnfadeElement(visual);
                }
            }
        }

        /// <summary>
        /// Each level fades the node's siblings and then moves to the parent; the recursion ends at
        /// a node without a parent. For A &gt; {B, C} and B &gt; {D, E}, starting at D fades E,
        /// then C, and stops at A.
        /// </summary>
        private void FadeAncestorsAndSiblings(DataObjectTreeNode node)
        {
            if (node == null || node.Parent == null)
            {
                return;
            }

            foreach (var child in node.Parent.Children)
            {
                if (child == node)
                {
                    continue;
                }

                this.FadeElement((ViewElement)child.Model);
            }

            this.FadeAncestorsAndSiblings(node.Parent);
        }

        /// <summary>
        /// A fully opaque white mask shows the element normally. An element with no visual stays in
        /// the faded set.
        /// </summary>
        private void UnfadeElement(ViewElement child)
        {
            var visual = this._services.ToVisual(child);
            if (visual == null)
            {
                return;
            }

            visual.OpacityMask = new SolidColorBrush { Opacity = 1, Color = Colors.White };
            _fadedElementsVisuals.Remove(child);
        }

        /// <summary>
        /// Add returns false for an element that is already faded, so the mask is set at most once.
        /// An element without a FrameworkElement visual is still recorded as faded.
        /// </summary>
        private void FadeElement(ViewElement child)
        {
            if (_fadedElementsVisuals.Add(child))
            {
                var visual = this._services.ToVisual(child) as FrameworkElement;
                if (visual == null)
                {
                    return;
                }

                visual.OpacityMask = new SolidColorBrush { Opacity = FadeOpacity, Color = Colors.White };
            }
        }

        /// <summary>
        /// Runs when an undoable transaction ends, and does nothing once the adorner has no model.
        /// </summary>
        private void TransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            if (this.AdornedModel == null)
            {
                return;
            }

            var container = (Panel)this.AdornedModel;

            // Children added since the last check are unfaded and recorded.
            foreach (var child in container.Children)
            {
                if (!this._opacityUpdatedContainerChildren.Contains(child))
                {
                    this.UnfadeElement(child);
                    this._opacityUpdatedContainerChildren.Add(child);
                }
            }

            // Recorded children that are no longer under the container are faded and forgotten;
            // ToList takes a copy before the set is modified.
            var orphanedChildren = this._opacityUpdatedContainerChildren.Where(child => !this._services.TreeHelper.IsAncestor(container, child)).ToList();
            foreach (var child in orphanedChildren)
            {
                this.FadeElement(child);
                this._opacityUpdatedContainerChildren.Remove(child);
            }
        }

        /// <summary>
        /// Hides the panel when no overlay applies. Otherwise the panel spans the whole root
        /// visual, and the container bounds are mapped into adorner-layer coordinates.
        /// </summary>
        private void UpdateAdorner()
        {
            if (!this.DisplayOverlay)
            {
                this.BackgroundPanel.Visibility = Visibility.Collapsed;
                return;
            }

            this.BackgroundPanel.Visibility = Visibility.Visible;

            Rect adornedBounds;
            Rect adornerBounds;

            // An ArgumentException from these layout and transform calls leaves the overlay as it
            // was.
            try
            {
                this.BackgroundPanel.Width = System.Windows.Application.Current.RootVisual.RenderSize.Width;
                this.BackgroundPanel.Height = System.Windows.Application.Current.RootVisual.RenderSize.Height;

                var bounds = this._services.Tree.GetBounds(this.AdornedModel);

                // An empty bounds rectangle leaves nothing to frame, so the previous overlay
                // stays.
                if (bounds.IsEmpty)
                {
                    return;
                }

                adornedBounds = this.Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(bounds);
                adornerBounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), this.Width, this.Height);
            }
            catch (ArgumentException)
            {
                return;
            }

            // If the adorner already sits exactly on the container bounds, nothing is redrawn or
            // notified.
            if (adornedBounds == adornerBounds)
            {
                return;
            }

            if (this.DisplayOverlayWithoutContent)
            {
                this.BackgroundPanel.BorderThickness = new Thickness();
                this.BackgroundPanel.Background = (SolidColorBrush)Resources["OverlayColor"];
            }
            else
            {
                // Each border width reaches from a panel edge to the container, clamped at 0 where
                // the container extends past the panel. For a 1000x800 panel and bounds (100, 50,
                // 600, 500) this gives left 100, top 50, right 300 and bottom 250.
                this.BackgroundPanel.BorderThickness = new Thickness()
                {
                    Left = Math.Max(0, adornedBounds.Left),
                    Top = Math.Max(0, adornedBounds.Top),
                    Bottom = Math.Max(0, this.BackgroundPanel.Height - (adornedBounds.Top + adornedBounds.Height)),
                    Right = Math.Max(0, this.BackgroundPanel.Width - (adornedBounds.Left + adornedBounds.Width))
                };

                this.BackgroundPanel.Background = (SolidColorBrush)Resources["TransparentColor"];
            }

            this.NotifyBoundsChanged(adornerBounds, adornedBounds);
        }
        #endregion
    }
}
