/*
 * Draws rulers along the top and left of the edited content and mirrors the content's guide
 * collection as one view model per guide, kept in a horizontal list and a vertical list that feed
 * the two guide item lists. When the pointer enters a ruler hit area, an indicator follows it; a
 * click adds a guide at that position inside a transaction. Dragging an existing guide runs inside
 * an undo transaction. Viewport events reposition and resize the adorner and refresh the zoom,
 * offset and hint-margin dependency properties. OnAdornerCreated must run before the canvas margin
 * logic, since it creates the CanvasViewModel that logic reads, and OnAdornerDisposed undoes each
 * of its subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Designers;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class RulersAndGuidesAdorner : BaseUserControlAdorner
    {
        // WPF makes no fields for named resources: the storyboards are read from LayoutRoot.Resources.
        private Storyboard ShowHorizontalGuideAddIndicator { get { return (Storyboard)LayoutRoot.Resources["ShowHorizontalGuideAddIndicator"]; } }
        private Storyboard ShowVerticalGuideAddIndicator { get { return (Storyboard)LayoutRoot.Resources["ShowVerticalGuideAddIndicator"]; } }
        private Storyboard HideGuideAddIndicator { get { return (Storyboard)LayoutRoot.Resources["HideGuideAddIndicator"]; } }
        private Storyboard HorizontalRulerHoverState { get { return (Storyboard)LayoutRoot.Resources["HorizontalRulerHoverState"]; } }
        private Storyboard HorizontalRulerMouseOutState { get { return (Storyboard)LayoutRoot.Resources["HorizontalRulerMouseOutState"]; } }
        private Storyboard VerticalRulerHoverState { get { return (Storyboard)LayoutRoot.Resources["VerticalRulerHoverState"]; } }
        private Storyboard VerticalRulerMouseOutState { get { return (Storyboard)LayoutRoot.Resources["VerticalRulerMouseOutState"]; } }

        /// <summary>
        /// Default left margin of 7 matches the value ViewportServicesViewportChanged sets when the
        /// viewport's Left is not positive.
        /// </summary>
        public static readonly DependencyProperty HorizontalHintMarginProperty =
            DependencyProperty.Register("HorizontalHintMargin", typeof(Thickness), typeof(RulersAndGuidesAdorner), new PropertyMetadata(new Thickness(DefaultRulerOffset, 0, 0, 0)));

        public static readonly DependencyProperty VerticalHintMarginProperty =
            DependencyProperty.Register("VerticalHintMargin", typeof(Thickness), typeof(RulersAndGuidesAdorner), new PropertyMetadata(new Thickness(0, DefaultRulerOffset, 0, 0)));

        /// <summary>
        /// Registered with null metadata, so this and the other viewport properties start at 0.0
        /// and the two bool properties start at false until the first update.
        /// </summary>
        public static readonly DependencyProperty ViewportZoomProperty =
            DependencyProperty.Register("ViewportZoom", typeof(double), typeof(RulersAndGuidesAdorner), null);

        public static readonly DependencyProperty ViewportTopProperty =
            DependencyProperty.Register("ViewportTop", typeof(double), typeof(RulersAndGuidesAdorner), null);

        public static readonly DependencyProperty ViewportLeftProperty =
            DependencyProperty.Register("ViewportLeft", typeof(double), typeof(RulersAndGuidesAdorner), null);

        public static readonly DependencyProperty EditingContainerProperty =
            DependencyProperty.Register("EditingContainer", typeof(bool), typeof(RulersAndGuidesAdorner), null);

        public static readonly DependencyProperty EditingScreenpartSourceProperty =
            DependencyProperty.Register("EditingScreenpartSource", typeof(bool), typeof(RulersAndGuidesAdorner), null);

        /// <summary>
        /// Thickness of the ruler strip, in model units: UpdateRulersSize makes the first grid row
        /// and column this size and widens the adorner by it.
        /// </summary>
        private const int DefaultRulerOffset = 7;
        /// <summary>
        /// Used only in the horizontal hint margin, and only while the viewport's Left is positive.
        /// </summary>
        private const int DefaultQuickActionsWidth = 30;
        /// <summary>
        /// Returned by GetChromePropertiesMargin when rulers are supported and guides are shown.
        /// </summary>
        private const int DefaultChromePropertiesMargin = 27;
        /// <summary>
        /// Each list holds at most one view model per Guide, because BindGuide returns early for a
        /// guide already present in either list.
        /// </summary>
        private readonly ObservableCollection<GuideViewModel> _verticalGuides = new ObservableCollection<GuideViewModel>();
        private readonly ObservableCollection<GuideViewModel> _horizontalGuides = new ObservableCollection<GuideViewModel>();
        private readonly ViewDesignerServices _services;
        private Content _content;
        /// <summary>
        /// Opened when a guide drag begins and committed and cleared when it ends, so it is
        /// non-null only during a drag.
        /// </summary>
        private IDataTransaction _guidePositonChangeTransaction;
        private GuideViewModel _verticalAddGuideIndicatorViewModel;
        private GuideViewModel _horizontalAddGuideIndicatorViewModel;
        /// <summary>
        /// Reset on each mouse enter; set by the first left click in a hover so the one-shot
        /// re-show handlers are attached only once per hover.
        /// </summary>
        private bool _clickedAfterMouseEnter;

        public RulersAndGuidesAdorner(ViewDesignerServices services)
            : base(services, true)
        {
            this.InitializeComponent();
            this.SetZIndex(AdornerIndex.RulersAndGuides);

            _services = services;

            // These two view models drive the add-guide indicators rather than real guides; they
            // are bound here and unbound only in OnAdornerDisposed.
            _verticalAddGuideIndicatorViewModel = new GuideViewModel(new Guide { Orientation = Orientation.Vertical }, _services, false);
            _verticalAddGuideIndicatorViewModel.Bind();

            _horizontalAddGuideIndicatorViewModel = new GuideViewModel(new Guide { Orientation = Orientation.Horizontal }, _services, false);
            _horizontalAddGuideIndicatorViewModel.Bind();

            this.VerticalAddGuideIndicator.DataContext = _verticalAddGuideIndicatorViewModel;
            this.HorizontalAddGuideIndicator.DataContext = _horizontalAddGuideIndicatorViewModel;
        }

        public int RulerOffset
        {
            get { return DefaultRulerOffset; }
        }

        public bool EditingContainer
        {
            get { return (bool)GetValue(EditingContainerProperty); }
            set { SetValue(EditingContainerProperty, value); }
        }

        public bool EditingScreenpartSource
        {
            get { return (bool)GetValue(EditingScreenpartSourceProperty); }
            set { SetValue(EditingScreenpartSourceProperty, value); }
        }

        public double ViewportZoom
        {
            get { return (double)GetValue(ViewportZoomProperty); }
            set { SetValue(ViewportZoomProperty, value); }
        }

        public double ViewportTop
        {
            get { return (double)GetValue(ViewportTopProperty); }
            set { SetValue(ViewportTopProperty, value); }
        }

        public double ViewportLeft
        {
            get { return (double)GetValue(ViewportLeftProperty); }
            set { SetValue(ViewportLeftProperty, value); }
        }

        public Thickness HorizontalHintMargin
        {
            get { return (Thickness)GetValue(HorizontalHintMarginProperty); }
            set { SetValue(HorizontalHintMarginProperty, value); }
        }

        public Thickness VerticalHintMargin
        {
            get { return (Thickness)GetValue(VerticalHintMarginProperty); }
            set { SetValue(VerticalHintMarginProperty, value); }
        }

        public CanvasViewModel CanvasViewModel { get; private set; }

        public static double GetChromePropertiesMargin(ViewDesignerServices services)
        {
            // Gives 27 only when both checks pass; otherwise 0, which leaves no room for the
            // rulers.
            return (Features.SupportsRulers() && Design.GetShowGuides(services.View)) ? DefaultChromePropertiesMargin : 0;
        }

        public override void UpdateRelativeProperties(Infragistics.Models.Data.DataObject model, FrameworkElement visual)
        {
            // Must come before UpdateRulersSize, which measures _content; if model is not a
            // Content, _content is null.
            _content = model as Content;
            UpdateRulersSize();
            UpdateViewportProperties();
            VerticalGuides.ItemsSource = _verticalGuides;
            HorizontalGuides.ItemsSource = _horizontalGuides;
            // True only while the surface's view is a ScreenPart.
            EditingScreenpartSource = _services.Surface.View is ScreenPart;
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            _services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
            _services.RootContainerChanged += RootContainerChanged;

            // Guides already in the collection are bound once here; later additions and removals
            // arrive through GuidesCollectionChanged.
            var collection = _services.SceneEditorServices.CurrentView.Content.GuidesInfo.Guides;
            collection.CollectionChanged += GuidesCollectionChanged;
            foreach (var g in collection)
            {
                BindGuide(g);
            }

            this.CanvasViewModel = new CanvasViewModel(_services);
            this.CanvasViewModel.Bind();
            this.CanvasViewModel.PropertyChanged += CanvasPropertyChanged;

            // UpdateMarginBasedOnCanvas reads CanvasViewModel, so it must run after the view model
            // is created, as must any CanvasPropertyChanged call.
            this.DataContext = this.CanvasViewModel;

            UpdateMarginBasedOnCanvas();
        }

        protected override void OnAdornerDisposed()
        {
            _services.ViewportServices.ViewportChanged -= ViewportServicesViewportChanged;
            _services.RootContainerChanged -= RootContainerChanged;
            // Guards the case where CanvasViewModel is still null, so its handler is not unhooked
            // from a null reference.
            if (this.CanvasViewModel != null)
            {
                this.CanvasViewModel.Unbind();
                this.CanvasViewModel.PropertyChanged -= CanvasPropertyChanged;
            }

            // Unbinds each guide view model before detaching the collection handler, which empties
            // both lists of guides still in the collection.
            var collection = _services.SceneEditorServices.CurrentView.Content.GuidesInfo.Guides;
            foreach (var g in collection)
            {
                UnBindGuide(g);
            }
            collection.CollectionChanged -= GuidesCollectionChanged;

            _verticalAddGuideIndicatorViewModel.Unbind();
            _horizontalAddGuideIndicatorViewModel.Unbind();

            base.OnAdornerDisposed();
        }

        private void RootContainerChanged(object sender, EventArgs e)
        {
            // A single root container counts as not editing a container; two or more set the flag.
            this.EditingContainer = _services.ContainerEditServices.RootContainers.Count > 1;
        }

        private void CanvasPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateMarginBasedOnCanvas();
        }

        private void UpdateMarginBasedOnCanvas()
        {
            // With chrome, each ruler is pushed 7 units off its edge (top for the horizontal
            // ruler, left for the vertical one); without chrome both margins are zero.
            if (this.CanvasViewModel.HasChrome)
            {
                this.HorizontalRuler.Margin = new Thickness(0, DefaultRulerOffset, 0, 0);
                this.VerticalRuler.Margin = new Thickness(DefaultRulerOffset, 0, 0, 0);
            }
            else
            {
                this.HorizontalRuler.Margin = new Thickness(0);
                this.VerticalRuler.Margin = new Thickness(0);
            }
        }

        private void GuidesCollectionChanged(object sender, Infragistics.Models.Data.DataCollectionChangedEventArgs e)
        {
            foreach (Guide newElement in e.NewItems)
            {
                BindGuide(newElement);
            }

            foreach (Guide oldElement in e.OldItems)
            {
                // A removed guide's view model is looked up by reference to the Guide in the list
                // matching its orientation, then unbound and dropped.
                ObservableCollection<GuideViewModel> collection = oldElement.Orientation == Orientation.Horizontal ? _horizontalGuides : _verticalGuides;
                GuideViewModel viewModel = collection.FirstOrDefault(guideViewModel => guideViewModel.Guide == oldElement);
                viewModel.Unbind();
                collection.Remove(viewModel);
            }
        }

        private void BindGuide(object newElement)
        {
            Guide newGuide = (Guide)newElement;

            // Skips a guide that already has a view model, so binding the same guide from both
            // OnAdornerCreated and a collection event adds it once.
            if (_horizontalGuides.Any(hg => hg.Guide == newGuide) || _verticalGuides.Any(vg => vg.Guide == newGuide))
            {
                return;
            }

            GuideViewModel viewModel = new GuideViewModel(newGuide, _services, true);
            ObservableCollection<GuideViewModel> collection = newGuide.Orientation == Orientation.Horizontal ? _horizontalGuides : _verticalGuides;
            collection.Add(viewModel);
            viewModel.Bind();
        }

        private void UnBindGuide(Guide guide)
        {
            GuideViewModel viewModel;
            if (guide.Orientation == Orientation.Horizontal)
            {
                viewModel = _horizontalGuides.FirstOrDefault(g => g.Guide == guide);
                if (viewModel != null)
                {
                    _horizontalGuides.Remove(viewModel);
                }
            }
            else
            {
                viewModel = _verticalGuides.FirstOrDefault(g => g.Guide == guide);
                if (viewModel != null)
                {
                    _verticalGuides.Remove(viewModel);
                }
            }

            viewModel.Unbind();
        }

        private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            UpdateViewportProperties();
            UpdateRulersSize();

            // Example: Viewport.Top 50 gives a top margin of 7 + 50 = 57; a Top of 0 or below
            // gives 7.
            if (_services.ViewportServices.Viewport.Top > 0)
            {
                this.VerticalHintMargin = new Thickness(0, DefaultRulerOffset + _services.ViewportServices.Viewport.Top, 0, 0);
            }
            else
            {
                this.VerticalHintMargin = new Thickness(0, DefaultRulerOffset, 0, 0);
            }

            // Example: Viewport.Left 100 gives a left margin of 7 + 30 + 100 = 137; a Left of 0 or
            // below gives 7 without the 30.
            if (_services.ViewportServices.Viewport.Left > 0)
            {
                this.HorizontalHintMargin = new Thickness(DefaultRulerOffset + DefaultQuickActionsWidth + _services.ViewportServices.Viewport.Left, 0, 0, 0);
            }
            else
            {
                this.HorizontalHintMargin = new Thickness(DefaultRulerOffset, 0, 0, 0);
            }
        }

        private void UpdateViewportProperties()
        {
            // Stores the reciprocal of the zoom fraction: a surface zoom of 200 gives 1 / 2 = 0.5,
            // and 50 gives 2.
            this.ViewportZoom = 1 / (_services.Surface.Zoom / 100);
            this.ViewportLeft = _services.ViewportServices.Viewport.Left;
            this.ViewportTop = _services.ViewportServices.Viewport.Top;
        }

        private void UpdateRulersSize()
        {
            // Returns without changing size or position when the content has no bounds, leaving
            // the last layout in place.
            Rect boundsOfContent = Services.Tree.GetBounds(_content);
            if (boundsOfContent.IsEmpty)
            {
                return;
            }

            // The rectangle starts 7 units above and left of the origin to make room for the
            // rulers; content of 800 by 600 gives (-7, -7, 807, 607) before transformation.
            Rect boundsWithRulerOffset = new Rect(-DefaultRulerOffset, -DefaultRulerOffset, boundsOfContent.Width + DefaultRulerOffset, boundsOfContent.Height + DefaultRulerOffset);
            Rect adornerBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(boundsWithRulerOffset);

            this.SetValue(Canvas.LeftProperty, adornerBounds.Left);
            this.SetValue(Canvas.TopProperty, adornerBounds.Top);
            // Width and Height use model-space sizes, while the Canvas position uses the
            // transformed adorner-layer bounds.
            this.Width = boundsOfContent.Width + DefaultRulerOffset;
            this.Height = boundsOfContent.Height + DefaultRulerOffset;

            this.FirstRowDefinition.Height = new GridLength(DefaultRulerOffset);
            this.FirstColumnDefinition.Width = new GridLength(DefaultRulerOffset);
        }

        private void HorizontalHitAreaMouseEnter(object sender, MouseEventArgs e)
        {
            _clickedAfterMouseEnter = false;
            BeginShowHorizontalGuideAddIndicator(e);
        }

        /// <summary>
        /// The hit area named Horizontal lies in the top row, by the horizontal ruler, and previews
        /// horizontal guides (which travel along X, as GuideControl and the guide model place them)
        /// from the pointer X. VerticalHitArea lies in the left column and uses Y.
        /// </summary>
        private void BeginShowHorizontalGuideAddIndicator(MouseEventArgs e)
        {
            // While SpaceKeyDownMode is on, no indicator is shown or moved.
            if (_services.SpaceKeyDownMode)
            {
                return;
            }

            this.ShowHorizontalGuideAddIndicator.Begin();
            // The pointer's X is truncated to an int, so 42.8 becomes position 42.
            _horizontalAddGuideIndicatorViewModel.Position = (int)e.GetPosition(this.HorizontalHitArea).X;
            this.HorizontalAddGuideIndicator.StartMoving(this.HorizontalHitArea);
        }

        private void VerticalHitAreaMouseEnter(object sender, MouseEventArgs e)
        {
            _clickedAfterMouseEnter = false;
            BeginShowVerticalGuideAddIndicator(e);
        }

        private void BeginShowVerticalGuideAddIndicator(MouseEventArgs e)
        {
            if (_services.SpaceKeyDownMode)
            {
                return;
            }

            this.ShowVerticalGuideAddIndicator.Begin();
            // The pointer's Y is truncated to an int before it becomes the indicator's position.
            _verticalAddGuideIndicatorViewModel.Position = (int)e.GetPosition(this.VerticalHitArea).Y;
            this.VerticalAddGuideIndicator.StartMoving(this.VerticalHitArea);
        }

        private void VerticalHitAreaMouseLeave(object sender, MouseEventArgs e)
        {
            HideVerticalAddIndicator();
        }

        private void HorizontalHitAreaMouseLeave(object sender, MouseEventArgs e)
        {
            HideHorizontalAddIndicator();
        }

        private void VerticalHitAreaMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the first click in a hover hides the indicator and hooks the one-shot handlers;
            // later clicks in the same hover skip this block, so the handlers are not added twice.
            if (!_clickedAfterMouseEnter)
            {
                HideVerticalAddIndicator();
                this.VerticalHitArea.MouseMove += VerticalHitAreaMouseEventAfterMouseDown;
                // Passing true makes the handler run even when another handler has already marked
                // the mouse-down handled.
                this.VerticalHitArea.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(VerticalHitAreaMouseEventAfterMouseDown), true);
                _clickedAfterMouseEnter = true;
            }

            // Leaves the event unhandled so handlers further along its route still receive it.
            e.Handled = false;
        }

        private void HorizontalHitAreaMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_clickedAfterMouseEnter)
            {
                HideHorizontalAddIndicator();
                this.HorizontalHitArea.MouseMove += HorizontalHitAreaMouseEventAfterMouseDown;
                this.HorizontalHitArea.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(HorizontalHitAreaMouseEventAfterMouseDown), true);
                _clickedAfterMouseEnter = true;
            }

            e.Handled = false;
        }

        private void HideVerticalAddIndicator()
        {
            this.HideGuideAddIndicator.Begin();
            // HideGuideAddIndicator is one storyboard shared by both orientations;
            // GoToInactiveMode is then applied to this orientation's indicator only.
            this.VerticalAddGuideIndicator.GoToInactiveMode(this.VerticalHitArea);
        }

        private void HideHorizontalAddIndicator()
        {
            this.HideGuideAddIndicator.Begin();
            this.HorizontalAddGuideIndicator.GoToInactiveMode(this.HorizontalHitArea);
        }

        private void CreateHorizontalGuide(object sender, RoutedEventArgs e)
        {
            // An indicator at zero opacity is treated as hidden, and a click then adds no guide.
            if (this.HorizontalAddGuideIndicator.Opacity == 0)
            {
                return;
            }

            // The new guide takes the indicator's current position and is added within a named
            // transaction.
            _services.ExecuteInsideTransaction("Add horizontal guide", () =>
            {
                _content.GuidesInfo.Guides.Add(new Guide { Position = this.HorizontalAddGuideIndicator.Position, Orientation = Orientation.Horizontal });
            });
            this.HideGuideAddIndicator.Begin();
            // After the add, the next mouse move over the hit area shows the indicator again
            // through the one-shot handler.
            this.HorizontalHitArea.MouseMove += HorizontalHitAreaMouseEventAfterMouseDown;
        }

        private void CreateVerticalGuide(object sender, RoutedEventArgs e)
        {
            if (this.VerticalAddGuideIndicator.Opacity == 0)
            {
                return;
            }

            _services.ExecuteInsideTransaction("Add vertical guide", () =>
            {
                _content.GuidesInfo.Guides.Add(new Guide { Position = this.VerticalAddGuideIndicator.Position, Orientation = Orientation.Vertical });
            });
            this.HideGuideAddIndicator.Begin();
            this.VerticalHitArea.MouseMove += VerticalHitAreaMouseEventAfterMouseDown;
        }

        private void HorizontalHitAreaMouseEventAfterMouseDown(object sender, MouseEventArgs e)
        {
            // Removes itself from both the mouse-move and mouse-down routes before re-showing the
            // indicator, so it runs once per hookup; removing a newly created delegate works
            // because delegates with the same target and method compare equal.
            this.HorizontalHitArea.MouseMove -= HorizontalHitAreaMouseEventAfterMouseDown;
            this.HorizontalHitArea.RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(HorizontalHitAreaMouseEventAfterMouseDown));
            BeginShowHorizontalGuideAddIndicator(e);
        }

        private void VerticalHitAreaMouseEventAfterMouseDown(object sender, MouseEventArgs e)
        {
            this.VerticalHitArea.MouseMove -= VerticalHitAreaMouseEventAfterMouseDown;
            this.VerticalHitArea.RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(VerticalHitAreaMouseEventAfterMouseDown));
            BeginShowVerticalGuideAddIndicator(e);
        }

        private void GuideControlBeginPositionChange(object sender, EventArgs e)
        {
            // Each drag start opens a new transaction; GuideControlEndPositionChange commits it so
            // the whole drag can be undone as one step.
            _guidePositonChangeTransaction = _services.UndoRedoServices.BeginTransaction("Guide Position Change");

            var guide = (GuideControl)sender;
            // This is the control Orientation, not the model Orientation alias used elsewhere in
            // this file. A guide drag brings the ruler it is added from to full opacity: a
            // horizontal guide's is the top ruler, HorizontalRuler.
            if (guide.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                VerticalRulerHoverState.Begin();
            }
            else
            {
                HorizontalRulerHoverState.Begin();
            }
        }

        private void GuideControlEndPositionChange(object sender, EventArgs e)
        {
            // An end without a matching begin finds no transaction and commits nothing.
            if (_guidePositonChangeTransaction != null)
            {
                _guidePositonChangeTransaction.CommitChanges();
                _guidePositonChangeTransaction = null;
            }

            var guide = (GuideControl)sender;
            // Plays the mouse-out storyboard for the same ruler whose hover storyboard the drag
            // start played.
            if (guide.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                VerticalRulerMouseOutState.Begin();
            }
            else
            {
                HorizontalRulerMouseOutState.Begin();
            }
        }

        // A guide's menu items and keys raise these; its view model's commands change the guides.
        private void GuideControlDeleted(object sender, EventArgs e)
        {
            ((GuideViewModel)((GuideControl)sender).DataContext).GuideDeleted.Execute();
        }

        /// <summary>
        /// Runs the DeleteAllGuides command of the sender's view model.
        /// </summary>
        private void GuideControlDeleteAll(object sender, EventArgs e)
        {
            ((GuideViewModel)((GuideControl)sender).DataContext).DeleteAllGuides.Execute();
        }

        /// <summary>
        /// Runs the ToggleGuideVisibility command of the sender's view model.
        /// </summary>
        private void GuideControlToggleVisibility(object sender, EventArgs e)
        {
            ((GuideViewModel)((GuideControl)sender).DataContext).ToggleGuideVisibility.Execute();
        }
    }
}
