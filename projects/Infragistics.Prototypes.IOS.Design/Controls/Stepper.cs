/*
 * Integer up-down control: Value is kept between Minimum and Maximum and moved by StepValue
 * through Increase and Decrease, which the template's Increase and Decrease repeat buttons call on
 * click. OnApplyTemplate fetches the two buttons and the Loaded handler wires their clicks, so the
 * template must be applied before Loaded for the buttons to respond. Every change to Value,
 * Minimum, Maximum or StepValue, and every step, recomputes IsIncreaseEnabled and
 * IsDecreaseEnabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    [TemplatePart(Name = "TextBlock", Type = typeof(TextBlock))]
    [TemplatePart(Name = "Increase", Type = typeof(RepeatButton))]
    [TemplatePart(Name = "Decrease", Type = typeof(RepeatButton))]
    public class Stepper : Control
    {
        /// <summary>
        /// The change callback clamps Value into the Minimum to Maximum range; the defaults give 0
        /// to 100 with step 1.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(Stepper), new PropertyMetadata(0, ValueChanged));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(int), typeof(Stepper), new PropertyMetadata(0, MinimumChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(int), typeof(Stepper), new PropertyMetadata(100, MaximumChanged));

        public static readonly DependencyProperty StepValueProperty =
            DependencyProperty.Register("StepValue", typeof(int), typeof(Stepper), new PropertyMetadata(1, StepValueChanged));

        /// <summary>
        /// Both flags start false and get real values from UpdateStates on Loaded or on the first
        /// property change.
        /// </summary>
        public static readonly DependencyProperty IsIncreaseEnabledProperty =
            DependencyProperty.Register("IsIncreaseEnabled", typeof(bool), typeof(Stepper), new PropertyMetadata(false));

        public static readonly DependencyProperty IsDecreaseEnabledProperty =
            DependencyProperty.Register("IsDecreaseEnabled", typeof(bool), typeof(Stepper), new PropertyMetadata(false));

        private RepeatButton _increaseControl;
        private RepeatButton _decreaseControl;

        public Stepper()
            : base()
        {
            // Selects the default style keyed by this type, which supplies the template holding
            // the named parts.
            DefaultStyleKey = typeof(Stepper);
            Loaded += StepperLoaded;
        }

        public bool IsDecreaseEnabled
        {
            get { return (bool)GetValue(IsDecreaseEnabledProperty); }
            set { SetValue(IsDecreaseEnabledProperty, value); }
        }

        public bool IsIncreaseEnabled
        {
            get { return (bool)GetValue(IsIncreaseEnabledProperty); }
            set { SetValue(IsIncreaseEnabledProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int StepValue
        {
            get { return (int)GetValue(StepValueProperty); }
            set { SetValue(StepValueProperty, value); }
        }

        /// <summary>
        /// Searches the visual tree again on every read instead of caching the result as the
        /// buttons are cached.
        /// </summary>
        public TextBlock TextBlock
        {
            get
            {
                return this.FindVisualChildByType<TextBlock>(x=>x.Name=="TextBlock");
            }
        }

        public RepeatButton IncreaseControl
        {
            get { return _increaseControl; }
        }

        public RepeatButton DecreaseControl
        {
            get { return _decreaseControl; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            // The as-casts leave a field null when the template lacks that part or it is not a
            // RepeatButton; the Loaded handler then skips it.
            _increaseControl = GetTemplateChild("Increase") as RepeatButton;
            _decreaseControl = GetTemplateChild("Decrease") as RepeatButton;
        }

        public void Decrease()
        {
            // A step is taken only if it lands inside the range, never partially: with Value 3,
            // StepValue 5 and Minimum 0, 3 - 5 = -2 fails the test and Value stays 3.
            if (Value - StepValue >= Minimum)
            {
                Value -= StepValue;
            }
            UpdateStates();
        }

        public void Increase()
        {
            if (Value + StepValue <= Maximum)
            {
                Value += StepValue;
            }
            UpdateStates();
        }

        /// <summary>
        /// Removing before adding keeps a single click handler per button when Loaded fires more
        /// than once, such as after the control is taken out of the tree and added back.
        /// </summary>
        private void StepperLoaded(object sender, RoutedEventArgs e)
        {
            if (_increaseControl != null)
            {
                _increaseControl.Click -= IncreaseClick;
                _increaseControl.Click += IncreaseClick;
            }
            if (_decreaseControl != null)
            {
                _decreaseControl.Click -= DecreaseClick;
                _decreaseControl.Click += DecreaseClick;
            }

            UpdateStates();
        }

        private void DecreaseClick(object sender, RoutedEventArgs e)
        {
            Decrease();
        }

        private void IncreaseClick(object sender, RoutedEventArgs e)
        {
            Increase();
        }

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var stepper = (Stepper)d;

            // Assigning Value inside its own callback re-enters this method; the second pass finds
            // the value in range and only refreshes the flags. Example: Maximum 100 and Value set
            // to 150 stores 100.
            if (stepper.Value > stepper.Maximum)
            {
                stepper.Value = stepper.Maximum;
            }

            if (stepper.Value < stepper.Minimum)
            {
                stepper.Value = stepper.Minimum;
            }

            stepper.UpdateStates();
        }

        private static void MinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var stepper = (Stepper)d;

            // A Minimum above Maximum is pulled down to Maximum, which re-enters this callback
            // once, so Minimum never ends above Maximum; Value is then raised if it fell below the
            // new Minimum.
            if (stepper.Minimum > stepper.Maximum)
            {
                stepper.Minimum = stepper.Maximum;
            }

            if (stepper.Value < stepper.Minimum)
            {
                stepper.Value = stepper.Minimum;
            }

            stepper.UpdateStates();
        }


        private static void MaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var stepper = (Stepper)d;

            // Mirrors MinimumChanged: a Maximum below Minimum is raised to Minimum, then Value is
            // lowered if it now exceeds Maximum.
            if (stepper.Maximum < stepper.Minimum)
            {
                stepper.Maximum = stepper.Minimum;
            }

            if (stepper.Value > stepper.Maximum)
            {
                stepper.Value = stepper.Maximum;
            }

            stepper.UpdateStates();
        }

        private static void StepValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var stepper = (Stepper)d;

            stepper.UpdateStates();
        }

        /// <summary>
        /// Uses the same tests as Increase and Decrease, so each flag is true exactly when that
        /// step would be taken. Example: Value 98, StepValue 5, Maximum 100 gives 103 &gt; 100, so
        /// IsIncreaseEnabled is false, while IsDecreaseEnabled stays true with Minimum 0.
        /// </summary>
        private void UpdateStates()
        {
            IsDecreaseEnabled = Value - StepValue >= Minimum;
            IsIncreaseEnabled = Value + StepValue <= Maximum;
        }
    }
}
