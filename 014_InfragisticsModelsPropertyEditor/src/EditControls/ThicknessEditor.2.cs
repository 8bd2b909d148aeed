/*
 * Edits a Thickness through the inherited popup list of preset numbers plus a "Custom" entry that
 * swaps the list for a grid of four side text boxes. Preset hover and selection go through
 * GetValueFromItem, and side-box edits go through GetNewValue and ProcessSample, all virtual so
 * RoundingEditor can retarget them to CornerRadius. LoadFields refreshes the label, boxes and
 * sample from Value on activation, on each toggle click and on each value change outside a hover.
 * The _loadingFields flag keeps those writes from being pushed back. Typed side values are clamped
 * to the range 0 to _maxValue before being pushed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Input;
using Infragistics.Models.PropertyEditor.Utils;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Property editor for thickness.
    /// </summary>
    public class ThicknessEditor : EditableComboBoxEditor
    {
        /// <summary>
        /// Label of the extra list entry; items are compared by ToString, so any item whose text
        /// equals this takes the Custom path.
        /// </summary>
        private const string CustomItem = "Custom";

        #region Members

        private TextBox _leftValue;
        private TextBox _topValue;
        private TextBox _rightValue;
        private TextBox _bottomValue;
        private Grid _customValueGrid;
        private Border _popUpBorder;
        private Border _sampleRectangle;
        /// <summary>
        /// Separate hover flag, since the base one is private; this class's ValueChanged override
        /// reads this one.
        /// </summary>
        private bool _mouseOverItem;
        /// <summary>
        /// False until the first EndTextEditorEdit or Escape; while false, Enter skips re-pushing
        /// the side boxes.
        /// </summary>
        private bool _throwValueChanged;
        private bool _loadingFields;
        /// <summary>
        /// Upper clamp for typed side values; RoundingEditor passes 80 instead of the default 200.
        /// </summary>
        private double _maxValue = 200;
        /// <summary>
        /// Last non-uniform value seen by LoadFromValue; GetValueFromContentText returns it while
        /// the label reads "...".
        /// </summary>
        private Thickness _customValue;
        private Button _openButton;
        /// <summary>
        /// Label inside the open button; the Content property below hides the base text box, so
        /// code in this class reads this label.
        /// </summary>
        private TextBlock _contentTextBlock;
        #endregion Members

        /// <summary>
        /// Constructor.
        /// </summary>
        public ThicknessEditor(double maxValue = 200)
        {            
            this._maxValue = maxValue;
            this.DefaultStyleKey = typeof(ThicknessEditor);
        }

        #region Public properties
        /// <summary>
        /// Gets the SampleRectangle.
        /// </summary>
        public Border SampleRectangle
        {
            get
            {
                return this._sampleRectangle;
            }
        }

        /// <summary>
        /// Gets the Left TextBox instance.
        /// </summary>
        public TextBox LeftValue
        {
            get
            {
                return this._leftValue;
            }
        }
        
        /// <summary>
        /// Gets the Right TextBox instance.
        /// </summary>
        public TextBox RightValue
        {
            get
            {
                return this._rightValue;
            }
        }

        /// <summary>
        /// Gets the Top TextBox instance.
        /// </summary>
        public TextBox TopValue
        {
            get
            {
                return this._topValue;
            }
        }

        /// <summary>
        /// Gets the Bottom TextBox instance.
        /// </summary>
        public TextBox BottomValue
        {
            get
            {
                return this._bottomValue;
            }
        }

        protected TextBlock Content
        {
            get
            {
                return this._contentTextBlock;
            }
        }
        #endregion        

        #region Public overriden methods
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._popUpBorder = this.GetTemplateChild("PopupBorder") as Border;
            this._customValueGrid = this.GetTemplateChild("CustomThicknessGrid") as Grid;
            // Each side box gets the same three handlers: TextChanged pushes the value, KeyDown
            // filters keys and GotFocus selects the text.
            this._leftValue = GetTemplateChild("Left") as TextBox;
            if (_leftValue != null)
            {
                _leftValue.TextChanged += TextBoxTextChanged;
                _leftValue.KeyDown += TextBoxKeyDown;
                _leftValue.GotFocus += TextBoxGotFocus;
            }

            this._rightValue = GetTemplateChild("Right") as TextBox;
            if (_rightValue != null)
            {
                _rightValue.TextChanged += TextBoxTextChanged;
                _rightValue.KeyDown += TextBoxKeyDown;
                _rightValue.GotFocus += TextBoxGotFocus;
            }

            this._topValue = GetTemplateChild("Top") as TextBox;
            if (_topValue != null)
            {
                _topValue.TextChanged += TextBoxTextChanged;
                _topValue.KeyDown += TextBoxKeyDown;
                _topValue.GotFocus += TextBoxGotFocus;
            }

            this._bottomValue = GetTemplateChild("Bottom") as TextBox;
            if (_bottomValue != null)
            {
                _bottomValue.TextChanged += TextBoxTextChanged;
                _bottomValue.KeyDown += TextBoxKeyDown;
                _bottomValue.GotFocus += TextBoxGotFocus;
            }

            this._sampleRectangle = this.GetTemplateChild("Sample") as Border;

            _openButton = GetTemplateChild("OpenButton") as Button;

            if (_openButton != null)
            {
                _openButton.Click += ToggleButtonClick;
                // The label is looked up by name inside the button.
                _contentTextBlock = _openButton.FindName("Content") as TextBlock;
            }

            // Custom goes first after the base fill; AddValues inserts it again on each rebuild.
            Options.Items.Insert(0, CustomItem);
        }

        public override void Activated()
        {
            base.Activated();
            LoadFields();
        }
        #endregion        

        #region Protected methods
        protected override void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Initializing)
            {
                return;
            }

            var text = Options.SelectedItem != null ? Options.SelectedItem.ToString() : string.Empty;
            // Custom swaps the list for the side-box grid and puts focus on the left box without
            // committing anything.
            if (text == CustomItem)
            {
                this._popUpBorder.Visibility = Visibility.Collapsed;
                this._customValueGrid.Visibility = Visibility.Visible;
                this._leftValue.Focus();

                // The handler is detached around the reset because a null selection would
                // otherwise run the preset branch and unbox null to double, which throws.
                this.Options.SelectionChanged -= this.OnListBoxSelectionChanged;
                this.Options.SelectedItem = null; //We are doing this to be able to click to the Custom item again;
                this.Options.SelectionChanged += this.OnListBoxSelectionChanged;
            }
            else
            {
                // A preset shows its number and commits through GetValueFromItem. Example: 4 shows
                // "4" and commits Thickness(4), or CornerRadius(4) in RoundingEditor.
                this.Content.Text = ((double)Options.SelectedItem).ToString(CultureInfo.InvariantCulture);
                this.InvokePropertyChanged(GetValueFromItem((double)Options.SelectedItem));
                this.ClosePopup();
            }

            _mouseOverItem = false;
        }

        protected virtual object GetValueFromItem(double selectedItem)
        {
            return new Thickness(selectedItem);
        }

        /// <summary>
        /// Leaving an item re-notifies with the value the label stands for, undoing the hover
        /// preview.
        /// </summary>
        protected override void OptionsItemMouseLeave(object sender, EventArgs e)
        {
            _mouseOverItem = false;
            object value = GetValueFromContentText();
            this.NotifyPropertyChanged(value);
        }

        protected virtual object GetValueFromContentText()
        {
            // Example: "3" gives Thickness(3) and "..." gives the stored custom value; any other
            // label must parse as an invariant-culture number.
            return Content.Text == "..." ? this._customValue : new Thickness(double.Parse(Content.Text, CultureInfo.InvariantCulture));
        }

        protected override void OptionsItemMouseEnter(object sender, EventArgs e)
        {
            _mouseOverItem = true;

            var element = (ListBoxItem)sender;
            // The Custom entry sets the hover flag but previews nothing.
            if (element.DataContext.ToString() != CustomItem)
            {
                NotifyPropertyChanged(GetValueFromItem((double)element.DataContext));
            }
        }

        protected override void ToggleButtonClick(object sender, RoutedEventArgs e)
        {
            // The base toggles the popup; afterwards the fields are reloaded and the list view
            // restored, so every opening starts on the list rather than the grid.
            base.ToggleButtonClick(sender, e);
            LoadFields();

            this._popUpBorder.Visibility = Visibility.Visible;
            this._customValueGrid.Visibility = Visibility.Collapsed;
        }

        protected override void ValueChanged()
        {
            // A hover preview must not reload the fields.
            if (_mouseOverItem)
            {
                return;
            }

            if (this.Content != null)
            {
                this.LoadFields();
            }
        }

        protected void ProcessChangeAndInvokeChanged(object senderEditor)
        {
            // Reads all four boxes, updates the sample, then commits the combined value.
            var newValue = this.GetNewValue();
            this.ProcessSample(newValue);
            this.InvokePropertyChanged(newValue);
        }

        protected virtual void ProcessSample(object newValue)
        {
            this._sampleRectangle.BorderThickness = (Thickness)newValue;
        }

        protected virtual object GetNewValue()
        {
            // Empty boxes count as 0; parsing uses the invariant culture, and the constructor
            // order is left, top, right, bottom.
            var newValue = new Thickness(
                double.Parse(string.IsNullOrEmpty(_leftValue.Text) ? "0" : _leftValue.Text, CultureInfo.InvariantCulture),
                double.Parse(string.IsNullOrEmpty(_topValue.Text) ? "0" : _topValue.Text, CultureInfo.InvariantCulture),
                double.Parse(string.IsNullOrEmpty(_rightValue.Text) ? "0" : _rightValue.Text, CultureInfo.InvariantCulture),
                double.Parse(string.IsNullOrEmpty(_bottomValue.Text) ? "0" : _bottomValue.Text, CultureInfo.InvariantCulture));
            return newValue;
        }

        protected override double GetButtonActualHeight()
        {
            // The popup's upward offset is measured from the open button instead of the base
            // toggle button.
            return this._openButton.ActualHeight;
        }

        protected override void AddValues(bool shouldBeOnTop)
        {
            base.AddValues(shouldBeOnTop);

            // Custom stays nearest the button: last when the list is reversed above, first
            // otherwise.
            if (shouldBeOnTop)
            {
                this.Options.Items.Add(CustomItem);
            }
            else
            {
                this.Options.Items.Insert(0, CustomItem);
            }

            // Measuring with unlimited space gives the grid's natural height for the margin below.
            this._customValueGrid.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            // Above the button, the grid is pushed down so it lines up with the bottom of the
            // list. Example: list 180 high and grid 100 gives a top margin of 80.
            this._customValueGrid.Margin =  shouldBeOnTop ? new Thickness(0, this.Options.ActualHeight - this._customValueGrid.DesiredSize.Height, 00, 0) : new Thickness(0);
            
        }

        protected virtual void LoadFromValue()
        {
            // A null Value fills the boxes with 1 but labels "...". Example: Thickness(2) shows
            // "2"; Thickness(1, 2, 1, 2) shows "..." and is stored as the custom value.
            var value = Value != null ? (Thickness)this.Value : new Thickness(1);
            if (value.Left == value.Top && value.Top == value.Bottom && value.Bottom == value.Right)
            {
                Content.Text = ((double)value.Top).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                Content.Text = "...";
                _customValue = value;
            }

            if (Value == null)
            {
                Content.Text = "...";
            }

            _leftValue.Text = ((double)value.Left).ToString(CultureInfo.InvariantCulture);
            _topValue.Text = ((double)value.Top).ToString(CultureInfo.InvariantCulture);
            _rightValue.Text = ((double)value.Right).ToString(CultureInfo.InvariantCulture);
            _bottomValue.Text = ((double)value.Bottom).ToString(CultureInfo.InvariantCulture);
            _sampleRectangle.BorderThickness = value;
        }

        /// <summary>
        /// Runs LoadFromValue, an override too, while TextBoxTextChanged ignores the side boxes,
        /// so loading them pushes nothing back.
        /// </summary>
        private void LoadFields()
        {
            _loadingFields = true;
            try
            {
                this.LoadFromValue();
            }
            finally
            {
                // Reset in finally so a failed load, such as a Value that is not a Thickness, does
                // not leave side-box edits ignored from then on.
                _loadingFields = false;
            }
        }

        #endregion

        #region Private methods
        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            //We need this to select the content, so a user can type a number directly.
            ((TextBox)sender).SelectAll();
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Writes made by LoadFields are skipped, and only text that passes validation is
            // pushed.
            if (!_loadingFields && ValidateValue((TextBox)sender))
            {
                this.ProcessChangeAndInvokeChanged(sender);
            }
        }

        private bool ValidateValue(TextBox text)
        {
            double value;
            // Float plus AllowThousands in the invariant culture: "1,000" reads as 1000, while ""
            // or "abc" fails, so nothing is pushed and the box is left as typed.
            if (double.TryParse(text.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                // Out-of-range numbers are replaced by the nearest bound, selected, and not pushed
                // on this call. Example: with a maximum of 200, typing 250 rewrites the box to
                // "200".
                if (value < 0)
                {
                    text.Text = 0.ToString(CultureInfo.InvariantCulture);
                    text.SelectAll();
                    return false;
                }

                if (value > _maxValue)
                {
                    text.Text = _maxValue.ToString(CultureInfo.InvariantCulture);
                    text.SelectAll();
                    return false;
                }

                return true;
            }
            return false;
        }

        private void EndTextEditorEdit(object sender)
        {
            // Enter re-pushes the four boxes only after a previous Enter or Escape has set the
            // flag.
            if (_throwValueChanged)
            {
                this.ProcessChangeAndInvokeChanged(sender);
            }

            _throwValueChanged = true;

            RaiseEndEdit();
            ClosePopup();
        }

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // After Enter ends the edit, the filter below still marks the key handled, since Enter
            // is not a digit.
            if (e.Key == Key.Enter)
            {
                EndTextEditorEdit(sender);
            }

            // Escape ends the edit and closes the popup but keeps values already pushed from the
            // boxes.
            if (e.Key == Key.Escape)
            {
                this._throwValueChanged = true;
                this.RaiseEndEdit();
                this.ClosePopup();
                return;
            }

            // Only digits, numpad digits, Backspace and Tab pass; any other key not already
            // handled, including the decimal point, minus and arrows, is marked handled.
            if (!e.Handled
                && !(e.Key >= Key.D0 && e.Key <= Key.D9)
                && !(e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                && e.Key != Key.Back && e.Key != Key.Tab)
            {
                e.Handled = true;
            }
        }
        #endregion Private methods
    }
}
