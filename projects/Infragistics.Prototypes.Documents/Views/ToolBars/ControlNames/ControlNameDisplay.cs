/*
 * Displays a ViewElement's label, keeping the full text, a shortened version of at most 20
 * characters that stops at the first carriage return, and a flag telling whether shortening
 * happened. It listens to the element's PropertyChanged only while loaded: Loaded subscribes and
 * refreshes, Unloaded unsubscribes, and a change of Control moves the subscription from the old
 * element to the new one. Besides the name property it reacts to the text property named in the
 * element type's design metadata, which is looked up again each time Control changes.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames
{
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Models.Data;
    using Infragistics.Models.Injection;
    using System;

    public class ControlNameDisplay : System.Windows.Controls.Control
    {
        /// <summary>
        /// Maximum characters kept before "..." is appended.
        /// </summary>
        private const int TextMaxCharacters = 20;

        public static readonly DependencyProperty ControlProperty = DependencyProperty.Register("Control", typeof(ViewElement), typeof(ControlNameDisplay), new PropertyMetadata(OnControlChanged));
        public static readonly DependencyProperty TrimmedControlNameProperty = DependencyProperty.Register("TrimmedControlName", typeof(String), typeof(ControlNameDisplay), null);
        public static readonly DependencyProperty ControlNameProperty = DependencyProperty.Register("ControlName", typeof(String), typeof(ControlNameDisplay), null);
        public static readonly DependencyProperty TrimmedProperty = DependencyProperty.Register("Trimmed", typeof(bool), typeof(ControlNameDisplay), null);

        /// <summary>
        /// The text property from the current element type's DesignMetadata, or null; compared
        /// against in ControlPropertyChanged.
        /// </summary>
        private DataProperty _textProperty;

        /// <summary>
        /// Lets OnControlChanged subscribe only once Loaded has run; before that, the Loaded
        /// handler does the subscribing.
        /// </summary>
        private bool _isLoaded;

        public ControlNameDisplay()
        {
            DefaultStyleKey = typeof(ControlNameDisplay);
        }

        public ViewElement Control
        {
            get { return (ViewElement)GetValue(ControlProperty); }
            set { SetValue(ControlProperty, value); }
        }

        public string TrimmedControlName
        {
            get { return (string)GetValue(TrimmedControlNameProperty); }
            private set { SetValue(TrimmedControlNameProperty, value); }
        }

        public string ControlName
        {
            get { return (string)GetValue(ControlNameProperty); }
            private set { SetValue(ControlNameProperty, value); }
        }

        public bool Trimmed
        {
            get { return (bool)GetValue(TrimmedProperty); }
            set { SetValue(TrimmedProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            // Hooked when the template is applied, so the loaded flag stays false until then.
            Loaded += ControlNameDisplayLoaded;
            Unloaded += ControlNameDisplayUnloaded;
        }

        private static void OnControlChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var display = (ControlNameDisplay)sender;
            var oldControl = e.OldValue as ViewElement;
            // The old element is unsubscribed whether or not the display is loaded.
            if (oldControl != null)
                oldControl.PropertyChanged -= display.ControlPropertyChanged;
            var newControl = e.NewValue as ViewElement;
            if (display._isLoaded && newControl != null)
                newControl.PropertyChanged += display.ControlPropertyChanged;
            display.UpdateControl();
        }

        private static string TrimControlText(string controlText)
        {
            var trimmedText = Math.Min(controlText.Length, TextMaxCharacters);
            var text = controlText.Substring(0,
                controlText.IndexOf('\r') > 0
                    ? Math.Min(controlText.IndexOf('\r'), trimmedText)
                    : trimmedText);

            if (text.Length < controlText.Length)
                text += "...";

            return text;
        }

        private void UpdateControl()
        {
            _textProperty = GetTextProperty();
            UpdateName();
        }

        private void ControlNameDisplayUnloaded(object sender, RoutedEventArgs e)
        {
            _isLoaded = false;
            if (Control == null)
                return;

            Control.PropertyChanged -= ControlPropertyChanged;
        }

        private void ControlNameDisplayLoaded(object sender, RoutedEventArgs e)
        {
            _isLoaded = true;
            // Refreshed before subscribing; UpdateName returns early when no element is set.
            UpdateName();

            if (Control == null)
                return;

            Control.PropertyChanged += ControlPropertyChanged;
        }

        private void ControlPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Name changes always count; text changes count only when the type's metadata named a
            // text property.
            if (e.Property == ViewElement.NameProperty || e.Property == _textProperty)
            {
                UpdateName();
            }
        }

        private DataProperty GetTextProperty()
        {
            if (Control == null)
                return null;
            DesignMetadata designMetadata = Control.GetDataType().GetMetadata<DesignMetadata>(true);
            if (designMetadata != null && designMetadata.TextProperty != null)
                return designMetadata.TextProperty;
            return null;
        }

        private void UpdateName()
        {
            if (Control == null)
                return;

            ControlName = ViewElementModel.ControlLabel.Get(Control);
            TrimmedControlName = TrimControlText(ControlName);
            // True exactly when TrimControlText shortened the text and appended "...".
            Trimmed = ControlName != TrimmedControlName;
        }
    }
}
