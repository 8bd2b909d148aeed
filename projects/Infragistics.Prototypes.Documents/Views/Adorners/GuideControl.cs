/*
 * A guide line for a document designer that moves along one axis on a Canvas. It can be dragged
 * with the mouse, nudged with arrow keys, or set by typing into a text box shown in a popup. The
 * flags _isActive, _isConfiguring and _isMouseDown, together with the visual states, track whether
 * the guide is inactive, active (focused and reacting to keys), moving or being configured. A drag
 * starts on mouse down with mouse capture, forwards each move to the view model, and ends on mouse
 * up or lost capture. Every committed change is bracketed by BeginPositionChange and
 * EndPositionChange, and deleting or hiding is left to listeners through events.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners {
	using System;
	using Infragistics.Prototypes.Controls;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using Infragistics.Controls.Menus;


	public class GuideControl : Control {
		/// <summary>
		/// Vertical guides travel along Y and respond to Up and Down; Horizontal guides travel
		/// along X and respond to Left and Right.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
		                                                                                            typeof(Orientation),
		                                                                                            typeof(GuideControl),
		                                                                                            null);
		/// <summary>
		/// When false, a left-button press is ignored, so the guide can be neither dragged nor
		/// activated by clicking.
		/// </summary>
		public static readonly DependencyProperty EnabledProperty = DependencyProperty.Register("Enabled",
		                                                                                        typeof(bool),
		                                                                                        typeof(GuideControl),
		                                                                                        null);

		/// <summary>
		/// Position in pixels along the guide's axis; the valid range is 0 to TopLimit inclusive.
		/// Any change recomputes AdjustedPosition and Display.
		/// </summary>
		public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position",
		                                                                                         typeof(int),
		                                                                                         typeof(GuideControl),
		                                                                                         new PropertyMetadata(
			                                                                                         UpdateAdjustedPositionAndDisplay));

		/// <summary>
		/// The largest valid Position; changing it also recomputes placement and visibility, since
		/// a guide can fall outside the new limit.
		/// </summary>
		public static readonly DependencyProperty TopLimitProperty = DependencyProperty.Register("TopLimit",
		                                                                                          typeof(double),
		                                                                                          typeof(GuideControl),
		                                                                                          new PropertyMetadata(
			                                                                                          UpdateAdjustedPositionAndDisplay));

		/// <summary>
		/// Filled from TopLimit when typed input is rejected, for the template to show.
		/// </summary>
		public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage",
		                                                                                              typeof(string),
		                                                                                              typeof(GuideControl),
		                                                                                              null);

		/// <summary>
		/// Written only by UpdateAdjustedPosition: true while moving or while Position is at most
		/// TopLimit.
		/// </summary>
		public static readonly DependencyProperty DisplayProperty = DependencyProperty.Register("Display",
		                                                                                        typeof(bool),
		                                                                                        typeof(GuideControl),
		                                                                                        null);

		/// <summary>
		/// The most characters the position text box accepts.
		/// </summary>
		private const int MaxDigits = 5;
		/// <summary>
		/// The pointer coordinate at the first move of a drag, taken as the anchor for later
		/// offsets; GoToMovingMode clears it.
		/// </summary>
		private double? _lastPosition;
		private double _adjustedPosition;
		private bool _isMouseDown;
		private bool _isConfiguring;
		/// <summary>
		/// Set by the first RaiseBeginPositionChange and cleared by RaiseEndPositionChange, so
		/// nested begins raise the event only once.
		/// </summary>
		private bool _isChanging;
		private bool _isActive;
		/// <summary>
		/// Set after one invalid commit of typed text, so that a second invalid commit in a row
		/// abandons the edit.
		/// </summary>
		private bool _invalidText;
		private TextBox _positionText;
		private DismissiblePopup _dismissibleContent;
		private Infragistics.Controls.Menus.XamMenuItem _deleteMenuItem;
		private XamMenuItem _deleteAllMenuItem;
		private XamMenuItem _toggleVisibility;
		private FrameworkElement _header;
		private Storyboard _highlightAfterMoveStoryboard;
		/// <summary>
		/// Keeps GuideLostFocus from being subscribed twice, which would run GoToInactiveMode twice
		/// per focus loss.
		/// </summary>
		private bool _lostFocusRegistered;
		private GuideViewModel _viewModel;

		public GuideControl() {
			MouseEnter += GuideControlMouseEnter;
			MouseLeave += GuideControlMouseLeave;
			MouseLeftButtonDown += GuideControlMouseLeftButtonDown;
			SizeChanged += GuideSizeChanged;
			KeyDown += GuideKeyDown;
		}

		public Double TopLimit {
			get { return (Double) GetValue(TopLimitProperty); }
			set { SetValue(TopLimitProperty, value); }
		}

		public Boolean Display {
			get { return (Boolean) GetValue(DisplayProperty); }
			set { SetValue(DisplayProperty, value); }
		}

		public Orientation Orientation {
			get { return (Orientation) GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		public Int32 Position {
			get { return (Int32) GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}

		public Boolean Enabled {
			get { return (Boolean) GetValue(EnabledProperty); }
			set { SetValue(EnabledProperty, value); }
		}

		/// <summary>
		/// The Canvas coordinate of the guide's leading edge, derived from Position by
		/// GetAdjustedPosition; setting it moves the guide at once.
		/// </summary>
		public Double AdjustedPosition {
			get { return _adjustedPosition; }
			set {
				_adjustedPosition = value;
				UpdateVisualPosition();
			}
		}

		public String ErrorMessage {
			get { return (String) GetValue(ErrorMessageProperty); }
			set { SetValue(ErrorMessageProperty, value); }
		}

		/// <summary>
		/// A guide deleted by its own Deleted (a key, or a drag out of the page) is still handled
		/// here afterwards, while WPF has already set its removed container's data context to a
		/// placeholder; the guide keeps the view model it had.
		/// </summary>
		private GuideViewModel ViewModel {
			get { return _viewModel = DataContext as GuideViewModel ?? _viewModel; }
		}

		/// <summary>
		/// Each template part is looked up by name, and handlers are attached only to the parts
		/// that are found.
		/// </summary>
		public override void OnApplyTemplate() {
			_header = GetTemplateChild("GuideHeader") as FrameworkElement;
			_positionText = GetTemplateChild("PositionTextBox") as TextBox;
			if (_positionText != null) {
				_positionText.KeyDown += PositionTextKeyDown;
				_positionText.LostFocus += PositionTextLostFocus;
			}
			_dismissibleContent = GetTemplateChild("DismissiblePopup") as DismissiblePopup;
			if (_dismissibleContent != null) {
				_dismissibleContent.Opened += DismissibleContentOpened;
			}

			var editMenu = GetTemplateChild("EditMenuItem") as XamMenuItem;
			if (editMenu != null) {
				editMenu.Click += EditItemClick;
			}

			_toggleVisibility = GetTemplateChild("ToggleVisibilityMenuItem") as XamMenuItem;
			if (_toggleVisibility != null) {
				_toggleVisibility.Click += HideMenuItemClick;
			}

			_deleteMenuItem = GetTemplateChild("DeleteMenuItem") as XamMenuItem;
			if (_deleteMenuItem != null) {
				_deleteMenuItem.Click += DeleteMenuItemClick;
			}

			_deleteAllMenuItem = GetTemplateChild("DeleteAllMenuItem") as XamMenuItem;
			if (_deleteAllMenuItem != null) {
				_deleteAllMenuItem.Click += DeleteAllMenuItemClick;
			}
			_highlightAfterMoveStoryboard = GetTemplateChild("HighlightAfterMove") as Storyboard;
			base.OnApplyTemplate();
		}

		/// <summary>
		/// Removing the handler before adding it keeps a single subscription when this is called
		/// repeatedly.
		/// </summary>
		public void StartMoving(UIElement moveArea) {
			moveArea.MouseMove -= GuideMouseMove;
			moveArea.MouseMove += GuideMouseMove;
		}

		/// <summary>
		/// Ends any drag in the view model before writing the model position, then raises
		/// EndPositionChange to close the change bracket.
		/// </summary>
		public void GoToInactiveMode(UIElement moveArea) {
			_isActive = false;
			ViewModel.EndMovingGuide();

			ReleaseMouseCapture();

			LostMouseCapture -= GuideLostMouseCapture;
			moveArea.MouseMove -= GuideMouseMove;
			MouseLeftButtonUp -= GuideMouseLeftButtonUp;

			ViewModel.UpdateModelPosition();
			RaiseEndPositionChange();
			VisualStateManager.GoToState(this, "Inactive", true);
			VisualStateManager.GoToState(this, "NotMoving", true);
		}

		private void GuideKeyDown(object sender, KeyEventArgs e) {
			if (!_isActive) {
				return;
			}
			// The keys the active guide acts on stop here: bubbling on, they would reach the
			// designer's input layer too, which deletes or nudges the selected controls.
			e.Handled = e.Key == Key.Delete || e.Key == Key.Escape || e.Key == Key.Enter ||
				e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down;
			// Holding Shift makes each step 10 pixels instead of 1. For example, Shift+Right on a
			// horizontal guide at 100 moves it to 110. Arrow keys across the guide's axis are
			// swallowed but do nothing.
			switch (e.Key) {
				case Key.Delete:
					if (Deleted != null) {
						Deleted(this, null);
					}
					break;
				case Key.Escape:
					// Escape leaves active mode only when no drag is under way.
					if (!ViewModel.IsMoving) {
						GoToInactiveMode(this);
					};
					break;
				case Key.Enter:
					GoToConfiguringMode();
					break;
				case Key.Right:
					if (Orientation == Orientation.Horizontal) {
						MovePixels((Keyboard.Modifiers & ModifierKeys.Shift) != 0 ? 10 : 1);
					}
					break;
				case Key.Left:
					if (Orientation == Orientation.Horizontal) {
						MovePixels((Keyboard.Modifiers & ModifierKeys.Shift) != 0 ? -10 : -1);
					}
					break;
				case Key.Up:
					if (Orientation == Orientation.Vertical) {
						MovePixels((Keyboard.Modifiers & ModifierKeys.Shift) != 0 ? -10 : -1);
					}
					break;
				case Key.Down:
					if (Orientation == Orientation.Vertical) {
						MovePixels((Keyboard.Modifiers & ModifierKeys.Shift) != 0 ? 10 : 1);
					}
					break;
			}
		}

		private void DeleteAllMenuItemClick(object sender, EventArgs e) {
			if (DeleteAll != null) {
				DeleteAll(this, null);
			}
		}

		private void DeleteMenuItemClick(object sender, EventArgs e) {
			if (Deleted != null) {
				Deleted(this, null);
			}
		}

		private void EditItemClick(object sender, EventArgs e) {
			GoToConfiguringMode();
		}

		private void HideMenuItemClick(object sender, EventArgs e) {
			if (ToggleVisibility != null) {
				ToggleVisibility(this, null);
			}
		}

		/// <summary>
		/// Enter moves focus back to the guide, so the text box loses focus and
		/// PositionTextLostFocus validates and commits.
		/// </summary>
		private void PositionTextKeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Enter) {
				Focus();
			}
			if (e.Key == Key.Escape) {
				// Leaving configuring mode before RejectChanges moves focus away means
				// PositionTextLostFocus returns early and does not treat Escape as a commit.
				GoToNotConfiguringMode();
				RejectChanges();
			}
			// Only top-row digits, numpad digits, Backspace and Tab reach the box. Enter and
			// Escape are also swallowed here after they have been acted on.
			if ((e.Key < Key.D0 || e.Key > Key.D9) && (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
				e.Key != Key.Back && e.Key != Key.Tab) {
				e.Handled = true;
			}
			// Checked against the text before this key applies, so once it holds MaxDigits
			// characters any key but Backspace and Tab is swallowed.
			if (_positionText.Text.Length >= MaxDigits && e.Key != Key.Back && e.Key != Key.Tab) {
				e.Handled = true;
			}
		}

		/// <summary>
		/// Restores the text from the model's position and moves focus from the text box to the
		/// guide.
		/// </summary>
		private void RejectChanges() {
			_positionText.Text = ViewModel.Guide.Position.ToString();
			_invalidText = false;
			Focus();
		}

		private void PositionTextLostFocus(object sender, RoutedEventArgs e) {
			// Focus loss during a mouse press is left to the mouse-up path, which decides between
			// activating and configuring.
			if (!_isConfiguring || _isMouseDown) {
				return;
			}

			// Validity is judged from Position, not by parsing the text box.
			bool isValid = IsValidPosition();
			// This is the second invalid commit in a row, so the guide gives up on the edit and
			// goes back to inactive.
			if (_invalidText && !isValid) {
				//reject changes
				RejectChanges();
				GoToValidTextInput();
				GoToInactiveMode(this);
				_invalidText = false;
			}
			else {
				_invalidText = !isValid;
				if (_invalidText) {
					RejectChanges();
					// RejectChanges clears the flag; it stays set so that the next invalid commit
					// is the second.
					_invalidText = true;
					GoToInvalidTextInput();
				}
				else {
					GoToValidTextInput();
					GoToNotConfiguringMode();
				}
			}
		}

		private void GuideLostFocus(object sender, RoutedEventArgs e) {
			GoToInactiveMode(this);
			UnregisterLostFocus();
		}

		private void DismissibleContentOpened(object sender, EventArgs e) {
			_positionText.UpdateLayout();
			_positionText.Focus();
			_positionText.SelectAll();
		}

		private void GuideSizeChanged(object sender, SizeChangedEventArgs e) {
			UpdateAdjustedPosition();
		}

		/// <summary>
		/// Shared change callback for Position and TopLimit.
		/// </summary>
		private static void UpdateAdjustedPositionAndDisplay(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			var guide = (GuideControl) d;
			guide.UpdateAdjustedPosition();
		}

		/// <summary>
		/// Vertical guides travel along Y, all others along X. A guide made by an ItemsControl's
		/// item template is placed through its item container, the Canvas's child.
		/// </summary>
		private void UpdateVisualPosition() {
			//this method positions the guide appropiately
			UIElement placed = VisualTreeHelper.GetParent(this) as ContentPresenter ?? (UIElement) this;
			if (Orientation == Orientation.Vertical) {
				Canvas.SetTop(placed, AdjustedPosition);
			}
			else {
				Canvas.SetLeft(placed, AdjustedPosition);
			}
		}

		private void UpdateAdjustedPosition() {
			//calculates visual position and whether should be displayed
			if (IsValidPosition() || ViewModel.IsMoving) {
				AdjustedPosition = GetAdjustedPosition(Position);
			}
			Display = ViewModel.IsMoving || Position <= TopLimit;
		}

		/// <summary>
		/// Centers the guide on its position along the axis of travel. For example, a horizontal
		/// guide 6 pixels wide at Position 100 gets a Left of 97.
		/// </summary>
		private double GetAdjustedPosition(Int32 position) {
			double adjustment = Orientation == Orientation.Horizontal ? ActualWidth : ActualHeight;

			return position - adjustment / 2;
		}

		private void GuideControlMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			if (!Enabled) {
				return;
			}
			// Marks the press so that PositionTextLostFocus and GuideControlMouseLeave ignore this
			// interaction until mouse up.
			_isMouseDown = true;
			RegisterLostFocus();
			Focus();
			MouseLeftButtonUp += GuideMouseLeftButtonUp;
			// Capture keeps move and up events coming to the guide when the pointer leaves it, and
			// losing capture ends the interaction through GuideLostMouseCapture.
			CaptureMouse();
			LostMouseCapture += GuideLostMouseCapture;

			StartMoving(this);
			e.Handled = true;
		}

		/// <summary>
		/// Coordinates are relative to the guide itself, on the axis it travels.
		/// </summary>
		private double GetPosition(MouseEventArgs e) {
			if (Orientation == Orientation.Horizontal) {
				Point p = e.GetPosition(this);
				return p.X;
			}
			return e.GetPosition(this).Y;
		}

		private void GuideMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			//event is invoked also after doing configuration, just to pass focus; need to keep focus to delete guide
			if (!ViewModel.IsMoving) {
				//bring back active state; this event is fired if we were only clicking and not dragging guide
				if (!_isActive && !_isConfiguring) {
					GoToActiveMode();
				}
				else {
					GoToConfiguringMode();
				}
			}
			else {
				// A drag has ended, so the drop is committed, or the guide is deleted if dropped
				// outside the valid range.
				GoToActiveModeAfterMove();
			}
			_isMouseDown = false;
			e.Handled = true;
		}

		private void GuideMouseMove(object sender, MouseEventArgs e) {
			if (!ViewModel.IsMoving) {
				GoToMovingMode();
			}

			if (!_lastPosition.HasValue) {
				_lastPosition = GetPosition(e);
			}
			// For example, if the first move is at x=3 and a later one at x=8, the offset is 5 and
			// Position 100 becomes 105; the int cast truncates 4.7 to 4.
			double offset = GetPosition(e) - _lastPosition.Value;
			int position = Position + (int)offset;
			// The target position is computed now and handed to the view model later on the
			// dispatcher.
			Deployment.Current.Dispatcher.BeginInvoke(() => ViewModel.UpdatePositionWhileMoving(position));
		}

		/// <summary>
		/// Detaches all drag handlers and opens configuring mode; if it is already open, it passes
		/// through NotConfiguring first so Configuring is entered afresh.
		/// </summary>
		private void GoToConfiguringMode() {
			ReleaseMouseCapture();

			LostMouseCapture -= GuideLostMouseCapture;
			MouseMove -= GuideMouseMove;
			MouseLeftButtonUp -= GuideMouseLeftButtonUp;
			if (_isConfiguring) {
				VisualStateManager.GoToState(this, "NotConfiguring", true);
			}
			VisualStateManager.GoToState(this, "Configuring", true);
			_isConfiguring = true;
		}

		private void GoToNotConfiguringMode() {
			VisualStateManager.GoToState(this, "ValidTextInput", true);
			VisualStateManager.GoToState(this, "NotConfiguring", true);
			_isConfiguring = false;
		}

		/// <summary>
		/// Commits typed input: BeginPositionChange is raised here, and GoToInactiveMode raises the
		/// matching EndPositionChange. The highlight animation then plays.
		/// </summary>
		private void GoToValidTextInput() {
			VisualStateManager.GoToState(this, "ValidTextInput", true);
			GoToNotConfiguringMode();

			if (IsValidPosition()) {
				RaiseBeginPositionChange();
				ViewModel.UpdateModelPosition();
			}
			//go back to mode when guide is not active
			GoToInactiveMode(this);
			_highlightAfterMoveStoryboard.Begin();
		}

		/// <summary>
		/// Reopens the popup with the error text, keeping the user in the text box.
		/// </summary>
		private void GoToInvalidTextInput() {
			_dismissibleContent.IsOpen = true;
			_positionText.Focus();
			ErrorMessage = Views.SR.PositionMustBeBetween0AndSize(TopLimit);
			VisualStateManager.GoToState(this, "InvalidTextInput", true);
		}

		/// <summary>
		/// The model position is still updated and EndPositionChange still raised after a deletion,
		/// relying on ViewModel keeping its last view model.
		/// </summary>
		private void GoToActiveModeAfterMove() {
			ViewModel.EndMovingGuide();
			//remove guide if it's dragged outside page boundries
			if (!IsValidPosition()) {
				if (Deleted != null) {
					Deleted(this, null);
				}
			}
			ViewModel.UpdateModelPosition();
			RaiseEndPositionChange();
			GoToActiveMode();
		}

		/// <summary>
		/// Detaches the drag handlers and takes focus so that GuideKeyDown receives keys.
		/// GuideLostFocus later drops the guide back to inactive.
		/// </summary>
		private void GoToActiveMode() {
			ReleaseMouseCapture();

			LostMouseCapture -= GuideLostMouseCapture;
			MouseMove -= GuideMouseMove;
			MouseLeftButtonUp -= GuideMouseLeftButtonUp;

			VisualStateManager.GoToState(this, "Active", true);
			_isActive = true;
			RegisterLostFocus();
			Focus();
		}

		private void RegisterLostFocus() {
			if (!_lostFocusRegistered) {
				LostFocus += GuideLostFocus;
				_lostFocusRegistered = true;
			}
		}

		/// <summary>
		/// Clears the flag so that the next RegisterLostFocus subscribes again.
		/// </summary>
		private void UnregisterLostFocus() {
			LostFocus -= GuideLostFocus;
			_lostFocusRegistered = false;
		}

		/// <summary>
		/// Clearing _lastPosition makes the next GuideMouseMove take a fresh anchor. Begin is
		/// raised before the view model starts moving the guide.
		/// </summary>
		private void GoToMovingMode() {
			_lastPosition = null;
			UpdateLayout();

			VisualStateManager.GoToState(this, "NotConfiguring", true);
			VisualStateManager.GoToState(this, "Moving", true);
			VisualStateManager.GoToState(this, "Active", true);
			RaiseBeginPositionChange();
			ViewModel.StartMovingGuide(this);
		}

		/// <summary>
		/// Losing capture, for example to another element, ends the interaction as if the guide
		/// were released.
		/// </summary>
		private void GuideLostMouseCapture(object sender, MouseEventArgs e) {
			GoToInactiveMode(this);
		}

		private bool IsValidPosition() {
			return IsValidPosition(Position);
		}

		/// <summary>
		/// Both ends are included: with TopLimit 800, positions 0 to 800 are valid and 801 or -1
		/// are not.
		/// </summary>
		private bool IsValidPosition(int position) {
			return position <= TopLimit && position >= 0;
		}

		/// <summary>
		/// Keeps the hover highlight while the guide is pressed or active.
		/// </summary>
		private void GuideControlMouseLeave(object sender, MouseEventArgs e) {
			if (!_isMouseDown && !_isActive) {
				VisualStateManager.GoToState(this, "Inactive", true);
			}
		}

		/// <summary>
		/// Hover shows the Active look, except during a drag or while configuring.
		/// </summary>
		private void GuideControlMouseEnter(object sender, MouseEventArgs e) {
			if (!ViewModel.IsMoving && !_isConfiguring) {
				VisualStateManager.GoToState(this, "Active", true);
			}
		}

		/// <summary>
		/// A step that would leave the valid range is dropped, not clamped. For example,
		/// Shift+Right at 795 with TopLimit 800 would give 805, so the guide stays at 795.
		/// </summary>
		private void MovePixels(int pixels) {
			int newPosition = Position + pixels;
			if (!IsValidPosition(newPosition)) {
				return;
			}
			RaiseBeginPositionChange();
			Position = newPosition;

			ViewModel.UpdateModelPosition();
			RaiseEndPositionChange();
		}

		/// <summary>
		/// Raised before a change of position, at most once until EndPositionChange follows.
		/// </summary>
		public event EventHandler<EventArgs> BeginPositionChange;

		private void RaiseBeginPositionChange() {
			if (!_isChanging) {
				_isChanging = true;
				if (BeginPositionChange != null) {
					BeginPositionChange(this, null);
				}

			}
		}

		public event EventHandler<EventArgs> EndPositionChange;

		/// <summary>
		/// Clearing _isChanging after notifying listeners lets the next change raise
		/// BeginPositionChange again.
		/// </summary>
		private void RaiseEndPositionChange() {
			if (EndPositionChange != null) {
				EndPositionChange(this, null);
			}
			_isChanging = false;
		}

		/// <summary>
		/// Raised with null arguments from the Delete key, the delete menu item, or a drag that
		/// ends out of range; listeners do the removal.
		/// </summary>
		public event EventHandler<EventArgs> Deleted;
		/// <summary>
		/// Raised with null arguments from the delete-all menu item.
		/// </summary>
		public event EventHandler<EventArgs> DeleteAll;
		/// <summary>
		/// Raised with null arguments from the visibility menu item; the guide does not change its
		/// own visibility.
		/// </summary>
		public event EventHandler<EventArgs> ToggleVisibility;
	}
}
