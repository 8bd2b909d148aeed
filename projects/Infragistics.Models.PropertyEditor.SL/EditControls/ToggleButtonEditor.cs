/*
 * Edits a boolean property through a template ToggleButton that can show an image. The Image
 * dependency property holds a URI. Both its change callback and OnApplyTemplate call
 * ConfigureImage, which puts an Image built from that URI into the button, or removes image
 * content when the URI is cleared. Checked and Unchecked report the raw bool, and they add
 * RaiseBeginEdit/RaiseEndEdit and the OnValueChanged hook only while the button has focus.
 * ValueChanged pushes the property value back onto IsChecked. Values pass in both directions as
 * plain bool casts, with no conversion step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class ToggleButtonEditor : PropertyEditorControl
    {
        /// <summary>
        /// OnImageChanged runs on every change of Image, even before the template exists.
        /// ConfigureImage then does nothing because _toggleButton is still null, and
        /// OnApplyTemplate applies the image once the part is found.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image",
            typeof(Uri),
            typeof(ToggleButtonEditor),
            new PropertyMetadata(OnImageChanged));

        public Uri Image
        {
            get { return (Uri)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        ToggleButton _toggleButton;

        /// <summary>
        /// Set between GotFocus and LostFocus on the button, and it decides whether a toggle is
        /// reported as a full edit.
        /// </summary>
        bool _isActive = false;

        public ToggleButtonEditor()
        {
            this.DefaultStyleKey = typeof(ToggleButtonEditor);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Unhooking the old part first keeps a re-applied template from doubling the handlers.
            if (_toggleButton != null)
            {
                _toggleButton.Checked -= OnChecked;
                _toggleButton.Unchecked -= OnUnchecked;

                _toggleButton.GotFocus -= CheckBoxGotFocus;
                _toggleButton.LostFocus -= CheckBoxLostFocus;
            }

            _toggleButton = this.GetTemplateChild("ToggleButton") as ToggleButton;
            _toggleButton.Checked += OnChecked;
            _toggleButton.Unchecked += OnUnchecked;

            _toggleButton.GotFocus += CheckBoxGotFocus;
            _toggleButton.LostFocus += CheckBoxLostFocus;

            var value = Value;

            if (value != null)
            {
                // The value is unboxed with no conversion, so a non-null Value that is not a bool
                // makes this cast throw.
                _toggleButton.IsChecked = (bool?)value;
            }

            var image = Image;
            // Only a set URI needs work at this point, because a null one leaves the template's
            // own content in place.
            if (image != null)
            {
                ConfigureImage();
            }
        }

        public override Type GetControlExpectedType()
        {
            return typeof(bool);
        }

        protected override void ConfigureEditEvents()
        {
            // do nothing for now
        }

        protected virtual void OnValueChanged(bool currentValue)
        {

        }

        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (ToggleButtonEditor)d;
            editor.ConfigureImage();
        }

        void CheckBoxLostFocus(object sender, RoutedEventArgs e)
        {
            _isActive = false;
        }

        void CheckBoxGotFocus(object sender, RoutedEventArgs e)
        {
            _isActive = true;
        }

        // No need to override and make virtual OnChecked since this class has its own OnValueChanged instance method
        // that's ready to be overriden.
        void OnChecked(object sender, RoutedEventArgs e)
        {
            // Every state change is reported, including those caused by ValueChanged or
            // OnApplyTemplate setting IsChecked. Focus alone decides whether the change is framed
            // as an edit.
            if (_isActive)
            {
                RaiseBeginEdit();
                this.InvokePropertyChanged(true);
                OnValueChanged(true);
                RaiseEndEdit();
            }
            else
            {
                this.InvokePropertyChanged(true);
            }
        }

        void OnUnchecked(object sender, RoutedEventArgs e)
        {
            if (_isActive)
            {
                RaiseBeginEdit();
                this.InvokePropertyChanged(false);
                OnValueChanged(false);
                RaiseEndEdit();
            }
            else
            {
                this.InvokePropertyChanged(false);
            }
        }

        protected override void ValueChanged()
        {
            // A real change of IsChecked raises Checked or Unchecked, which reports the same value
            // back through InvokePropertyChanged.
            if (Value != null && _toggleButton != null)
                _toggleButton.IsChecked = (bool)Value;
        }

        void ConfigureImage()
        {
            if (_toggleButton != null)
            {
                var image = Image;

                if (image != null)
                {
                    _toggleButton.Content = new Image() { Source = new BitmapImage(Image) };
                }
                else
                {
                    // Only image content is removed, so text or other content set by the template
                    // survives when Image is cleared.
                    if (_toggleButton.Content is Image)
                    {
                        _toggleButton.Content = null;
                    }
                }
            }
        }
    }
}
