/*
 * Drives interactive creation of a control on the design surface: Initialize starts a session at a
 * point, then moves draw a snapped rectangle adorner and button-up or hold-release opens a
 * quick-add search box. Choosing an entry calls back into Insert, which places the control either
 * at a point or with the drawn size. The nested Element tracks the rectangle in adorner-layer and
 * model-view coordinates and is the object the snap service adjusts. The Escape key, a new left
 * press, or the search box losing focus end the session through TerminateTask. TerminateTask
 * unhooks the event handlers added during the session and runs at most once per Initialize.
 */
using System;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public class InteractiveCreationTask : BaseTask
    {
		#region Fields

        #region Private Fields

        private readonly ViewDesignerServices _services;
        private readonly InteractiveCreationAdornerProvider _adornerProvider;
        private readonly ILayerServices _layerServices;

        /// <summary>
        /// Guards TerminateTask so a session is torn down only once even if Escape, a click and
        /// focus loss all arrive.
        /// </summary>
        private bool _hasBeenTerminated;

        /// <summary>
        /// Input-to-adorner-layer transform captured at Initialize and applied to every later mouse
        /// position in the session.
        /// </summary>
        private Matrix _transformation;

        private Element _element;
        /// <summary>
        /// Set once the user types in the quick-add box; a click or focus loss then clears that
        /// text, while leaving it when nothing was typed.
        /// </summary>
        private bool _textChanged;

        #endregion

        #endregion

        #region Constructor (1)

		public InteractiveCreationTask(ViewDesignerServices services, InteractiveCreationAdornerProvider adornerProvider, ILayerServices layerServices)
        {
            _services = services;
            _adornerProvider = adornerProvider;
            _layerServices = layerServices;

            SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown);
            SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUp);
            SubscribeAndActivate(HoldMoveInput, OnHoldAndMove);
            SubscribeAndActivate(ReleaseInput, OnHoldRelease);
            // Inputs are armed but no session exists until Initialize, so TerminateTask is a no-op
            // before then.
            _hasBeenTerminated = true; // Explicitly setting the value to true as the task should be stopped by default.
        }

        #endregion

        #region Methods

        #region Public Methods

        public void Initialize(Point initialPosition)
        {
            // Resets per-session state; Initialize must run before any move or button-up, since
            // those use _element.
            _hasBeenTerminated = false;
            _textChanged = false;
            _transformation = _layerServices.InputToAdornerLayerTransformation;
            // Subscribed here and removed in TerminateTask, so the Escape handler lives exactly as
            // long as the session.
            _services.GestureDispatchServices.BeforeGestureProcessed += GestureDispatchServicesProcessingNewGesture;
            _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchBox.TextChanged += TextChanged;
            // The start point is converted to adorner-layer coordinates, the same space
            // UpdatePosition receives.
            _element = new Element(_services, _adornerProvider.InteractiveCreationAdorner, _transformation.Transform(initialPosition));
            _services.InteractiveOperationSnapServices.BeginSnap(_element);
        }

        #endregion

        #region Eventhandlers

        private void TextChanged(object sender, System.EventArgs args)
        {
            _textChanged = true;
        }

        private void GestureDispatchServicesProcessingNewGesture(object sender, GestureDispatchEventArgs e)
	    {
            // Only Escape key-down is acted on; every other gesture passes through untouched.
            if (e.Gesture.InputGesture.Action == GestureAction.KeyDown)
            {
                var keyboardGesture = (KeyboardGesture)e.Gesture.InputGesture;
                if (keyboardGesture.Key == System.Windows.Input.Key.Escape)
                {
                    // The default argument clears the search text on Escape.
                    TerminateTask();
                }
            }
	    }

	    private void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            // A new press ends the current session, clearing the search text only if the user had
            // typed in it.
            TerminateTask(_textChanged);
        }

        private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
        {
            // Plain button-up is treated as a click; hold-release after a drag passes true as the
            // alt-drag flag.
            ShowQuickAdd(e, false);
        }

        private void OnHoldRelease(object sender, ExecutedToolEventArgs e)
        {
            ShowQuickAdd(e, true);
        }

        private void ShowQuickAdd(ExecutedToolEventArgs e, bool isAltDrag)
        {
            var data = (GestureData)e.Parameter;
            data.Handled = true;
            // Snapping stops once the rectangle is final, before the quick-add UI appears.
            _services.InteractiveOperationSnapServices.EndSnap();

            bool isResponsiveLayout = _services.ResponsiveServices.IsResponsiveEnabled;
            // The iOS check only toggles the flag passed to the toolbox query and to ShowQuickAdd;
            // both branches are otherwise identical.
            if (Model.Views.Platforms.Devices.IsIOS(_services.View.CurrentDevice.Id))
            {
                _adornerProvider.InteractiveCreationAdorner.ShowQuickAdd(
                    isAltDrag,
                    this.Insert,
                    this.Select,
                    () => _services.Surface.PackManager.GetToolboxControls(!Features.IsFull(), true),
                    true);
            }
            else
            {
                _adornerProvider.InteractiveCreationAdorner.ShowQuickAdd(
                    isAltDrag,
                    this.Insert,
                    this.Select,
                    () => _services.Surface.PackManager.GetToolboxControls(!Features.IsFull(), false),
                    false);
            }  

            // Subscribed each time the box is shown and removed in TerminateTask.
            _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.LostFocusCompletely += QuickAddTextBoxLostFocus;

            // Reopens the results popup when text remains from an earlier session that was ended
            // without clearing it.
            if (!string.IsNullOrEmpty(_adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchBox.Text))
            {
                _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchItemsPopup.IsOpen = true;
            }
        }

        private void OnHoldAndMove(object sender, ExecutedToolEventArgs e)
        {
            var data = (GestureData)e.Parameter;
            data.Handled = true;
            var mouseGesture = (MouseGesture) data.InputGesture;
	        // The mouse position is converted with the session transform before the element
	        // resizes and snaps.
	        _element.UpdatePosition(_transformation.Transform(mouseGesture.MousePosition));
        }

        private void QuickAddTextBoxLostFocus(object sender, System.EventArgs e)
        {
            TerminateTask(_textChanged);
        }

        #endregion

        #region Auxillary Methods

		private void TerminateTask(bool clearSearchText = true)
        {
            if (_hasBeenTerminated)
            {
                return;
            }

            _services.InteractiveOperationSnapServices.EndSnap();

	        // Escape and text-unchanged clicks clear the box; Insert passes false so the text
	        // remains.
	        if (clearSearchText)
	        {
				_adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchBox.Text = string.Empty;
	        }

            _services.GestureDispatchServices.BeforeGestureProcessed -= GestureDispatchServicesProcessingNewGesture;
            _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.LostFocusCompletely -= QuickAddTextBoxLostFocus;
            _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchBox.TextChanged -= TextChanged;
            _services.MainTool.CleanFocusedTask();
            _hasBeenTerminated = true;
        }

        private void Insert(Control control, bool select, bool resetLastPosition)
        {
            // NewBounds is in model-view coordinates, so its top-left is the insertion point on
            // the surface.
            var pointOnTheCorner = new Point(_element.NewBounds.Left, _element.NewBounds.Top);
            // Element clamps both sides to at least 1, so 1x1 means the pointer barely moved; this
            // branch inserts as a click with NaN sizes and always passes true for selection.
            if(_element.NewBounds.Width <= 1 && _element.NewBounds.Height <= 1)
            {
                _services.Surface.InsertControl(control, true, pointOnTheCorner, ViewDesignSurface.InsertKind.AltClick, double.NaN, double.NaN,
                    _adornerProvider.InteractiveCreationAdorner.Container, false, false, null);
            }
            else
            {
                var width = _element.NewBounds.Width;
                var height = _element.NewBounds.Height;
                
                // Label is placed with height 0 and explicit bounds built from its design metadata
                // minimums, so only the dragged width is applied to it.
                if (control is Label)
                {
                    var designMetadata = _services.ControlDesignServices.GetMetadata(control);

                    height = 0;
                    
                    var bounds = Model.Primitives.Bounds.Create((int)pointOnTheCorner.X, (int)pointOnTheCorner.Y, width, 0, designMetadata.MinWidth, int.MaxValue, designMetadata.MinHeight, int.MaxValue,
                        false, true);
                    BoundsHelper.SetBounds(control, bounds);
                }

                _services.Surface.InsertControl(control, select, pointOnTheCorner, ViewDesignSurface.InsertKind.AltDrag, width, height,
                    _adornerProvider.InteractiveCreationAdorner.Container, false
                    , false
                    , null);
			}
            // Passing false keeps the search text after a successful insert.
            TerminateTask(false);
        }

        private void Select(DataObject control)
        {
            _services.Surface.Select(new[] { control });
        }
      
        #endregion   


        #endregion

		#region Element type

		/// <summary>
		/// Snap element for the drawn rectangle; it keeps NewBounds in model-view coordinates and
		/// redraws the adorner in adorner-layer coordinates from it.
		/// </summary>
		class Element : Documents.Services.IInteractiveSnapElement
        {            
            #region Fields('_' prefix)


            private readonly InteractiveCreationAdorner _adorner;
            private readonly Point _initialPosition;
            private readonly ViewDesignerServices _services;
            private InteractiveOperation _operation;
            private Model.Primitives.Bounds _newBounds;
            #endregion

            #region Constructor

            public Element(ViewDesignerServices services, InteractiveCreationAdorner adorner, Point initialPosition)
            {
                _services = services;
                _initialPosition = initialPosition;
                _adorner = adorner;
                _operation = InteractiveOperation.SizeBottomRight;
                UpdateAdornerPosition(_initialPosition);
            }

            #endregion

            #region Properties

            public Model.Primitives.Bounds NewBounds
            {
                get
                {
                    return _newBounds;
                }
                set
                {
                    // Assignments with a negative width or height are ignored, keeping the last
                    // valid bounds.
                    if (value.Width >= 0 && value.Height >= 0)
                    {
                        _newBounds = value;
                    }
                }
            }

            public bool EnableSnapping
            {
                get { return true; }
            }

            public InteractiveOperation Operation
            {
                get { return _operation; }
            }

            public System.Collections.Generic.HashSet<DataObject> AffectedModels
            {
                // Returns null; the element refers to no existing models.
                get { return null; }
            }

            public Point CurrentMousePosition { get; private set; }

            #endregion

            #region Methods

            public void UpdatePosition(Point currentPosition)
            {
                UpdateAdornerPosition(currentPosition);
                UpdateOperation(currentPosition);
                CurrentMousePosition = currentPosition;
                // Subscribers run after NewBounds is computed from the raw pointer and before the
                // adorner is redrawn, so any change they make to NewBounds is what the user sees.
                if (BeforeBoundsUpdate != null)
                {
                    BeforeBoundsUpdate(this, System.EventArgs.Empty);
                }
                UpdateAdornerPositionAccordingToNewBounds();
            }

            private void UpdateOperation(Point currentPosition)
            {
                // At or right of the start point: BottomRight when at or below it, TopRight when
                // above.
                if (currentPosition.X >= _initialPosition.X)
                {
                    if (currentPosition.Y >= _initialPosition.Y)
                    {
                        _operation =InteractiveOperation.SizeBottomRight;
                    }
                    else
                    {
                        _operation =InteractiveOperation.SizeTopRight;
                    }
                }
                else
                {
                    if (currentPosition.Y <= _initialPosition.Y)
                    {
                        _operation =InteractiveOperation.SizeTopLeft;
                    }
                    else
                    {
                        if (currentPosition.Y > _initialPosition.Y)
                        {
                            _operation =InteractiveOperation.SizeTopLeft;
                        }
                    }
                }
            }

            private void UpdateAdornerPosition(Point point)
            {
                // Normalises the start and current points into a rectangle; start (100,50) and
                // point (60,80) give X=60, Y=50, W=40, H=30.
                var position = new Rect(Math.Min(point.X, _initialPosition.X), Math.Min(point.Y, _initialPosition.Y), Math.Abs(point.X - _initialPosition.X), Math.Abs(point.Y - _initialPosition.Y));
                _adorner.SetPosition(position);
                position = _services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(position);
                // Sizes are truncated to int and raised to at least 1, so a zero-size drag yields
                // 1x1 bounds, which Insert treats as a click.
                var width = Math.Max((int)position.Width, 1);
                var height = Math.Max((int)position.Height, 1);
                this.NewBounds = Model.Primitives.Bounds.Create((int)position.X, (int)position.Y, width, height);
            }

            private void UpdateAdornerPositionAccordingToNewBounds()
            {
                // Maps the possibly snapped model-view bounds back to the adorner layer so the
                // drawn rectangle matches what will be inserted.
                var position = new Rect(NewBounds.Left, NewBounds.Top, NewBounds.Width, NewBounds.Height);
                position = _services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(position);
                _adorner.SetPosition(position);
            }
            #endregion

            #region Events

	        /// <summary>
	        /// Raised on every UpdatePosition before the adorner is synced from NewBounds.
	        /// </summary>
	        public event System.EventHandler BeforeBoundsUpdate;

            #endregion
        }
        #endregion
    }
}
