/*
 * Edits a property through a text box paired with a drop-down list shown in a popup.
 * OnApplyTemplate finds the template parts, fills the list from Values and hooks the handlers.
 * Hovering a list item previews it through NotifyPropertyChanged, and a flag stops ValueChanged
 * from rewriting the text meanwhile. Leaving the item re-notifies with the text's value, and
 * selecting an item commits it through InvokePropertyChanged and closes the popup. Opening the
 * popup raises begin-edit and listens for left presses under the editor's visual root and the
 * application's root visual; closing raises end-edit and removes those listeners. With
 * IsKeyValueItemsSource set, items are enum-to-text pairs: the text box shows the text and the
 * enum key is what gets pushed.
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
    /// <summary>
    /// A property editor that contains a text box and a combo which can be used to select a value from a list of possibile values.
    /// </summary>
    public class EditableComboBoxEditor : PropertyEditorControl
    {
        #region Constants and Dependency properties
        /// <summary>
        /// Dependency property for the item template.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(EditableComboBoxEditor), null);
        /// <summary>
        /// Dependency property for the values, represents the values of the combo.
        /// </summary>
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register("Values", typeof(IList<object>), typeof(EditableComboBoxEditor), null);

        /// <summary>
        /// Fallback source for Values: the Values getter turns these doubles into a list only when
        /// no Values list is set.
        /// </summary>
        public static readonly DependencyProperty DoubleValuesProperty = DependencyProperty.Register("DoubleValues", typeof(System.Windows.Media.DoubleCollection), typeof(EditableComboBoxEditor), null);

        /// <summary>
        /// Read once in OnApplyTemplate to show or collapse the "CaptionLabel" part; setting it
        /// after the template is applied changes nothing here.
        /// </summary>
        public static readonly DependencyProperty ShowCaptionProperty = DependencyProperty.Register("ShowCaption", typeof(bool), typeof(EditableComboBoxEditor), null);

        /// <summary>
        /// OnApplyTemplate makes the "ControlTooltip" part visible only when this string is
        /// non-empty.
        /// </summary>
        public static readonly DependencyProperty ControlTooltipProperty = DependencyProperty.Register("ControlTooltip", typeof(string), typeof(EditableComboBoxEditor), null);
        #endregion

        #region Member Variables
        /// <summary>
        /// List inside the popup; OnApplyTemplate fills it from Values, AddValues rebuilds it on
        /// each opening, and its events drive hover previews and selection.
        /// </summary>
        private ExtendedListBox _options;
        private Popup _popup;
        private ToggleButton _toggleButton;
        private Border _popupBorder;
        /// <summary>
        /// Holds the delegate that OpenPopup registers, so ClosePopup can remove that handler from
        /// both roots.
        /// </summary>
        private MouseButtonEventHandler _mouseButtonEventHandler;
        /// <summary>
        /// True while the pointer is over a list item; ValueChanged then leaves the text alone, so
        /// a hover preview does not overwrite what the text box shows.
        /// </summary>
        private bool _mouseOverItem;
        /// <summary>
        /// Keys that ContentKeyDown marks as handled.
        /// </summary>
        private readonly List<Key> _handledKeys = new List<Key> { Key.Delete, Key.Up, Key.Left, Key.Right, Key.Down };
        private TextBox _content;
        #endregion Member Variables
        /// <summary>
        /// Constructor.
        /// </summary>
        public EditableComboBoxEditor()
        {
            this.DefaultStyleKey = typeof(EditableComboBoxEditor);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the default style key is set before the
        /// tooltip is stored.
        /// </summary>
        public EditableComboBoxEditor(string tooltip = null)
            : this()
        {
            ControlTooltip = tooltip;
        }

        #region Properties
        /// <summary>
        /// Gets or sets the values of the combo as doubles.
        /// </summary>
        public DoubleCollection DoubleValues
        {
            get { return (DoubleCollection)this.GetValue(DoubleValuesProperty); }
            set { this.SetValue(DoubleValuesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the values, which were puted in the combo.
        /// </summary>
        public IList<object> Values
        {
            // A stored Values list wins; otherwise DoubleValues is copied into a new list each
            // call, so items added to that returned list are not kept. Example: DoubleValues {1,
            // 2, 4} and no Values gives a fresh list of boxed 1.0, 2.0, 4.0; with neither set the
            // result is null.
            get
            {
                var values = (IList<object>)this.GetValue(ValuesProperty);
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

            set { this.SetValue(ValuesProperty, value); }
        }


        public bool ShowCaption
        {
            get { return (bool)this.GetValue(ShowCaptionProperty); }

            set { this.SetValue(ShowCaptionProperty, value); }
        }

        public string ControlTooltip
        {
            get { return (string)this.GetValue(ControlTooltipProperty); }

            set { this.SetValue(ControlTooltipProperty, value); }
        }

        /// <summary>
        /// When true, every item in Values must be a KeyValuePair&lt;Enum, string&gt;, because
        /// GetKeyValuePair unboxes each item with a direct cast and anything else throws
        /// InvalidCastException.
        /// </summary>
        public bool IsKeyValueItemsSource { get; set; }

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
                return this._popup;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Sets the value of the property for the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="value">New value.</param>
        public override void SetPropertyValue(object obj, object value)
        {
            base.SetPropertyValue(obj, value);
            Value = value;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Every template part is optional: a missing or differently typed part leaves its
            // field null and its hookup below is skipped.
            this._options = this.GetTemplateChild("ListBox") as ExtendedListBox;
            if (_options != null)
            {
                _options.SelectionChanged += OnListBoxSelectionChanged;
                _options.ItemMouseEnter += OptionsItemMouseEnter;
                _options.ItemMouseLeave += OptionsItemMouseLeave;
                // Initial fill in declared order; AdjustPopupPosition later rebuilds the items
                // through AddValues each time the popup opens.
                if (Values != null)
                {
                    foreach (var value in Values)
                    {
                        _options.Items.Add(value);
                    }
                }
            }
            _popup = this.GetTemplateChild("OptionsPopup") as Popup;

            _popupBorder = this.GetTemplateChild("PopupBorder") as Border;
            if (_popupBorder != null)
            {
                // Size changes of the border re-run positioning, so the popup can flip above or
                // below the editor when its content grows.
                _popupBorder.SizeChanged += PopupSizeChanged;
            }

            _content = this.GetTemplateChild("Content") as TextBox;

            if (_content != null)
            {
                // Shows a value set before the template was applied; a null value leaves the text
                // untouched.
                if (Value != null)
                {
                    UpdateContentText(Value);
                }
                Content.KeyDown += ContentKeyDown;
            }

            this._toggleButton = this.GetTemplateChild("OptionsToggleButton") as ToggleButton;
            if ( _toggleButton != null )
            {
                _toggleButton.Click += ToggleButtonClick;
            }

            if (_content != null)
            {
                Content.LostFocus += ContentLostFocus;
            }

            // Hooked on the editor itself; the handler acts only on Escape while the popup is
            // open.
            KeyDown += EditableComboBoxEditorKeyDown;

            if (this.GetTemplateChild("CaptionLabel") is TextBlock captionLabel)
            {
                captionLabel.Visibility = this.ShowCaption ? Visibility.Visible : Visibility.Collapsed;
            }

            if ( this.GetTemplateChild("ControlTooltip") is ToolTip tooltipControl )
            {
                // Only ever set to visible here; an empty tooltip leaves the part's visibility as
                // the template defines it.
                if ( !string.IsNullOrEmpty( this.ControlTooltip ) )
                {
                    tooltipControl.Visibility = Visibility.Visible;
                }
            }
        }

        public void PopupSizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustPopupPosition();
        }

        public void ContentLostFocus(object sender, RoutedEventArgs e)
        {
            // Commits the typed text between begin-edit and end-edit. In key-value mode the text
            // is mapped back to the item whose text equals it; with no match the default pair
            // supplies a null key, so null is pushed. Example: items (Align.Left, "Left") and
            // (Align.Right, "Right") with text "Left" push Align.Left.
            RaiseBeginEdit();
            InvokePropertyChanged(IsKeyValueItemsSource ? (object)GetKeyValuePairByValue(_content.Text).Key : _content.Text);
            RaiseEndEdit();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Replaces Values with a copy of the given items; null keeps the current Values. The list
        /// in the popup shows them once AddValues next runs on opening.
        /// </summary>
        public void LoadValues(IEnumerable<object> values)
        {
            if (values == null)
            {
                return;
            }

            Values = new List<object>();
            foreach (var value in values)
            {
                Values.Add(value);
            }
        }

        #endregion

        #region Public overriden methods
        /// <summary>
        /// Also the target type that UpdateContentText passes to Property.ConvertTo.
        /// </summary>
        public override Type GetControlExpectedType()
        {
            return typeof(string);
        }
        #endregion

        #region Protected and private methods
        protected virtual void ContentKeyDown(object sender, KeyEventArgs e)
        {
            // Delete, the arrow keys and any key pressed with exactly Control held are marked
            // handled.
            if (_handledKeys.Contains(e.Key) || (Keyboard.Modifiers == ModifierKeys.Control))
            {
                e.Handled = true;
            }

            // Enter moves focus to the editor itself, so the text box loses focus and
            // ContentLostFocus commits the text.
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                Focus();
            }
        }

        /// <summary>
        /// Left empty: in this class begin-edit and end-edit are raised from OpenPopup, ClosePopup
        /// and ContentLostFocus instead.
        /// </summary>
        protected override void ConfigureEditEvents()
        {

        }        

        protected override void ValueChanged()
        {
            // A hovered item is only a preview, so the text keeps showing the real value.
            if (_mouseOverItem)
            {
                return;
            }
            
            if (_content != null)
            {
                UpdateContentText(Value);
            }
        }

        protected virtual void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddValues sets Initializing while it clears and refills the list; selection changes
            // caused by that must not commit anything.
            if (Initializing)
            {
                return;
            }
            if (_options.SelectedItem != null)
            {
                // Shows the selected item's text, or its pair's text in key-value mode; a null
                // selection clears the text.
                _content.Text = IsKeyValueItemsSource ? GetKeyValuePair(_options.SelectedItem).Value : _options.SelectedItem.ToString();
            }
            else
            {
                _content.Text = string.Empty;
            }
            
            // Commits the item itself, or its enum key in key-value mode, then closes the popup,
            // which also raises end-edit.
            InvokePropertyChanged(IsKeyValueItemsSource ? GetKeyValuePair(_options.SelectedItem).Key : _options.SelectedItem);
            ClosePopup();
        }

        protected virtual void OptionsItemMouseLeave(object sender, EventArgs e)
        {
            // Clears the hover flag and re-notifies with the value derived from the text, undoing
            // the preview without committing.
            _mouseOverItem = false;
            if (IsKeyValueItemsSource)
            {
                var value = GetKeyValuePairByValue(_content.Text);
                NotifyPropertyChanged(value.Key);
                return;
            }
            NotifyPropertyChanged(_content.Text);
        }

        protected virtual void OptionsItemMouseEnter(object sender, EventArgs e)
        {
            _mouseOverItem = true;

            // The sender is the hovered ListBoxItem and its DataContext is the underlying item;
            // notifying rather than invoking makes this a preview only.
            var element = (ListBoxItem)sender;
            NotifyPropertyChanged(IsKeyValueItemsSource ? GetKeyValuePair(element.DataContext).Key : element.DataContext);
        }

        protected virtual void ToggleButtonClick(object sender, RoutedEventArgs e)
        {
            // Positioning runs only before opening, since it rebuilds the list and measures
            // against the root visual.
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
            // Clearing the hover flag first keeps a preview from blocking later ValueChanged
            // updates after the list disappears.
            _mouseOverItem = false;
            _popup.IsOpen = false;

            if (_toggleButton != null)
            {
                _toggleButton.IsChecked = false;
            }
            RaiseEndEdit();
            // Both roots are cleaned up because OpenPopup registered the handler on both.
            GetRoot(this).RemoveHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler);
            Application.Current.RootVisual.RemoveHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler);
        }

        /// <summary>
        /// Virtual so a subclass that opens the popup from a different button supplies that
        /// button's height for the offset.
        /// </summary>
        protected virtual double GetButtonActualHeight()
        {
            return this._toggleButton.ActualHeight;
        }

        protected virtual void AddValues(bool shouldBeOnTop)
        {
            // Initializing suppresses OnListBoxSelectionChanged while the items are cleared and
            // refilled.
            this.Initializing = true;
            this._options.Items.Clear();

            if (Values != null)
            {
                if (shouldBeOnTop)
                {
                    // Reversed when the popup sits above, so the first value ends up nearest the
                    // button. Example: Values {1, 2, 4} become 4, 2, 1 from top to bottom.
                    for (int i = Values.Count - 1; i >= 0; i--)
                    {
                        this._options.Items.Add(Values[i]);
                    }
                }
                else
                {
                    foreach (var value in Values)
                    {
                        this._options.Items.Add(value);
                    }
                }
            }

            this.Initializing = false;
        }

        private void AdjustPopupPosition()
        {
            // Top-left corner of the popup in root-visual coordinates.
            var startPoint = this._popup.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));
            // Flips the popup above when its border would run past the bottom of the root visual.
            // Example: top at 500, border 200 high, root 600 high gives 700 > 600, so it goes on
            // top.
            var shouldBeOnTop = (startPoint.Y + this._popupBorder.ActualHeight) > Application.Current.RootVisual.RenderSize.Height;
            AddValues(shouldBeOnTop);
            if (shouldBeOnTop)
            {
                // Moves the popup up by the border height plus the button height. Example: border
                // 200 and button 24 give an offset of -224.
                _popup.VerticalOffset = -(this._popupBorder.ActualHeight) - GetButtonActualHeight();
            }
            else
            {
                _popup.VerticalOffset = 0;
            }
        }

        private void EditableComboBoxEditorKeyDown(object sender, KeyEventArgs e)
        {
            // Only Escape while the popup is open is handled here; every other key falls through
            // untouched.
            if (!_popup.IsOpen || e.Key != Key.Escape)
            {
                return;
            }

            // Restores the value held before editing, then closes the popup.
            Value = OriginalValue;
            ClosePopup();
            e.Handled = true;
        }

        private void OpenPopup()
        {
            _popup.IsOpen = true;
            if (_toggleButton != null)
            {
                _toggleButton.IsChecked = true;
            }

            _mouseButtonEventHandler = OnMouseLeftButtonDownHandler;

            RaiseBeginEdit();
            // Registered with handledEventsToo set to true, so presses that other controls already
            // handled still reach the handler.
            GetRoot(this).AddHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler, true);
            Application.Current.RootVisual.AddHandler(MouseLeftButtonDownEvent, _mouseButtonEventHandler, true);
        }

        private UIElement GetRoot(UIElement element)
        {
            // Climbs visual parents recursively and returns the topmost element, which is the
            // element itself when it has no parent.
            var parent = VisualTreeHelper.GetParent(element) as UIElement;
            if (parent == null)
            {
                return element;
            }

            return GetRoot(parent);
        }

        /// <summary>
        /// Runs for every left press under either root while the popup is open.
        /// </summary>
        private void OnMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            // Presses on the toggle button are left to its click handler, which closes the popup.
            if (_toggleButton != null && IsWithin(e.OriginalSource as DependencyObject, _toggleButton))
            {
                return;
            }
            ClosePopup();
        }

        private bool IsWithin(DependencyObject element, DependencyObject ancestor)
        {
            // Walks up visual parents from the pressed element; a null start, such as a source
            // that is not a DependencyObject, returns false.
            while (element != null)
            {
                if (element == ancestor)
                {
                    return true;
                }
                element = VisualTreeHelper.GetParent(element);
            }
            return false;
        }


        private void UpdateContentText(object value)
        {
            // Null keeps the current text.
            if (value == null)
            {
                return;
            }

            if (IsKeyValueItemsSource)
            {
                // Finds the item whose enum key has the same ToString as the value and shows its
                // text; with no match the default pair gives null text.
                var keyValue = GetKeyValuePairByKey(value);
                Property?.ConvertTo(keyValue.Key, GetControlExpectedType(), this.PropertyEditor.MetadataService);
                _content.Text = keyValue.Value;
            }
            else
            {
                // Converts the value through Property to the expected type and casts the result to
                // string.
                _content.Text = value == null ? string.Empty : (string)Property.ConvertTo(value, GetControlExpectedType(), this.PropertyEditor.MetadataService);
            }
        }

        private KeyValuePair<Enum, string> GetKeyValuePair(object o)
        {
            return (KeyValuePair<Enum, string>)o;
        }

        private KeyValuePair<Enum, string> GetKeyValuePairByValue(object value)
        {
            foreach (var values in Values)
            {
                var key = GetKeyValuePair(values);
                if (Equals(key.Value, value.ToString()))
                {
                    return key;
                }
            }
            return default(KeyValuePair<Enum, string>);
        }

        private KeyValuePair<Enum, string> GetKeyValuePairByKey(object value)
        {
            if (value != null)
            {
                foreach (var values in Values)
                {
                    var key = GetKeyValuePair(values);
                    if (key.Key.ToString().Equals(value.ToString()))
                    {
                        return key;
                    }
                }
            }
            return default(KeyValuePair<Enum, string>);
        }
        #endregion
    }
}
