/*
 * Drives quick creation of a control: the user drags out a rectangle or clicks, a quick-add search
 * box appears, and the picked control is inserted at that rectangle. Initialize begins each
 * session by hooking the Escape key, the search box text and snapping, and TerminateTask undoes
 * these hooks once, guarded by _hasBeenTerminated. The nested Element tracks the rectangle in
 * adorner-layer coordinates, converts it to integer model-view bounds, and takes part in snapping
 * through BeforeBoundsUpdate. Hold-move updates the rectangle, and hold-release or button-up opens
 * the quick-add box. Escape, a new press, loss of focus or an insert all end the session.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Documents.Tools;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Documents.Views.Tasks
{
    public class InteractiveCreationTask : BaseTask
    {
        #region Fields
        private readonly ViewDesignerServices _services;
        private readonly InteractiveCreationAdornerProvider _adornerProvider;
        private readonly ILayerServices _layerServices;

        #region Bug NA 2013 Vol 3 #207808
        /// <summary>
        /// Records whether the user typed in the search box in this session; a new press and loss
        /// of focus pass it to TerminateTask, so typed text is cleared but untouched text stays.
        /// </summary>
        private bool _textChanged;
        #endregion // Bug NA 2013 Vol 3 #207808

        /// <summary>
        /// Captured once in Initialize, so every later mouse position in the session is converted
        /// with the same input-to-adorner matrix.
        /// </summary>
        private Matrix _transformation;
        private Element _element;
        /// <summary>
        /// Starts true so TerminateTask does nothing before the first Initialize, and stays true
        /// afterwards so repeated endings unhook nothing twice.
        /// </summary>
        private bool _hasBeenTerminated;
        #endregion // Fields

        #region Constructor
        public InteractiveCreationTask(ViewDesignerServices services, InteractiveCreationAdornerProvider adornerProvider, ILayerServices layerServices)
        {
            _services = services;
            _adornerProvider = adornerProvider;
            _layerServices = layerServices;
            // All four inputs are active for the task's whole life; button-up and hold-release
            // both open the quick-add box, differing only in the alt-drag flag.
            SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown);
            SubscribeAndActivate(HoldMoveInput, OnHoldAndMove);
            SubscribeAndActivate(ReleaseInput, OnHoldRelease);
            SubscribeAndActivate(LeftButtonUpInput, OnMouseDown);
            _hasBeenTerminated = true;
        }
        #endregion // Constructor

        #region Methods

        #region Public methods

        public void Initialize(Point initialPosition)
        {
            _hasBeenTerminated = false;

            #region Bug NA 2013 Vol 3 #207808
            _textChanged = false;
            #endregion //Bug NA 2013 Vol 3 #207808

            _transformation = _layerServices.InputToAdornerLayerTransformation;
            // Each subscription made here is removed again in TerminateTask.
            _services.GestureDispatchServices.BeforeGestureProcessed += GestureDispatchServicesProcessingNewGesture;
            SearchBox box = _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchBox;

            #region Bug NA 2013 Vol 3 #207808
            box.TextChanged += TextChanged;
            #endregion //Bug NA 2013 Vol 3 #207808

            // The rectangle's anchor corner is the initial point in adorner-layer coordinates.
            _element = new Element(_services, _adornerProvider.InteractiveCreationAdorner, _transformation.Transform(initialPosition));
            // Snapping runs from here until TerminateTask calls EndSnap.
            _services.InteractiveOperationSnapServices.BeginSnap(_element);
        }
        #endregion // Public methods

        #region Private methods

        #region Bug NA 2013 Vol 3 #207808
        private void TextChanged(object sender, EventArgs args)
        {
            _textChanged = true;
        }
        #endregion //Bug NA 2013 Vol 3 #207808

        #region Event handlers

        private void GestureDispatchServicesProcessingNewGesture(object sender, GestureDispatchEventArgs e)
        {
            // Runs before any other processing of every gesture in the session; Escape ends the
            // session and clears the search text.
            if (e.Gesture.InputGesture.Action == GestureAction.KeyDown)
            {
                KeyboardGesture gestureData = (KeyboardGesture)e.Gesture.InputGesture;
                if (gestureData.Key == System.Windows.Input.Key.Escape)
                {
                    TerminateTask();
                }
            }
        }

        #region Bug NA 2013 Vol 3 #207808
        private void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
        {
            // A new press ends the session; the search text is cleared only if it was edited in
            // this session.
            TerminateTask(_textChanged);
        }
        #endregion //Bug NA 2013 Vol 3 #207808

        private void OnMouseDown(object sender, ExecutedToolEventArgs e)
        {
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

            DeviceMetadata metadata = _services.View.CurrentDevice;
            // The device decides the flag passed both to the toolbox query and to the adorner; the
            // list is passed as a callback, so the adorner decides when to query it.
            bool isIOS = Devices.IsIOS(metadata.Id);
            if (isIOS)
            {
                _adornerProvider.InteractiveCreationAdorner.ShowQuickAdd(
                    isAltDrag,
                    Insert,
                    Select,
                    () => _services.Surface.PackManager.GetToolboxControls(!Activation.Features.IsFull(), true),
                    true
                    );
            }
            else
            {
                _adornerProvider.InteractiveCreationAdorner.ShowQuickAdd(
                    isAltDrag,
                    Insert,
                    Select,
                    () => _services.Surface.PackManager.GetToolboxControls(!Activation.Features.IsFull(), false),
                    false
                    );
            }

            // Unsubscribed in TerminateTask, which ends the session when the box loses focus
            // completely.
            _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.LostFocusCompletely += QuickAddTextBoxLostFocus;

            #region 189975 
            // Text kept from an earlier session, for example after an insert or an unedited
            // ending, reopens the results popup at once.
            if (!string.IsNullOrEmpty(_adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchBox.Text))
            {
                _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchItemsPopup.IsOpen = true;
            }
            #endregion //189975 
        }

        private void OnHoldAndMove(object sender, ExecutedToolEventArgs e)
        {
            var data = (GestureData)e.Parameter;
            data.Handled = true;
            var gesture = (MouseGesture)data.InputGesture;
            // Raw mouse point converted with the cached matrix; snapping may still adjust the
            // resulting bounds.
            _element.UpdatePosition(_transformation.Transform(gesture.MousePosition));
        }
        #endregion //Event handlers

        #region Control logic

        private void QuickAddTextBoxLostFocus(object sender, EventArgs e)
        {
            #region Bug NA 2013 Vol 3 #207808

            TerminateTask(_textChanged);
            #endregion //Bug NA 2013 Vol 3 #207808
        }

        #region Bug NA 2013 Vol 3 #207808
        private void TerminateTask(bool clearSearchText = true)
        {
            // Ending can be triggered from several paths within one session, so only the first one
            // does any work.
            if (_hasBeenTerminated)
            {
                return;
            }

            _services.InteractiveOperationSnapServices.EndSnap();

            // Escape uses the default and always clears; Insert passes false so the text stays for
            // the next session.
            if (clearSearchText)
            {
                _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchBox.Text = String.Empty;
            }

            _services.GestureDispatchServices.BeforeGestureProcessed -= GestureDispatchServicesProcessingNewGesture;
            _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.LostFocusCompletely -= QuickAddTextBoxLostFocus;

            #region Bug NA 2013 Vol 3 #207808
            _adornerProvider.InteractiveCreationAdorner.QuickAddTextBox.SearchBox.TextChanged -= TextChanged;
            #endregion //Bug NA 2013 Vol 3 #207808

            // Hands gesture focus back to the main tool.
            _services.MainTool.CleanFocusedTask();
            _hasBeenTerminated = true;
        }
        #endregion //Bug NA 2013 Vol 3 #207808

        #endregion //Control logic

        #region Insert and select

        private void Insert(Control control, bool select, bool resetLastPosition)
        {
            var point = new Point(_element.NewBounds.Left, _element.NewBounds.Top);
            double inputSize = double.NaN;
            // Element clamps width and height to at least 1, so a plain click yields 1 by 1 and
            // takes the alt-click branch below; anything larger counts as a drag.
            if (_element.NewBounds.Width > 1 || _element.NewBounds.Height > 1)
            {
                int width = _element.NewBounds.Width;
                int height = _element.NewBounds.Height;

                var label = control as Infragistics.Prototypes.Model.Views.Controls.Label;
                if (label != null)
                {
                    var designMetadata = _services.ControlDesignServices.GetMetadata(control);

                    // A Label keeps the dragged width but gets height 0, with its bounds preset
                    // using the design metadata minimums and int.MaxValue as maximums.
                    height = 0;
                    var bounds = Bounds.Create((int)point.X, (int)point.Y, width, 0,
                        designMetadata.MinWidth,
                        int.MaxValue, designMetadata.MinHeight, int.MaxValue, false, true);
                    Infragistics.Prototypes.Model.Design.BoundsHelper.SetBounds(control, bounds);
                }

                _services.Surface.InsertControl(control, select, point, ViewDesignSurface.InsertKind.AltDrag, width, height, _adornerProvider.InteractiveCreationAdorner.Container, false, false);
            }
            else
            {
                // The alt-click path always selects the new control and passes NaN sizes instead
                // of the rectangle size.
                _services.Surface.InsertControl(control, true, point, ViewDesignSurface.InsertKind.AltClick, inputSize, inputSize, _adornerProvider.InteractiveCreationAdorner.Container, false, false);
            }
            #region Bug NA 2013 Vol 3 #207808

            // The session ends after every insert without clearing the search text.
            TerminateTask(false);

            #endregion //Bug NA 2013 Vol 3 #207808
        }

        private void Select(DataObject control)
        {
            _services.Surface.Select(control);
        }
        #endregion // Insert and select

        #endregion //Private methods

        #endregion //Methods

        #region Element class
        /// <summary>
        /// Snap participant for the rectangle: it stays anchored at the initial point and follows
        /// the mouse, while NewBounds carries the model-view result that snapping handlers may
        /// replace.
        /// </summary>
        private class Element : IInteractiveSnapElement
        {
            private readonly InteractiveCreationAdorner _adorner;
            private readonly Point _initialPosition;
            private readonly ViewDesignerServices _services;
            private InteractiveOperation _operation;
            private Bounds _newBounds;

            public Element(ViewDesignerServices services, InteractiveCreationAdorner adorner, Point initialPosition)
            {
                _services = services;
                _initialPosition = initialPosition;
                _adorner = adorner;
                _operation = InteractiveOperation.Align;
                UpdateAdornerPosition(_initialPosition);
            }

            public Bounds NewBounds
            {
                get
                {
                    return _newBounds;
                }
                set
                {
                    // Values with a negative width or height are ignored, and the previous bounds
                    // stay.
                    if (value.Width >= 0 && value.Height >= 0)
                    {
                        _newBounds = value;
                    }
                }
            }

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
                    return _operation;
                }
            }

            public System.Collections.Generic.HashSet<DataObject> AffectedModels
            {
                get
                {
                    return null;
                }
            }

            public Point CurrentMousePosition
            {
                get;
                private set;
            }

            public void UpdatePosition(Point currentPosition)
            {
                // Order matters: raw bounds and operation are set first, then BeforeBoundsUpdate
                // lets handlers replace NewBounds, then the adorner is redrawn from the final
                // bounds.
                UpdateAdornerPosition(currentPosition);

                UpdateOperation(currentPosition);

                CurrentMousePosition = currentPosition;

                if (BeforeBoundsUpdate != null)
                {
                    BeforeBoundsUpdate(this, EventArgs.Empty);
                }

                UpdateAdornerPositionAccordingToNewBounds();
            }

            private void UpdateOperation(Point currentPosition)
            {
                // Right and down from the anchor gives Align, right and up gives AlignTop, and any
                // leftward position gives AlignLeft whatever its Y; an equal X counts as
                // rightward.
                if (currentPosition.X >= _initialPosition.X)
                {
                    if (currentPosition.Y >= _initialPosition.Y)
                    {
                        _operation = InteractiveOperation.Align;
                    }
                    else
                    {
                        _operation = InteractiveOperation.AlignTop;
                    }
                }
                else
                {
                    if (currentPosition.Y <= _initialPosition.Y)
                    {
                        _operation = InteractiveOperation.AlignLeft;
                    }
                    else if (currentPosition.Y > _initialPosition.Y)
                    {
                        _operation = InteractiveOperation.AlignLeft;
                    }
                }
            }

            private void UpdateAdornerPosition(Point point)
            {
                // The two corners are normalized: anchor (100,50) and mouse (60,80) give a
                // rectangle at (60,50) of size 40 by 30.
                var adornerArea = new Rect(Math.Min(point.X, _initialPosition.X),
                    Math.Min(point.Y, _initialPosition.Y),
                    Math.Abs(point.X - _initialPosition.X),
                    Math.Abs(point.Y - _initialPosition.Y));
                _adorner.SetPosition(adornerArea);

                var modelView = _services.LayerServices.AdornerLayerToModelViewTransformation.TransformBounds(adornerArea);
                // Model-view values are truncated to int, and each size is at least 1, so a click
                // yields 1 by 1 bounds.
                int tempWidth = Math.Max((int)modelView.Width, 1);
                int tempHeight = Math.Max((int)modelView.Height, 1);
                NewBounds = Bounds.Create((int)modelView.X, (int)modelView.Y, tempWidth, tempHeight);
            }

            private void UpdateAdornerPositionAccordingToNewBounds()
            {
                // Converts the possibly snapped bounds back to the adorner layer, so the drawn
                // rectangle matches what Insert will use.
                var modelView = new Rect(NewBounds.Left, NewBounds.Top, NewBounds.Width, NewBounds.Height);
                var adornerArea = _services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(modelView);
                _adorner.SetPosition(adornerArea);
            }

            public event EventHandler BeforeBoundsUpdate;
        }
        #endregion
    }

}
