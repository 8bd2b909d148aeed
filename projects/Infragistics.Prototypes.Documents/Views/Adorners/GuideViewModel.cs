/*
 * Backs an on-canvas guide line by mirroring the model Guide's position and visibility into
 * bindable properties, and by turning drags of the guide control into a snapping interactive
 * operation. OnBind hooks the guide's change notifications and copies its values in; OnUnbind ends
 * any drag and unhooks. A drag runs StartMovingGuide, then UpdatePositionWhileMoving any number of
 * times, then EndMovingGuide. The nested Element carries the drag into the snap services, and
 * snapping may adjust the position. The view-model Position changes only locally until
 * UpdateModelPosition writes it to the guide. The delete and toggle commands change the current
 * view's guides inside named transactions.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Services.Analytics;
using Orientation = Infragistics.Prototypes.Model.Views.Controls.Orientation;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public class GuideViewModel : ViewModelBase, IInteractiveOperation
    {
        #region Fields

        private readonly Guide _guide;
        private readonly ViewDesignerServices _services;

        /// <summary>
        /// Position and enabled state are copies of the guide's values, refreshed by
        /// UpdateViewModelProperties; _element is non-null only while a drag is in progress.
        /// </summary>
        private int _position;
        private bool _enabled;
        private Element _element;

        #endregion

        #region Constructors

        public GuideViewModel(Guide guide, ViewDesignerServices services, bool raisesInteractiveOperation = true)
        {
            _services = services;
            _guide = guide;

            GuideDeleted += new DelegateCommand(OnGuideDeleted);
            ToggleGuideVisibility += new DelegateCommand(OnToggleGuideVisibility);
            DeleteAllGuides += new DelegateCommand(OnDeleteAllGuides);

            // Registration with the interactive operation services is optional so that a view
            // model can be built without taking part in operation tracking.
            if (raisesInteractiveOperation)
            {
                _services.InteractiveOperationsServices.Register(this);
            }
        }

        #endregion

        #region Properties

        public Guide Guide
        {
            get
            {
                return _guide;
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                SetValue(ref _enabled, value);
            }
        }

        public int Position
        {
            get
            {
                return _position;
            }

            set
            {
                SetValue(ref _position, value);
            }
        }

        public InteractiveOperation Operation
        {
            get
            {
                return InteractiveOperation.MoveGuide;
            }
        }

        public DelegateCommand GuideDeleted { get; set; }

        public DelegateCommand DeleteAllGuides { get; set; }

        public DelegateCommand ToggleGuideVisibility { get; set; }
        
        /// <summary>
        /// A drag counts as in progress exactly while a snap element exists.
        /// </summary>
        internal bool IsMoving
        {
            get
            {
                return _element != null;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Dragging changes only the view-model Position, so the caller must call this to commit
        /// the final value to the guide model.
        /// </summary>
        public void UpdateModelPosition()
        {
            _guide.Position = Position;
        }

        public void StartMovingGuide(GuideControl control)
        {
            // A drag already in progress has its snap session closed before a new element is
            // created, so that BeginSnap is not called twice without an EndSnap; OperationEnded is
            // not raised in this case.
            if (_element != null)
            {
                _services.InteractiveOperationSnapServices.EndSnap();
            }

            _element = new Element(control, this);

            if (OperationBegan != null)
            {
                OperationBegan(this, null);
            }

            // Snapping starts only after OperationBegan has been raised for the new element.
            _services.InteractiveOperationSnapServices.BeginSnap(_element);
        }

        public void UpdatePositionWhileMoving(int position)
        {
            // Calls made outside a drag are ignored.
            if(_element != null)
            {
                _element.UpdatePosition(position);
            }
        }

        public void EndMovingGuide()
        {
            if (_element != null)
            {
                // The snap session is closed before OperationEnded is raised, and the element is
                // cleared last, so IsMoving stays true while the handlers run.
                _services.InteractiveOperationSnapServices.EndSnap();
                if (OperationEnded != null)
                {
                    OperationEnded(this, null);
                }
                _element = null;
            }
        }

        protected override void OnBind()
        {
            base.OnBind();
            // The handler is attached before the values are copied, so that a later change to the
            // guide reaches the view model.
            _guide.PropertyChanged += OnPropertyChanged;
            UpdateViewModelProperties();
        }

        protected override void OnUnbind()
        {
            // Any drag in progress is ended first so that the snap session and OperationEnded are
            // not left open after unbinding.
            EndMovingGuide();
            _guide.PropertyChanged -= OnPropertyChanged;
            base.OnUnbind();
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// A change to Enabled writes it back to the guide's Show flag.
        /// </summary>
        protected override void OnPropertyChanged(string property)
        {
            if (property == "Enabled")
            {
                _guide.Show = Enabled;
            }
        }

        #endregion
        #region Event handling

        private void OnGuideDeleted()
        {
            // The removal goes through a named transaction rather than straight to the collection;
            // it acts on the current view's guide list.
            _services.ExecuteInsideTransaction("Remove Guide", () => _services.SceneEditorServices.CurrentView.Content.GuidesInfo.Guides.Remove(_guide));
        }

        private void OnDeleteAllGuides()
        {
            _services.ExecuteInsideTransaction("Delete all guides", () => _services.SceneEditorServices.CurrentView.Content.GuidesInfo.Guides.Clear());
        }

        private void OnToggleGuideVisibility()
        {
            // The label and the analytics action are both chosen from the Show value before it is
            // flipped, so a visible guide records "Disable Guide".
            _services.ExecuteInsideTransaction(_guide.Show ? "Disable Guide" : "Enable Guide",
                () =>
                    {
                        AnalyticsTracker.Track(
                            AnalyticsTracker.CViewDesigner,
                            _guide.Show ? AnalyticsTracker.ADisableGuide : AnalyticsTracker.AEnableGuide);
                        _guide.Show = !_guide.Show;
                    });
        }

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            UpdateViewModelProperties();
        }

        /// <summary>
        /// Any change to the guide, whatever the property, refreshes both values.
        /// </summary>
        private void UpdateViewModelProperties()
        {
            Position = _guide.Position;
            Enabled = _guide.Show;
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Adapts a guide drag to the snap services: it reports a move operation for the guide's
        /// orientation, names the guide as the only affected model, and sends each new position
        /// through NewBounds.
        /// </summary>
        private class Element : IInteractiveSnapElement
        {
            #region Fields

            private readonly GuideViewModel _viewModel;
            private readonly System.Windows.Controls.Control _control;
            /// <summary>
            /// Created on first access and reused for the rest of the element's life.
            /// </summary>
            private HashSet<DataObject> _affectedModels;

            #endregion

            #region Constructors

            public Element(System.Windows.Controls.Control control, GuideViewModel viewModel)
            {
                _control = control;
                _viewModel = viewModel;
            }

            #endregion

            #region Properties

            /// <summary>
            /// Holds the rectangle built for the latest position; it is publicly settable, so
            /// BeforeBoundsUpdate handlers can replace it before it is read back.
            /// </summary>
            public Bounds NewBounds { get; set; }

            public bool EnableSnapping
            {
                get
                {
                    return true;
                }
            }

            public InteractiveOperation Operation
            {
                get
                {
                    return _viewModel.Guide.Orientation == Orientation.Horizontal
                               ? InteractiveOperation.MoveHorizontalGuide
                               : InteractiveOperation.MoveVerticalGuide;
                }
            }

            public HashSet<DataObject> AffectedModels
            {
                get
                {
                    return _affectedModels ?? (_affectedModels = new HashSet<DataObject>{_viewModel.Guide});
                }
            }

            public System.Windows.Point CurrentMousePosition
            {
                get
                {
                    // Always returns the origin point, so no mouse position is given to the snap
                    // services.
                    return new System.Windows.Point();
                }
            }

            #endregion

            #region Public methods

            /// <summary>
            /// Builds a small rectangle from the requested position, gives subscribers the chance
            /// to change it, then reads the result back into the view model: a horizontal guide
            /// takes Left and any other takes Top. For example, a horizontal guide dragged to 120
            /// stores Position 120, unless a handler moves NewBounds first, for instance to a Left
            /// of 118, in which case Position becomes 118.
            /// </summary>
            public void UpdatePosition(int position)
            {
                if(_viewModel.Guide.Orientation == Orientation.Horizontal)
                {
                    NewBounds = Bounds.Create(position, 0, 1, 2);
                }
                else
                {
                    NewBounds = Bounds.Create(0, position, 2, 1);
                }

                if (BeforeBoundsUpdate != null)
                {
                    BeforeBoundsUpdate(this, null);
                }

                if (_viewModel.Guide.Orientation == Orientation.Horizontal)
                {
                    // The cast drops any fraction, so a snapped Left of 118.7 gives Position 118.
                    _viewModel.Position = (int)NewBounds.Left;
                }
                else
                {
                    _viewModel.Position = (int)NewBounds.Top;
                }
            }

            #endregion

            #region Events

            public event EventHandler BeforeBoundsUpdate;

            #endregion
        }

        #endregion
        

        #region Events

        /// <summary>
        /// Raised by StartMovingGuide and EndMovingGuide with null event data.
        /// </summary>
        public event EventHandler OperationBegan;

        public event EventHandler OperationEnded;

        #endregion
    }
}
