/*
 * Provides a property editor that pairs a free-text box with a drop-down list of suggested values
 * shown in a popup. Values come from Values or, failing that, from DoubleValues, and the list's
 * position in the items control is mapped back to those values, through a reversed copy when the
 * popup opens above the box. Picking or hovering an item pushes it to the property through
 * InvokePropertyChanged, while typed text is converted to the type of the first value and
 * committed when the text box loses focus. Opening the popup hooks mouse-down handlers on the
 * visual root, the application root and the overlay so that a click elsewhere closes it, and
 * closing removes them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Models.PropertyEditor.Utils;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class EditableComboBoxEditor : PropertyEditorControl
    {
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate),
                typeof(EditableComboBoxEditor),
                null);

        public static readonly DependencyProperty ValuesProperty =
                DependencyProperty.Register("Values", typeof(IList<object>),
                                            typeof(EditableComboBoxEditor),
                                            null);

        public static readonly DependencyProperty DoubleValuesProperty =
                DependencyProperty.Register("DoubleValues", typeof(DoubleCollection),
                                            typeof(EditableComboBoxEditor),
                                            null);

        public static readonly DependencyProperty ShowCaptionProperty =
             DependencyProperty.Register("ShowCaption", typeof(bool),
                                         typeof(EditableComboBoxEditor), null);

        public static readonly DependencyProperty ControlTooltipProperty =
             DependencyProperty.Register("ControlTooltip", typeof(string), typeof(EditableComboBoxEditor),
                                         null);

        /// <summary>
        /// List part from the template; its item order matches Values, or _reversed when that is
        /// set.
        /// </summary>
        private ExtendedListBox _options;

        private Popup _popup;

        private ToggleButton _toggleButton;

        private Border _popupBorder;

        private Canvas _popupOverlay;

        private MouseButtonEventHandler _mouseButtonEventHandler;

        /// <summary>
        /// True while the pointer is over a list item, so the previewed value pushed by hover does
        /// not rewrite the text box or selection in ValueChanged.
        /// </summary>
        private bool _mouseOverItem;

        private TextBox _content;

        /// <summary>
        /// Reversed copy of Values used while the list is shown above the box; non-null means list
        /// indices must be read against this copy rather than Values.
        /// </summary>
        private IList<object> _reversed;

        /// <summary>
        /// Keys that ContentKeyDown marks handled so they do not continue routing up from the text
        /// box.
        /// </summary>
        private readonly List<Key> _handledKeys = new List<Key>
                                                      {
                                                          Key.Delete,
                                                          Key.Up,
                                                          Key.Left,
                                                          Key.Right,
                                                          Key.Down
                                                      };

        public EditableComboBoxEditor()
        {
            DefaultStyleKey = typeof(EditableComboBoxEditor);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the default style key is still set before the
        /// tooltip is stored.
        /// </summary>
        public EditableComboBoxEditor(string tooltip = null)
            : this()
        {
            ControlTooltip = tooltip;
        }

        public DoubleCollection DoubleValues
        {
            get
            {
                return (DoubleCollection)GetValue(DoubleValuesProperty);
            }
            set
            {
                SetValue(DoubleValuesProperty, value);
            }
        }

        /// <summary>
        /// Falls back to DoubleValues when nothing has been set here, building a new list on every
        /// read, so changes to that returned list are not kept.
        /// </summary>
        public IList<object> Values
        {
            get
            {
                var values = (IList<object>)GetValue(ValuesProperty);
                if (values != null)
                {
                    return values;
                }

                if (DoubleValues == null)
                {
                    return null;
                }

                return new List<object>(DoubleValues.Cast<object>());
            }
            set
            {
                SetValue(ValuesProperty, value);
            }
        }

        public Func<object, string> ToStringConverter { get; set; }

        public bool ShowCaption
        {
            get
            {
                return (bool)GetValue(ShowCaptionProperty);
            }
            set
            {
                SetValue(ShowCaptionProperty, value);
            }
        }

        public string ControlTooltip
        {
            get
            {
                return (string)GetValue(ControlTooltipProperty);
            }
            set
            {
                SetValue(ControlTooltipProperty, value);
            }
        }

        protected TextBox Content
        {
            get
            {
                return _content;
            }
        }

        protected ExtendedListBox Options
        {
            get
            {
                return _options;
            }
        }

        protected Popup PopUp
        {
            get
            {
                return _popup;
            }
        }

        protected bool IsReversed
        {
            get
            {
                return _reversed != null;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Items below are added in natural order, so any reversed mapping from a previous
            // template must be dropped.
            _reversed = null;

            _options = GetTemplateChild("ListBox") as ExtendedListBox;

            if (_options != null)
            {
                _options.SelectionChanged += OnListBoxSelectionChanged;
                _options.ItemMouseEnter += OptionsItemMouseEnter;
                _options.ItemMouseLeave += OptionsItemMouseLeave;

                if (Values != null)
                {
                    foreach (var value in Values)
                    {
                        _options.Items.Add(value);
                    }
                }

                // Selects the current value's position in the freshly filled list;
                // UpdateSelectedItem yields no selection when the value is not found.
                if (Value != null)
                {
                    UpdateSelectedItem(Value);
                }
            }

            // The popup methods use _popup, _popupBorder and _popupOverlay without null checks, so
            // the template is expected to supply these parts.
            _popup = GetTemplateChild("OptionsPopup") as Popup;

            _popupBorder = GetTemplateChild("PopupBorder") as Border;

            if (_popupBorder != null)
            {
                _popupBorder.SizeChanged += PopupSizeChanged;
            }

            _popupOverlay = GetTemplateChild("PopupOverlay") as Canvas;

            _content = GetTemplateChild("Content") as TextBox;

            if (_content != null)
            {
                if (Value != null)
                {
                    UpdateContentText(Value);
                }

                _content.KeyDown += ContentKeyDown;
            }

            _toggleButton = GetTemplateChild("OptionsToggleButton") as ToggleButton;

            if (_toggleButton != null)
            {
                _toggleButton.Click += ToggleButtonClick;
            }

            if (_content != null)
            {
                _content.LostFocus += ContentLostFocus;
            }

            KeyDown += EditableComboBoxEditorKeyDown;

            var caption = GetTemplateChild("CaptionLabel") as TextBlock;

            if (caption != null)
            {
                caption.Visibility = ShowCaption ? Visibility.Visible : Visibility.Collapsed;
            }

            var toolTip = GetTemplateChild("ControlTooltip") as ToolTip;

            if (toolTip != null && !string.IsNullOrEmpty(ControlTooltip))
            {
                toolTip.Visibility = Visibility.Visible;
            }
        }

        public void PopupSizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustPopupPosition();
        }

        /// <summary>
        /// Commits typed text: it is converted to the expected type, and if conversion throws, no
        /// edit is raised and the property keeps its value.
        /// </summary>
        public void ContentLostFocus(object sender, RoutedEventArgs e)
        {
            object newValue;

            try
            {
                newValue = Property.ConvertTo(_content.Text, GetControlExpectedType(), PropertyEditor.MetadataService);
            }
            catch (Exception)
            {
                return;
            }

            RaiseBeginEdit();

            InvokePropertyChanged(newValue);

            RaiseEndEdit();
        }

        /// <summary>
        /// Replacing Values with a new list means the getter returns that list, so the added items
        /// are stored; a null argument leaves everything unchanged.
        /// </summary>
        public void LoadValues(IEnumerable<object> values)
        {
            if (values == null)
            {
                return;
            }

            _reversed = null;

            Values = new List<object>();

            foreach (var value in values)
            {
                Values.Add(value);
            }
        }

        /// <summary>
        /// The type of the first value decides how text is converted, e.g. values 1.5 and 2.0 give
        /// double; an empty or missing list falls back to string.
        /// </summary>
        public override Type GetControlExpectedType()
        {
            return Values != null && Values.Count > 0
                    ? Values[0].GetType()
                    : typeof(string);
        }

        protected virtual void ContentKeyDown(object sender, KeyEventArgs e)
        {
            // Control combinations are treated like the listed keys and stop routing here.
            if (_handledKeys.Contains(e.Key) || Keyboard.Modifiers == ModifierKeys.Control)
            {
                e.Handled = true;
            }

            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                // Moves focus to the editor itself so the text box loses focus and
                // ContentLostFocus commits the typed text.
                Focus();
            }
        }

        /// <summary>
        /// Left empty so that the base class wires no edit events of its own; this class raises
        /// begin and end edits itself.
        /// </summary>
        protected override void ConfigureEditEvents()
        {
        }

        protected override void ValueChanged()
        {
            // During hover preview the property change comes from OptionsItemMouseEnter, and the
            // display must keep the real selection.
            if (_mouseOverItem)
            {
                return;
            }

            if (_content != null)
            {
                UpdateContentText(Value);
                UpdateSelectedItem(Value);
            }
        }

        protected virtual void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Set while AddValues rebuilds the list, so the selection changes caused by clearing
            // and reselecting do not push values or close the popup.
            if (Initializing)
            {
                return;
            }

            var selectedValue = GetSelectedValue();

            if (selectedValue != null)
            {
                UpdateContentText(GetSelectedValue());

                InvokePropertyChanged(GetSelectedValue());
            }

            ClosePopup();
        }

        protected virtual void OptionsItemMouseLeave(object sender, EventArgs e)
        {
            _mouseOverItem = false;
            // Ends the hover preview by restoring the selected value, or the value from before
            // editing when nothing is selected.
            InvokePropertyChanged(GetSelectedValue() ?? OriginalValue);
        }

        protected virtual void OptionsItemMouseEnter(object sender, EventArgs e)
        {
            _mouseOverItem = true;
            var listBoxItem = (ListBoxItem)sender;
            var dataContext = listBoxItem.DataContext;
            // The hovered item's data context is located in the list so that its index can be
            // mapped back to Values, which matters when items were turned into strings.
            var index = _options.Items.IndexOf(dataContext);
            InvokePropertyChanged(GetSelectedValue(index, dataContext));
        }

        protected virtual void ToggleButtonClick(object sender, RoutedEventArgs e)
        {
            // Position, and with it the item order, is recomputed only before opening, because the
            // popup may need to flip above the box.
            if (!_popup.IsOpen)
            {
                AdjustPopupPosition();
            }

            if (_popup.IsOpen)
            {
                ClosePopup();
            }
            else
            {
                OpenPopup();
            }
        }

        protected void ClosePopup()
        {
            if (!_popup.IsOpen)
            {
                return;
            }

            _mouseOverItem = false;
            _popup.IsOpen = false;

            if (_toggleButton != null)
            {
                _toggleButton.IsChecked = false;
            }

            // Pairs with the RaiseBeginEdit in OpenPopup.
            RaiseEndEdit();

            // Uses the same stored delegate instance that OpenPopup added, so that removal matches
            // the registered handlers.
            GetRoot(this).RemoveHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler);

            Application.Current.RootVisual.RemoveHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler);

            _popupOverlay.RemoveHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler);

            var element = Application.Current.RootVisual as FrameworkElement;

            if (element != null)
            {
                element.SizeChanged -= RootSizeChanged;
            }
        }

        protected virtual double GetButtonActualHeight()
        {
            return _toggleButton.ActualHeight;
        }

        protected virtual void AddValues(bool shouldBeOnTop)
        {
            // Selection is captured before the list is cleared, because clearing loses it.
            Initializing = true;

            var selectedValue = GetSelectedValue() ?? OriginalValue;

            _options.Items.Clear();

            if (Values != null)
            {
                IEnumerable<object> values = Values;

                if (shouldBeOnTop)
                {
                    // When shown above the box the list is reversed so the first value ends up at
                    // the bottom, nearest the text box.
                    _reversed = Values.Reverse().ToList();
                    values = _reversed;
                }
                else
                {
                    _reversed = null;
                }

                if (ToStringConverter != null)
                {
                    // Converted items become display strings, which is why selection is tracked by
                    // index and mapped back through GetSelectedValue instead of using the item
                    // itself.
                    values = values.Select(ToStringConverter);
                }

                foreach (var value in values)
                {
                    _options.Items.Add(value);
                }
            }

            UpdateSelectedItem(selectedValue);

            Initializing = false;
        }

        protected void Reposition()
        {
            AdjustPopupPosition();
        }

        /// <summary>
        /// Places the popup in root coordinates: its offsets cancel its own position so its origin
        /// sits at the root's corner, the overlay covers the whole root, and the content is placed
        /// at the popup's original spot. Example: popup at Y 500, border 200 high, root 600 high
        /// gives 700 &gt; 600, so with a 24-high button the content goes to 500 - 200 - 24 = 276.
        /// </summary>
        protected virtual void AdjustPopupPosition(bool addValues = true)
        {
            Point popupPosition;

            try
            {
                // Transforming fails when the popup is not in the visual tree with the root, and
                // then nothing is moved.
                popupPosition = _popup.TransformToVisual(Application.Current.RootVisual).Transform(new Point());
            }
            catch (Exception)
            {
                return;
            }

            var rootSize = Application.Current.RootVisual.RenderSize;
            // A collapsed border counts as zero height so it never forces the list above the box.
            var borderActualHeight = _popupBorder.Visibility == Visibility.Collapsed ? 0 : _popupBorder.ActualHeight;

            var showOnTop = popupPosition.Y + borderActualHeight > rootSize.Height;

            _popup.VerticalOffset = -popupPosition.Y;
            _popup.HorizontalOffset = -popupPosition.X;

            // The overlay's first child is taken to be the visible list content.
            var popupContent = _popupOverlay.Children[0];

            Canvas.SetLeft(popupContent, popupPosition.X);
            _popupOverlay.Width = rootSize.Width;
            _popupOverlay.Height = rootSize.Height;

            if (addValues)
            {
                AddValues(showOnTop);
            }

            if (showOnTop)
            {
                Canvas.SetTop(popupContent, popupPosition.Y - borderActualHeight - GetButtonActualHeight());
                return;
            }

            Canvas.SetTop(popupContent, popupPosition.Y);
        }

        /// <summary>
        /// Maps a list index to the stored value: through _reversed when reversed, else through
        /// Values; an index of -1 or past the end gives null. Without any Values the list item
        /// itself is returned.
        /// </summary>
        protected virtual object GetSelectedValue(int index, object value)
        {
            if (Values != null)
            {
                if (index != -1 && index < Values.Count)
                {
                    if (_reversed != null)
                    {
                        return _reversed[index];
                    }

                    return Values[index];
                }

                return null;
            }

            return value;
        }

        private object GetSelectedValue()
        {
            return _options != null
                    ? GetSelectedValue(_options.SelectedIndex, _options.SelectedItem)
                    : null;
        }

        private void RootSizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustPopupPosition();
        }

        private void EditableComboBoxEditorKeyDown(object sender, KeyEventArgs e)
        {
            // Escape only acts while the popup is open; it restores the value from before editing
            // and closes the list.
            if (!_popup.IsOpen || e.Key != Key.Escape)
            {
                return;
            }

            InvokePropertyChanged(OriginalValue);
            ClosePopup();
            e.Handled = true;
        }

        private void OpenPopup()
        {
            if (_popup.IsOpen)
            {
                return;
            }

            _popup.IsOpen = true;

            if (_toggleButton != null)
            {
                _toggleButton.IsChecked = true;
            }

            _mouseButtonEventHandler = OnMouseLeftButtonDownHandler;

            RaiseBeginEdit();

            // Handlers on both roots are registered with handledEventsToo so clicks already
            // handled by other controls still close the popup.
            GetRoot(this).AddHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler, true);

            Application.Current.RootVisual.AddHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler, true);

            // The overlay handler ignores handled clicks, so clicks consumed by the list items
            // themselves do not close it here.
            _popupOverlay.AddHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler, false);

            var element = Application.Current.RootVisual as FrameworkElement;

            if (element != null)
            {
                // Keeps the popup placed correctly when the application root resizes while open;
                // ClosePopup unhooks it.
                element.SizeChanged += RootSizeChanged;
            }
        }

        /// <summary>
        /// Walks visual parents recursively and returns the topmost element, or the element itself
        /// when it has no parent.
        /// </summary>
        private UIElement GetRoot(UIElement element)
        {
            var parent = VisualTreeHelper.GetParent(element) as UIElement;

            if (parent == null)
            {
                return element;
            }

            return GetRoot(parent);
        }

        private void OnMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            // Presses on the toggle button are left to ToggleButtonClick, which closes the list.
            if (IsInToggleButton(e.OriginalSource as DependencyObject))
            {
                return;
            }

            ClosePopup();
        }

        /// <summary>
        /// Walks up from the clicked element through visual parents, so a click on any part inside
        /// the toggle button counts.
        /// </summary>
        private bool IsInToggleButton(DependencyObject element)
        {
            while (element != null)
            {
                if (element == _toggleButton)
                {
                    return true;
                }

                element = VisualTreeHelper.GetParent(element);
            }

            return false;
        }

        private void UpdateSelectedItem(object value)
        {
            if (Values != null)
            {
                // IndexOf gives -1 for a value not in the list, which clears the selection.
                _options.SelectedIndex = _reversed != null
                                            ? _reversed.IndexOf(value)
                                            : Values.IndexOf(value);
            }
            else
            {
                _options.SelectedItem = value;
            }
        }

        private void UpdateContentText(object value)
        {
            if (_content != null)
            {
                var expectedType = GetControlExpectedType();

                // The value is first converted to the type of the values so the text matches how
                // list items are shown; a null result blanks the text.
                var convertedValue = Property.ConvertTo(value, expectedType, PropertyEditor.MetadataService);

                if (convertedValue != null)
                {
                    var content = ToStringConverter != null
                                        ? ToStringConverter(convertedValue)
                                        : convertedValue.ToString();

                    _content.Text = content;
                }
                else
                {
                    _content.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Casts an item to an enum key and display string pair; it throws when Values holds items
        /// of any other type.
        /// </summary>
        private KeyValuePair<Enum, string> GetKeyValuePair(object o)
        {
            return (KeyValuePair<Enum, string>)o;
        }

        private KeyValuePair<Enum, string> GetKeyValuePairByValue(object value)
        {
            // Compares each pair's display string with the value's text and returns the first
            // match.
            foreach (var item in Values)
            {
                var keyValuePair = GetKeyValuePair(item);

                if (string.Equals(keyValuePair.Value, value.ToString()))
                {
                    return keyValuePair;
                }
            }

            // The default pair, with a null key and null text, means no match was found.
            return new KeyValuePair<Enum, string>();
        }

        private KeyValuePair<Enum, string> GetKeyValuePairByKey(object value)
        {
            // A null value skips the search and yields the default pair; otherwise keys are
            // matched by their text form.
            if (value != null)
            {
                foreach (var item in Values)
                {
                    var keyValuePair = GetKeyValuePair(item);

                    if (keyValuePair.Key.ToString().Equals(value.ToString()))
                    {
                        return keyValuePair;
                    }
                }
            }

            return new KeyValuePair<Enum, string>();
        }
    }
}
