/*
 * Hosts a property editor, moves its "Bounds" editor into a size popup, and lets the user drag the
 * panel by its title bars. The constructor runs after InitializeComponent and walks the visual
 * tree of the first embedded item to find the popup, its toggle button and the contextual actions.
 * When the editor loads or its objects change, UpdateCustomEditors decides what is visible. A
 * title press captures the mouse, and moves are reported as deltas through EditorMoved until
 * release or capture loss. Editing with certain editor types raises the opacity events and hides
 * the selection adorner meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Prototypes.Extensions;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Documents.Views.Editors;


namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// EditorMovedBegin sets only MouseArgs, so MoveX and MoveY stay 0 there. EditorMoved fills in
    /// the delta since the last reported position, in root-visual coordinates.
    /// </summary>
    public class EditorMoveEventArgs : EventArgs
    {
        public MouseEventArgs MouseArgs { get; set; }

        public double MoveX { get; set; }

        public double MoveY { get; set; }
    }

    public partial class ControlPropertyEditor : UserControl
    {
        private readonly ContentControl _sizeContainer;
        private readonly Popup _sizeOptionsPopUp;
        private readonly ToggleButton _sizeOptionsButton;
        /// <summary>
        /// Editor types whose begin and end edit raise OpacityEditorOpened and OpacityEditorClosed.
        /// Matching uses IsInstanceOfType, so subclasses of these types count as well.
        /// </summary>
        private readonly List<Type> _opacityEditors = new List<Type>
        {
            {typeof(ColorEditor)},
            {typeof (FontEditor)},
            {typeof (EditableComboBoxEditor)},
            {typeof (ElementTypeEditor)},
        };

        private readonly ViewContextualActions _viewContextualActions;

        #region Members

        /// <summary>
        /// Stops the title handlers from being attached twice when Loaded fires more than once.
        /// </summary>
        private bool _mouseDownRegistered;
        /// <summary>
        /// The last pointer position sent to EditorMoved, in root-visual coordinates.
        /// </summary>
        private Point _previousPosition;
        /// <summary>
        /// The title element that holds mouse capture during a drag, so Unloaded can detach its
        /// handlers. It is null when no drag is running.
        /// </summary>
        private FrameworkElement _mouseEventsRegisteredFor;

        #endregion // Members

        public event EventHandler<EventArgs> OpacityEditorOpened;

        public event EventHandler<EventArgs> OpacityEditorClosed;

        public event EventHandler<EditorMoveEventArgs> EditorMoved;

        public event EventHandler<EditorMoveEventArgs> EditorMovedBegin;

        #region Constructor

        public ControlPropertyEditor()
        {
            InitializeComponent();

            Loaded += ControlPropertyEditorLoaded;
            Unloaded += ControlPropertyEditorUnloaded;
            ExplicitPropertyEditor.EditorBeginEdit += EditorBeginEdit;
            ExplicitPropertyEditor.EditorEndEdit += EditorEndEdit;
            ExplicitPropertyEditor.Loaded += ExplicitPropertyEditorLoaded;
            ExplicitPropertyEditor.ObjectsLoaded += PropertyEditorObjectsLoaded;

            // This assumes that the only elements inside the popup are the size options panel. If we ever add other elements
            // this needs to be updated!
            _sizeOptionsPopUp = ExplicitPropertyEditor.EmbeddedItems[0].FindVisualChildByType<Popup>(null, false);
            _sizeOptionsButton = ExplicitPropertyEditor.EmbeddedItems[0].FindVisualChildByType<ToggleButton>(null, false);
            _viewContextualActions = ExplicitPropertyEditor.EmbeddedItems[0].FindVisualChildByType<ViewContextualActions>(null, false);

            // Assumes the popup child is a DismissibleContent, wrapping a Border, wrapping a
            // ContentControl. Any other layout fails one of these casts.
            var dismissiblePopup = (DismissibleContent) _sizeOptionsPopUp.Child;
            var border = (Border) dismissiblePopup.Content;
            _sizeContainer = (ContentControl)border.Child;

            // Each time the popup opens, the size values are reloaded.
            _sizeOptionsPopUp.Opened += SizePopUpOpened;
        }

        #endregion // Constructor

        /// <summary>
        /// DataContext must be a ControlPropertyEditorBoundViewModel. Any other type makes the cast
        /// throw.
        /// </summary>
        private ControlPropertyEditorBoundViewModel ViewModel
        {
            get { return (ControlPropertyEditorBoundViewModel)DataContext; }
        }

        private void UpdateCustomEditors()
        {
            // For example, with two elements in DisplayOnElements the Bounds editor is still
            // placed in the popup, but its toggle button is collapsed. The container is hidden
            // only when there are no regular editors and neither the size button nor the
            // contextual actions are visible.
            var boundsEditor = ExplicitPropertyEditor.GetEditor("Bounds");
            if (boundsEditor != null)
            {
                _sizeContainer.Content = boundsEditor;
                _sizeOptionsButton.Visibility = ExplicitPropertyEditor.DisplayOnElements.Count > 1
                                                    ? Visibility.Collapsed
                                                    : Visibility.Visible;
            }
            else
            {
                _sizeOptionsButton.Visibility = Visibility.Collapsed;
            }

            var customEditorsShown = _sizeOptionsButton.Visibility == Visibility.Visible || _viewContextualActions.Visibility == Visibility.Visible;
            PropertyEditorContainer.Visibility = ExplicitPropertyEditor.HasEditors() || customEditorsShown ? Visibility.Visible : Visibility.Collapsed;
        }

        private void PropertyEditorObjectsLoaded(object sender, EventArgs e)
        {
            UpdateCustomEditors();
        }

        /// <summary>
        /// Syncs the title handlers with CanBeMoved. Because this runs only on Loaded, a later
        /// change to CanBeMoved takes effect at the next Loaded.
        /// </summary>
        private void ControlPropertyEditorLoaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel.CanBeMoved && !_mouseDownRegistered)
            {
                Title.MouseLeftButtonDown += TitleMouseLeftButtonDown;
                AddInteraction.Title.MouseLeftButtonDown += TitleMouseLeftButtonDown;
                EditInteraction.Title.MouseLeftButtonDown += TitleMouseLeftButtonDown;
                _mouseDownRegistered = true;
            }

            if (!ViewModel.CanBeMoved && _mouseDownRegistered)
            {
                Title.MouseLeftButtonDown -= TitleMouseLeftButtonDown;
                AddInteraction.Title.MouseLeftButtonDown -= TitleMouseLeftButtonDown;
                EditInteraction.Title.MouseLeftButtonDown -= TitleMouseLeftButtonDown;
                _mouseDownRegistered = false;
            }
        }

        /// <summary>
        /// Resets the size toggle and ends any drag that is still running, so no handlers stay
        /// attached to a title after unload.
        /// </summary>
        private void ControlPropertyEditorUnloaded(object sender, RoutedEventArgs e)
        {
            _sizeOptionsButton.IsChecked = false;

            if (_mouseEventsRegisteredFor != null)
            {
                UnregisterMouseEvents(_mouseEventsRegisteredFor);
            }
        }

        #region Mouse movement events

        /// <summary>
        /// The start position is recorded before capture is taken. If CaptureMouse fails, no move
        /// handlers are attached and EditorMovedBegin is not raised. The handlers are added on each
        /// press and removed on button up or capture loss.
        /// </summary>
        private void TitleMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var frameworkElement = (FrameworkElement)sender;
            _previousPosition = e.GetPosition(Application.Current.RootVisual);

            if (!frameworkElement.CaptureMouse())
            {
                return;
            }

            frameworkElement.MouseMove += TitleMouseMove;
            frameworkElement.LostMouseCapture += TitleLostMouseCapture;
            frameworkElement.MouseLeftButtonUp += TitleMouseLeftButtonUp;
            _mouseEventsRegisteredFor = frameworkElement;
            if (EditorMovedBegin != null)
            {
                EditorMovedBegin(this, new EditorMoveEventArgs
                                       {
                                           MouseArgs = e
                                       });
            }
        }

        private void TitleMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UnregisterMouseEvents((FrameworkElement) sender);
        }

        private void TitleLostMouseCapture(object sender, MouseEventArgs e)
        {
            UnregisterMouseEvents((FrameworkElement)sender);
        }

        /// <summary>
        /// Handlers are detached before capture is released, so any LostMouseCapture raised by the
        /// release does not enter this method again.
        /// </summary>
        private void UnregisterMouseEvents(FrameworkElement element)
        {
            element.MouseMove -= TitleMouseMove;
            element.LostMouseCapture -= TitleLostMouseCapture;
            element.MouseLeftButtonUp -= TitleMouseLeftButtonUp;
            element.ReleaseMouseCapture();
            _mouseEventsRegisteredFor = null;
        }

        /// <summary>
        /// Example: previous (100,50) and new (104,47) give MoveX 4 and MoveY -3, and (104,47)
        /// becomes the new reference. The reference only advances while EditorMoved has
        /// subscribers.
        /// </summary>
        private void TitleMouseMove(object sender, MouseEventArgs e)
        {
            if (EditorMoved != null)
            {
                Point newPosition = e.GetPosition(Application.Current.RootVisual);

                double moveX = newPosition.X - _previousPosition.X;
                double moveY = newPosition.Y - _previousPosition.Y;

                EditorMoved(this, new EditorMoveEventArgs
                                  {
                                      MoveX = moveX,
                                      MoveY = moveY,
                                      MouseArgs = e
                                  });

                _previousPosition = newPosition;
            }
        }

        #endregion // Mouse movement events

        /// <summary>
        /// Runs once, then unsubscribes. Later refreshes come through ObjectsLoaded.
        /// </summary>
        private void ExplicitPropertyEditorLoaded(object sender, RoutedEventArgs e)
        {
            UpdateCustomEditors();
            ExplicitPropertyEditor.Loaded -= ExplicitPropertyEditorLoaded;
        }

        /// <summary>
        /// Raises OpacityEditorOpened with null arguments and hides the "SelectionAdorner" while a
        /// matching editor is editing. EditorEndEdit reverses both steps.
        /// </summary>
        private void EditorBeginEdit(object sender, Infragistics.Models.PropertyEditor.EditingEventArgs e)
        {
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
        /// Mirrors EditorBeginEdit: raises OpacityEditorClosed and shows the "SelectionAdorner"
        /// again for the same editor types.
        /// </summary>
        private void EditorEndEdit(object sender, Infragistics.Models.PropertyEditor.EditingEventArgs e)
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
        /// The popup content is the Bounds editor placed there by UpdateCustomEditors, which is
        /// cast to ControlSizeEditor here.
        /// </summary>
        private void SizePopUpOpened(object sender, EventArgs e)
        {
            // Update the values when the popup is re-opened.
            var sizeEditor = (ControlSizeEditor) _sizeContainer.Content;
            sizeEditor.ReloadValues();
        }

        #region Events and commands

        private void OnDeleteInteractionLeftMouseButtonDown(object sender, RoutedEventArgs e)
        {
            // Anchors the remove-source popup to the clicked element. A sender that is not a
            // FrameworkElement yields null.
            SelectRemoveSourcePopup.RelativeTo = sender as FrameworkElement;
        }

        /// <summary>
        /// Opens the help address held in the resource string.
        /// </summary>
        private void OpenHelp(object sender, RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new Uri(SR.UnderstandingHelpDocUrl));
        }

        #endregion // Events and commands
    }
}
