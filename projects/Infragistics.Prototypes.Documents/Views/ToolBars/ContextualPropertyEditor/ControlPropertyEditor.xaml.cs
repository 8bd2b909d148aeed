using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Documents.Views.Adorners.ContextMenu;
using Infragistics.Prototypes.Documents.Views.Editors;
using Infragistics.Prototypes.Extensions;
using Type = System.Type;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Defines a class that encapsulates the partial view to display the property editor
    /// </summary>
    public partial class ControlPropertyEditor
    {
        #region Fields

        /// <summary>
        /// Matched with IsInstanceOfType, so subclasses count too. While one of these is being
        /// edited, the selection adorner is hidden and OpacityEditorOpened and OpacityEditorClosed
        /// are raised.
        /// </summary>
        readonly List<Type> _opacityEditors = new List<Type> { typeof(ColorEditor), typeof(FontEditor), typeof(EditableComboBoxEditor), typeof(ElementTypeEditor)};

        private readonly ViewContextualActions _viewContextualActions;
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlPropertyEditor"/> class.
        /// </summary>
        public ControlPropertyEditor()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(ControlPropertyEditorLoaded);
            Unloaded += ControlPropertyEditorUnloaded;
            ExplicitPropertyEditor.EditorBeginEdit += EditorBeginEdit;
            ExplicitPropertyEditor.EditorEndEdit += EditorEndEdit;
            ExplicitPropertyEditor.Loaded += ExplicitPropertyEditorLoaded;
            ExplicitPropertyEditor.ObjectsLoaded += PropertyEditorObjectsLoaded;
            // Must stay after InitializeComponent, which creates ExplicitPropertyEditor and its
            // embedded items. UpdateCustomEditors reads this field without a null check.
            _viewContextualActions = ExplicitPropertyEditor.EmbeddedItems[0].FindVisualChildByType<ViewContextualActions>();
        }

        #endregion //Ctor

        #region Private Members

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        private ControlPropertyEditorBoundViewModel ViewModel
        {
            get
            {
                return (ControlPropertyEditorBoundViewModel)DataContext;
            }
        }

        /// <summary>
        /// Updates the property editor visibility.
        /// </summary>
        private void UpdateCustomEditors()
        {
            // The embedded actions act on what the explicit editor has just loaded, set here rather than
            // bound because each load moves them into a new group. ApplyOnElements sets their Visibility.
            _viewContextualActions.Services = ExplicitPropertyEditor.DesignerServices;
            _viewContextualActions.ApplyOnElements = ExplicitPropertyEditor.DisplayOnElements;
            var viewContextualActionsVisible = _viewContextualActions.Visibility == Visibility.Visible;

            // Collapsed only when there are no editors and the contextual actions are not visible.
            PropertyEditorContainer.Visibility = ExplicitPropertyEditor.HasEditors() || viewContextualActionsVisible
                                                     ? Visibility.Visible
                                                     : Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the event PropertyEditorObjectsLoaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void PropertyEditorObjectsLoaded(object sender, EventArgs e)
        {
            UpdateCustomEditors();
        }

        /// <summary>
        /// Controls the property editor loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ControlPropertyEditorLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire each time the control re-enters the visual tree. The flag keeps the
            // title handlers attached at most once, so one press never starts two drags.
            // CanBeMoved is read only here, so a change takes effect at the next Loaded. A
            // DataContext that is null or of another type fails here.
            if (ViewModel.CanBeMoved && !_mouseDownRegistered)
            {
                Title.MouseLeftButtonDown += TitleMouseLeftButtonDown;
                AddInteraction.Title.MouseLeftButtonDown += TitleMouseLeftButtonDown;
                EditInteraction.Title.MouseLeftButtonDown += TitleMouseLeftButtonDown;
                _mouseDownRegistered = true;
            }
            else if (!ViewModel.CanBeMoved && _mouseDownRegistered)
            {
                Title.MouseLeftButtonDown -= TitleMouseLeftButtonDown;
                AddInteraction.Title.MouseLeftButtonDown -= TitleMouseLeftButtonDown;
                EditInteraction.Title.MouseLeftButtonDown -= TitleMouseLeftButtonDown;
                _mouseDownRegistered = false;
            }
        }

        /// <summary>
        /// Controls the property editor unloaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ControlPropertyEditorUnloaded(object sender, RoutedEventArgs e)
        {
            if (_mouseEventsRegisteredFor != null)
            {
                UnregisterMouseEvents(_mouseEventsRegisteredFor);
            }
        }

        /// <summary>
        /// Set some variables and register to some events to allow the property editor to be moved
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void TitleMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)sender;

            // Positions are taken against the root visual, not this panel, because the panel moves
            // while it is dragged and its own coordinates would shift under the pointer.
            _previousPosition = e.GetPosition(Application.Current.RootVisual);
           

            // If capture fails, no move handlers are attached and EditorMovedBegin is not raised,
            // so listeners never see a begin without a drag behind it.
            bool captured = element.CaptureMouse();
            if (!captured)
                return;

            element.MouseMove += TitleMouseMove;
            element.LostMouseCapture += TitleLostMouseCapture;
            element.MouseLeftButtonUp += TitleMouseLeftButtonUp;
            // Remembered so Unloaded can end a drag still in progress. UnregisterMouseEvents
            // clears it again.
            _mouseEventsRegisteredFor = element;
            if (EditorMovedBegin != null ) 
            {
                EditorMovedBegin(this, new EditorMoveEventArgs { MouseArgs = e });
            }
        }

        /// <summary>
        /// Titles the mouse left button up.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void TitleMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UnregisterMouseEvents((FrameworkElement)sender);
        }

        /// <summary>
        /// Titles the lost mouse capture.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void TitleLostMouseCapture(object sender, MouseEventArgs e)
        {
            UnregisterMouseEvents((FrameworkElement)sender);
        }

        /// <summary>
        /// Unregisters the mouse events.
        /// </summary>
        private void UnregisterMouseEvents(FrameworkElement element)
        {
            // Handlers come off before the capture is released, so a LostMouseCapture raised by
            // ReleaseMouseCapture finds no handler and this method is not entered a second time.
            // Mouse-up and lost capture both end the drag, and either may arrive first.
            element.MouseMove -= TitleMouseMove;
            element.LostMouseCapture -= TitleLostMouseCapture;
            element.MouseLeftButtonUp -= TitleMouseLeftButtonUp;
            element.ReleaseMouseCapture();
            _mouseEventsRegisteredFor = null;
        }

        /// <summary>
        /// Handles the event on the mouse move.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void TitleMouseMove(object sender, MouseEventArgs e)
        {
            // Deltas are taken between successive moves, not from the press point. For example,
            // previous (100, 50) and now (112, 47) give MoveX 12 and MoveY -3. _previousPosition
            // only advances while EditorMoved has a subscriber, so one added mid-drag first
            // receives the whole offset since the press or the last reported move.
            if (EditorMoved != null)
            {
                var position = e.GetPosition(Application.Current.RootVisual);
                var x = position.X - _previousPosition.X;
                var y = position.Y - _previousPosition.Y;

                EditorMoved(this, new EditorMoveEventArgs { MoveX = x, MoveY = y, MouseArgs = e });
                _previousPosition = position;
            }
        }

        /// <summary>
        /// Explicits the property editor loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ExplicitPropertyEditorLoaded(object sender, RoutedEventArgs e)
        {
            UpdateCustomEditors();
            // Runs once on first load; later refreshes come from ObjectsLoaded.
            ExplicitPropertyEditor.Loaded -= ExplicitPropertyEditorLoaded;
        }

        /// <summary>
        /// Editors the begin edit.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Models.PropertyEditor.EditingEventArgs"/> instance containing the event data.</param>
        private void EditorBeginEdit(object sender, EditingEventArgs e)
        {
            // sender is the inner edit control. Every begin must be paired with an end, or the
            // selection adorner stays hidden. The opened and closed events carry null arguments.
            if (_opacityEditors.Any(t => t.IsInstanceOfType(sender)))
            {
                if (OpacityEditorOpened != null)
                {
                    OpacityEditorOpened(this, null);
                }
                ExplicitPropertyEditor.DesignerServices.AdornerHandlingServices.HideAdorner("SelectionAdorner");
            }
        }

        /// <summary>
        /// Editors the end edit.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Models.PropertyEditor.EditingEventArgs"/> instance containing the event data.</param>
        private void EditorEndEdit(object sender, EditingEventArgs e)
        {
            if (_opacityEditors.Any(t => t.IsInstanceOfType(sender)))
            {
                if (OpacityEditorClosed != null)
                {
                    OpacityEditorClosed(this, null);
                }
                ExplicitPropertyEditor.DesignerServices.AdornerHandlingServices.ShowAdorner("SelectionAdorner");
            }
        }

        /// <summary>
        /// Called when [delete interaction left mouse button down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnDeleteInteractionLeftMouseButtonDown(object sender, RoutedEventArgs e)
        {
            // Becomes null when the sender is not a FrameworkElement.
            SelectRemoveSourcePopup.RelativeTo = sender as FrameworkElement;
        }

        /// <summary>
        /// Opens the help topic of the prototyping experience .
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OpenHelp(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new Uri(SR.UnderstandingHelpDocUrl));
        }

        #endregion

        #region Prive Fields

        private bool _mouseDownRegistered;
        private Point _previousPosition;
        private FrameworkElement _mouseEventsRegisteredFor;
        #endregion

        #region Public Event

        public event EventHandler<EventArgs> OpacityEditorOpened;

        public event EventHandler<EventArgs> OpacityEditorClosed;

        public event EventHandler<EditorMoveEventArgs> EditorMoved;

        public event EventHandler<EditorMoveEventArgs> EditorMovedBegin;
        #endregion
    }
}
