/*
 * Lets the user edit a numeric property with a discrete slider, optionally with an inverted range
 * so the slider's position runs opposite to the stored value. Values going in both directions pass
 * through Adjust, which mirrors the value within MinValue to MaxValue when inverted and rounds to
 * Precision decimals. Focus, mouse-down and mouse-up begin and end edits. A press on the track
 * defers the change report until mouse-up, while other slider moves report at once. Setting the
 * slider from ValueChanged briefly detaches the handler, so a property update isn't echoed back as
 * a user change.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Infragistics.Models.PropertyEditor.Utils;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class SliderEditor : PropertyEditorControl
    {
        /// <summary>
        /// None of these has a default value, so the doubles read as 0 until set, and a Precision
        /// of 0 rounds to whole numbers.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(SliderEditor), null);
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(SliderEditor), null);
        public static readonly DependencyProperty SmallChangeProperty = DependencyProperty.Register("SmallChange", typeof(double), typeof(SliderEditor), null);
        public static readonly DependencyProperty LargeChangeProperty = DependencyProperty.Register("LargeChange", typeof(double), typeof(SliderEditor), null);        
        public static readonly DependencyProperty PrecisionProperty = DependencyProperty.Register("Precision", typeof(int), typeof(SliderEditor), null);

        /// <summary>
        /// Fixed at construction; when true, Adjust mirrors every value between the slider and the
        /// property.
        /// </summary>
        private readonly bool _invertedRange;
        private DiscreteSlider _slider;
        /// <summary>
        /// Set by a press on the track and cleared on mouse-up; while it is true, slider moves are
        /// not reported.
        /// </summary>
        private bool _waitForMouseUpToInvokeChange;

        /// <summary>
        /// A call with no arguments resolves to this overload, which passes false, so the range
        /// isn't inverted.
        /// </summary>
        public SliderEditor() : this(false) {}

        public SliderEditor(bool invertedRange = false)
        {
            _invertedRange = invertedRange;
            DefaultStyleKey = typeof(SliderEditor);
        }


        public int Precision
        {
            get { return (int)GetValue(PrecisionProperty); }
            set { SetValue(PrecisionProperty, value); }
        }

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        public double LargeChange
        {
            get { return (double)GetValue(LargeChangeProperty); }
            set { SetValue(LargeChangeProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (_slider != null)
            {
                _slider.ValueChanged -= SliderValueChanged;
                _slider.MouseLeftButtonDown -= SliderMouseLeftButtonDown;
                _slider.MouseLeftButtonUp -= SliderMouseLeftButtonUp;
                _slider.MouseLeftButtonDownOnTrack -= SliderMouseLeftButtonDownOnTrack;
            }
            _slider = GetTemplateChild("Slider") as DiscreteSlider;

            if (_slider != null)
            {
                _slider.ValueChanged += SliderValueChanged;
                _slider.MouseLeftButtonDown += SliderMouseLeftButtonDown;
                _slider.MouseLeftButtonUp += SliderMouseLeftButtonUp;
                _slider.MouseLeftButtonDownOnTrack += SliderMouseLeftButtonDownOnTrack;
            }
        }

        public override Type GetControlExpectedType()
        {
            return typeof(double);
        }

        protected override void ConfigureEditEvents()
        {
            // The InsideEdit checks keep focus changes from nesting a begin inside an open edit or
            // ending an edit that was never begun.
            GotFocus += (sender, e) =>
            {
                if (!InsideEdit)
                {
                    RaiseBeginEdit();
                }
            };
            LostFocus += (sender, e) =>
            {
                if (InsideEdit)
                {
                    RaiseEndEdit();
                }
            };
        }

        protected override void ValueChanged()
        {
            // A null Value is ignored, an empty string counts as 0, and a string Double.TryParse
            // rejects (current culture) is ignored, e.g. "2.5" becomes 2.5 while "abc" leaves the
            // slider unchanged.
            if (Value == null)
            {
                return;
            }

            double valueDouble;

            if (String.IsNullOrEmpty(Value.ToString()))
            {
                valueDouble = .0;
            }
            else if (!Double.TryParse(Value.ToString(), out valueDouble))
            {
                return;
            }

            if (_slider != null )
            {
                UpdateValueOnSlider(Adjust(valueDouble));
            }

        }

        private void UpdateValueOnSlider(double value)
        {
            // Detaching around the assignment keeps a property-driven slider update from being
            // reported back as a new value.
            _slider.ValueChanged -= SliderValueChanged;
            _slider.Value = value;
            _slider.ValueChanged += SliderValueChanged;
        }

        /// <summary>
        /// When inverted, the value is mirrored about the range: with MinValue 0 and MaxValue 100,
        /// 30 becomes 100 - 30 + 0 = 70, and 70 maps back to 30, so the same function converts in
        /// both directions. The result is then rounded, e.g. 70.456 with Precision 2 gives 70.46;
        /// Math.Round throws if Precision is outside 0 to 15.
        /// </summary>
        private double Adjust(double value)
        {
            double adjustedValue;
            if (!_invertedRange)
            {
                adjustedValue = value;
            }
            else
            {
                adjustedValue = (MaxValue - value + MinValue);
            }

            return Math.Round(adjustedValue, Precision);
        }

        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // While a track press is pending, intermediate positions are not reported; mouse-up
            // reports the final one.
            if (_waitForMouseUpToInvokeChange)
            {
                return;
            }
            InvokePropertyChanged(Adjust(_slider.Value));
        }

        /// <summary>
        /// Don't raise PropertyChanged while the left button of the mouse is pressed.
        /// It would make interaction with the property grid extremely slow.
        /// </summary>
        private void SliderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // After a track press, the final adjusted position is reported once, beginning an edit
            // first if none is open; any open edit is then ended, whether or not a track press
            // happened.
            if (_waitForMouseUpToInvokeChange)
            {
                if (!InsideEdit)
                {
                    RaiseBeginEdit();
                }
                InvokePropertyChanged(Adjust(_slider.Value));
                _waitForMouseUpToInvokeChange = false;
            }
            if (InsideEdit)
            {
                RaiseEndEdit();
            }
        }

        private void SliderMouseLeftButtonDownOnTrack(object sender, MouseButtonEventArgs e)
        {
            // Only marks the press; the matching mouse-up clears the flag and sends the deferred
            // report.
            _waitForMouseUpToInvokeChange = true;
        }

        private void SliderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Begins an edit on press, so the value reports during the drag and the end raised on
            // mouse-up fall inside one edit.
            if (!InsideEdit)
            {
                RaiseBeginEdit();
            }
        }
    }
}
