/*
 * Edits a Thickness through a drop-down of uniform values plus a Custom entry that swaps the popup
 * to four text boxes for left, top, right and bottom. Picking or hovering a list item pushes a
 * uniform value built by GetValueFromItem. Editing a box reads all four boxes through GetNewValue,
 * updates the sample border and pushes the result. LoadFromValue writes the current Value back
 * into the display text and boxes under the _loadingFields flag, so those writes are not taken as
 * edits. Its virtual members let a subclass such as RoundingEditor edit another value type.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class ThicknessEditor : EditableComboBoxEditor
    {
        /// <summary>
        /// Text of the list entry that opens the four-box view. It sits first in the list, or last
        /// when IsReversed.
        /// </summary>
        private const string CustomItem = "Custom";
        /// <summary>
        /// Upper bound that ValidateValue clamps typed values to. The constructor overwrites this
        /// initializer.
        /// </summary>
        private readonly double _maxValue = 200;
        private TextBox _leftValue;
        private TextBox _topValue;
        private TextBox _rightValue;
        private TextBox _bottomValue;
        private Grid _customValueGrid;
        private Border _popUpBorder;
        private Border _sampleRectangle;
        /// <summary>
        /// True while the pointer rests on a list item whose value is being previewed. ValueChanged
        /// checks it so the preview does not reload the fields.
        /// </summary>
        private bool _mouseOverItem;
        /// <summary>
        /// Decides whether Enter in a box pushes the boxes' value. It starts false and is set by
        /// EndTextEditorEdit and by Escape, so an Enter before either has run does not push.
        /// </summary>
        private bool _throwValueChanged = false;
        /// <summary>
        /// Set only by LoadFields, so TextBoxTextChanged can tell programmatic writes from typing.
        /// </summary>
        private bool _loadingFields;
        /// <summary>
        /// Last non-uniform Thickness loaded, which GetValueFromContentText returns while the
        /// display shows "...".
        /// </summary>
        private Thickness? _customValue;
        private Button _openButton;
        private TextBlock _contentTextBlock;
        private System.Windows.Controls.Primitives.Popup _optionsPopup;
        private Canvas _popupOverlay;

        public ThicknessEditor(double maxValue = 200)
        {
            _maxValue = maxValue;
            DefaultStyleKey = typeof(ThicknessEditor);
        }


        /// <summary>
        /// Each template part is null until OnApplyTemplate runs, and stays null if the template
        /// lacks it.
        /// </summary>
        public Border SampleRectangle
        {
            get { return _sampleRectangle; }
        }

        public TextBox LeftValue
        {
            get { return _leftValue; }
        }

        public TextBox RightValue
        {
            get { return _rightValue; }
        }

        public TextBox TopValue
        {
            get { return _topValue; }
        }

        public TextBox BottomValue
        {
            get { return _bottomValue; }
        }


        /// <summary>
        /// Text shown on the open button. It is null until OnApplyTemplate finds it, which
        /// ValueChanged checks before loading.
        /// </summary>
        protected TextBlock Content
        {
            get { return _contentTextBlock; }
        }

        #region Base Overrides
        public override Type GetControlExpectedType()
        {
            return typeof(Thickness);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _popUpBorder = GetTemplateChild("PopupBorder") as Border;
            _optionsPopup = GetTemplateChild("OptionsPopup") as System.Windows.Controls.Primitives.Popup;
            _popupOverlay = GetTemplateChild("PopupOverlay") as Canvas;

            _customValueGrid = GetTemplateChild("CustomThicknessGrid") as Grid;

            _leftValue = GetTemplateChild("Left") as TextBox;
            if (_leftValue != null)
            {
                _leftValue.TextChanged += TextBoxTextChanged;
                _leftValue.KeyDown += TextBoxKeyDown;
                _leftValue.GotFocus += TextBoxGotFocus;
            }

            _rightValue = GetTemplateChild("Right") as TextBox;
            if (_rightValue != null)
            {
                _rightValue.TextChanged += TextBoxTextChanged;
                _rightValue.KeyDown += TextBoxKeyDown;
                _rightValue.GotFocus += TextBoxGotFocus;
            }

            _topValue = GetTemplateChild("Top") as TextBox;
            if (_topValue != null)
            {
                _topValue.TextChanged += TextBoxTextChanged;
                _topValue.KeyDown += TextBoxKeyDown;
                _topValue.GotFocus += TextBoxGotFocus;
            }

            _bottomValue = GetTemplateChild("Bottom") as TextBox;
            if (_bottomValue != null)
            {
                _bottomValue.TextChanged += TextBoxTextChanged;
                _bottomValue.KeyDown += TextBoxKeyDown;
                _bottomValue.GotFocus += TextBoxGotFocus;
            }

            _sampleRectangle = GetTemplateChild("Sample") as Border;

            _openButton = GetTemplateChild("OpenButton") as Button;
            if (_openButton != null)
            {
                _openButton.Click += ToggleButtonClick;
                // The display TextBlock is found through the button's FindName rather than as a
                // template child.
                _contentTextBlock = ((FrameworkElement)_openButton).FindName("Content") as TextBlock;
            }

            // Puts the Custom entry first, the position GetSelectedValue expects when IsReversed
            // is false.
            Options.Items.Insert(0, CustomItem);
        }

        public override void Activated()
        {
            base.Activated();
            LoadFields();
        }

        protected override void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes made while the base is initializing are not user picks and are
            // ignored.
            if (Initializing)
            {
                return;
            }

            string selectedItem = Options.SelectedItem != null ? Options.SelectedItem.ToString() : string.Empty;

            // Picking Custom swaps the list for the four-box grid and focuses the Left box instead
            // of pushing a value.
            if (selectedItem == CustomItem)
            {
                _popUpBorder.Visibility = Visibility.Collapsed;
                _customValueGrid.Visibility = Visibility.Visible;
                _leftValue.Focus();

                // The selection is cleared with the handler detached, so clearing does not
                // re-enter this method and Custom can be picked again.
                Options.SelectionChanged -= OnListBoxSelectionChanged;
                Options.SelectedItem = null;
                Options.SelectionChanged += OnListBoxSelectionChanged;
                // Repositioning is queued on the dispatcher to run after this handler returns.
                Dispatcher.BeginInvoke(Reposition);
            }
            else
            {
                Content.Text = selectedItem;
                // Non-Custom items are cast to double, so the list must hold boxed doubles; an
                // item 5 pushes Thickness(5), or CornerRadius(5) in the subclass.
                InvokePropertyChanged(GetValueFromItem((double)Options.SelectedItem));
                ClosePopup();
            }

            // A committed pick ends any hover preview.
            _mouseOverItem = false;
        }

        protected override void AdjustPopupPosition(bool addValues = true)
        {
            // The placement runs later on the dispatcher. While the list rather than the grid is
            // showing, the base placement is used.
            Dispatcher.BeginInvoke(() =>
            {
                if (_customValueGrid.Visibility != Visibility.Visible)
                {
                    AdjustPadSliderPopupPosition(addValues);
                    return;
                }

                Point absolutePosition;

                try
                {
                    // If the transform to the root visual throws, this pass returns and leaves the
                    // position unchanged.
                    absolutePosition = PopUp.TransformToVisual(Application.Current.RootVisual).Transform(new Point());

                }
                catch (Exception)
                {
                    return;
                }

                Size screenSize = Application.Current.RootVisual.RenderSize;

                double width = _customValueGrid.ActualWidth;
                double height = _customValueGrid.ActualHeight;


                var border = _popupOverlay.Children[0];

                bool horizontalOverflow = (absolutePosition.X + width)
                                          > screenSize.Width;
                bool verticalOverflow = (absolutePosition.Y + height)
                                        > screenSize.Height;

                // An overflow moves the grid to the other side of the button. With X at 900, width
                // 200 and a root 1000 wide, 1100 exceeds 1000, so the left edge becomes 900 - 200
                // + the button width. Vertically, the grid moves up by its height plus the button
                // height.
                if (horizontalOverflow)
                {
                    Canvas.SetLeft(border, absolutePosition.X - width + GetButtonActualWidth());
                }
                else
                {
                    Canvas.SetLeft(border, absolutePosition.X);
                }

                if (verticalOverflow)
                {
                    Canvas.SetTop(border, absolutePosition.Y - height - GetButtonActualHeight());
                }
                else
                {
                    Canvas.SetTop(border, absolutePosition.Y);
                }
            });
        }

        protected override object GetSelectedValue(int index, object value)
        {
            // Maps a list index to its value while skipping the Custom entry. With Values null,
            // the given value is returned unchanged, and a negative index gives null.
            if (Values != null)
            {
                if (index < 0)
                {
                    return null;
                }

                // When reversed, Custom is the last item and the other indexes already match the
                // base list.
                if (IsReversed)
                {
                    if (index == Options.Items.Count - 1)
                    {
                        return CustomItem;
                    }
                    else
                    {
                        return base.GetSelectedValue(index, value);
                    }
                }

                // In normal order Custom is index 0, so index 3 asks the base for index 2.
                if (index == 0)
                {
                    return CustomItem;
                }

                return base.GetSelectedValue(index - 1, value);
            }

            return value;
        }

        protected virtual object GetValueFromItem(double selectedItem)
        {
            return new Thickness(selectedItem);
        }

        protected override void OptionsItemMouseLeave(object sender, EventArgs e)
        {
            // Leaving an item ends the preview and pushes the value that the display text stands
            // for, which restores the value shown before hovering.
            _mouseOverItem = false;
            var value = GetValueFromContentText();
            InvokePropertyChanged(value);
        }

        protected virtual object GetValueFromContentText()
        {
            if (Content.Text == "...")
            {
                // The "..." marker stands for a custom value. The remembered value is returned, or
                // NotSetValue when none was loaded, as after a null Value.
                return !_customValue.HasValue ? DataPropertyEditor.NotSetValue : _customValue.Value;
            }

            double parsedValue;
            if (double.TryParse(Content.Text, out parsedValue))
            {
                // A number on display is a uniform value, so "3" gives Thickness(3); any other
                // text gives NotSetValue.
                return new Thickness(parsedValue);
            }

            return DataPropertyEditor.NotSetValue;
        }

        protected override void OptionsItemMouseEnter(object sender, EventArgs e)
        {
            _mouseOverItem = true;

            var listBoxItem = (ListBoxItem)sender;

            // Hovering previews each numeric item by pushing it at once. The Custom entry has no
            // single value and is not previewed.
            if (listBoxItem.DataContext.ToString() != CustomItem)
            {
                InvokePropertyChanged(GetValueFromItem((double)listBoxItem.DataContext));
            }
        }

        protected override void ToggleButtonClick(object sender, RoutedEventArgs e)
        {
            // Each opening reloads the fields and starts in list view, even if the grid was
            // showing when the popup last closed.
            base.ToggleButtonClick(sender, e);
            LoadFields();
            _popUpBorder.Visibility = Visibility.Visible;
            _customValueGrid.Visibility = Visibility.Collapsed;
        }

        protected override void ValueChanged()
        {
            // A push from a hover preview is not reloaded, so the display text still holds the
            // value that mouse leave restores.
            if (_mouseOverItem)
            {
                return;
            }
            if (Content != null)
            {
                LoadFields();
            }
        }

        protected void ProcessChangeAndInvokeChanged(object senderEditor)
        {
            // All four boxes are read, so a change in one box is pushed together with the current
            // text of the other three.
            var value = GetNewValue();
            ProcessSample(value);
            InvokePropertyChanged(value);
        }

        protected virtual void ProcessSample(object newValue)
        {
            _sampleRectangle.BorderThickness = (Thickness)newValue;
        }

        protected virtual object GetNewValue()
        {
            double leftValue;
            // An empty box counts as 0, and text that fails to parse also gives 0 because TryParse
            // sets its output to zero on failure; boxes reading 1, empty, 3 and x give
            // Thickness(1, 0, 3, 0).
            double.TryParse(string.IsNullOrEmpty(LeftValue.Text) ? "0" : LeftValue.Text, out leftValue);
            double topValue;
            double.TryParse(string.IsNullOrEmpty(TopValue.Text) ? "0" : TopValue.Text, out topValue);

            double rightValue;
            double.TryParse(string.IsNullOrEmpty(RightValue.Text) ? "0" : RightValue.Text, out rightValue);

            double bottomValue;
            double.TryParse(string.IsNullOrEmpty(BottomValue.Text) ? "0" : BottomValue.Text, out bottomValue);

            return new Thickness(leftValue, topValue, rightValue, bottomValue);
        }

        protected override double GetButtonActualHeight()
        {
            return _openButton.ActualHeight;
        }

        protected double GetButtonActualWidth()
        {
            return _openButton.ActualWidth;
        }
        protected override void AddValues(bool shouldBeOnTop)
        {
            // The base fills the items first, then Custom goes at whichever end GetSelectedValue
            // expects for the current order.
            base.AddValues(shouldBeOnTop);
            if (IsReversed)
            {
                Options.Items.Add(CustomItem);
            }
            else
            {
                Options.Items.Insert(0, CustomItem);
            }
        }

        protected virtual void LoadFromValue()
        {
            Thickness getValue;

            if (Value == null)
            {
                getValue = new Thickness(0);
                Content.Text = "...";
                _customValue = null;
            }
            else
            {
                getValue = (Thickness)Value;
                // All four sides equal shows as that number, for example 2. A mismatch such as
                // (1,2,1,2) shows "..." and is stored in _customValue. A null Value shows "..."
                // with zeros in the boxes and clears _customValue.
                if (getValue.Left == getValue.Top && getValue.Top == getValue.Bottom && getValue.Bottom == getValue.Right)
                {
                    Content.Text = getValue.Top.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    Content.Text = "...";
                    _customValue = getValue;
                }
            }

            // Setting Text raises TextChanged on each box. LoadFields has the handler ignore it,
            // so nothing is pushed back.
            _leftValue.Text = getValue.Left.ToString(CultureInfo.CurrentCulture);
            _topValue.Text = getValue.Top.ToString(CultureInfo.CurrentCulture);
            _rightValue.Text = getValue.Right.ToString(CultureInfo.CurrentCulture);
            _bottomValue.Text = getValue.Bottom.ToString(CultureInfo.CurrentCulture);
            _sampleRectangle.BorderThickness = getValue;
        }

        /// <summary>
        /// Runs LoadFromValue, an override too, while TextBoxTextChanged ignores the boxes.
        /// </summary>
        private void LoadFields()
        {
            _loadingFields = true;
            // The finally resets the flag even if LoadFromValue throws, so later typing is not
            // ignored for good.
            try
            {
                LoadFromValue();
            }
            finally
            {
                _loadingFields = false;
            }
        }
        #endregion

        #region New Logic

        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Writes made by LoadFromValue are not edits and must not be pushed back.
            if (_loadingFields)
            {
                return;
            }

            // Only text that parses and lies in range is pushed; an empty box mid-edit pushes
            // nothing.
            if (ValidateValue((TextBox)sender))
            {
                ProcessChangeAndInvokeChanged(sender);
            }
        }

        private bool ValidateValue(TextBox text)
        {
            double val;
            if (double.TryParse(text.Text, out val))
            {
                // An out-of-range value is replaced by its bound, and false keeps it from being
                // pushed. With the default 200, typing 250 turns the text into 200, whose own
                // TextChanged then passes and pushes 200.
                if (val < 0)
                {
                    text.Text = 0.ToString(CultureInfo.InvariantCulture);
                    text.SelectAll();
                    return false;
                }

                if (val > _maxValue)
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
            // The push happens only when _throwValueChanged is set, and the flag is then set so
            // later Enters push.
            if (_throwValueChanged)
            {
                ProcessChangeAndInvokeChanged(sender);
            }
            _throwValueChanged = true;

            RaiseEndEdit();
            ClosePopup();
        }

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // After ending the edit, Enter also reaches the filter below, which marks it handled
            // because it is not a digit.
            if (e.Key == Key.Enter)
            {
                EndTextEditorEdit(sender);
            }

            if (e.Key == Key.Escape)
            {
                // Escape ends the edit and closes without pushing, so whatever the boxes already
                // pushed while typing is kept.
                _throwValueChanged = true;

                RaiseEndEdit();
                ClosePopup();
                return;
            }

            if (!e.Handled)
            {
                // Only top-row and numpad digits, Backspace and Tab reach the box. Every other
                // key, including a decimal separator or minus sign, is marked handled.
                if (e.Key < Key.D0 || e.Key > Key.D9)
                {
                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    {
                        if (e.Key != Key.Back && e.Key != Key.Tab)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void AdjustPadSliderPopupPosition(bool addValues)
        {
            // Gives the list view the base class's placement from inside the dispatcher callback
            // above.
            base.AdjustPopupPosition(addValues);
        }
        #endregion
    }
}
