/*
 * Shows a shortened label for a view element and keeps it current while the display is loaded.
 * Setting Control moves the PropertyChanged subscription from the old element to the new one,
 * caches the element's design text property and recomputes ControlName. The Loaded and Unloaded
 * handlers, hooked when the template is applied, add and remove that subscription. While it is in
 * place, a change to the name or the text property recomputes the label.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Flows;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Interactions;

    public class ControlNameDisplay : Control
    {
        public static readonly DependencyProperty ControlProperty = DependencyProperty.Register("Control", typeof(ViewElement), typeof(ControlNameDisplay), new PropertyMetadata(OnControlChanged));

        public static readonly DependencyProperty ControlNameProperty = DependencyProperty.Register("ControlName", typeof(string), typeof(ControlNameDisplay), null);

        private const int TextMaxCharacters = 20;
        /// <summary>
        /// Design text property of the current Control, or null; ControlPropertyChanged compares
        /// incoming changes against it.
        /// </summary>
        private DataProperty _textProperty;
        /// <summary>
        /// True only between Loaded and Unloaded, so an element set before loading is subscribed
        /// once, by the Loaded handler, rather than twice.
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

        public string ControlName
        {
            get { return (string)GetValue(ControlNameProperty); }
            private set { SetValue(ControlNameProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            Loaded += ControlNameDisplayLoaded;
            Unloaded += ControlNameDisplayUnloaded;
        }

        private static void OnControlChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var display = (ControlNameDisplay)sender;
            // The old element is unsubscribed whether or not the display is loaded.
            if (e.OldValue != null)
            {
                ((DataObject)e.OldValue).PropertyChanged -= display.ControlPropertyChanged;
            }

            if (display._isLoaded && e.NewValue != null)
            {
                ((DataObject)e.NewValue).PropertyChanged += display.ControlPropertyChanged;
            }

            display.UpdateControl();
        }

        /// <summary>
        /// Cuts the text at the first carriage return or at 20 characters, whichever comes first,
        /// and appends "..." if anything was cut. For "Submit\rform" the CR is at index 6, so the
        /// result is "Submit..."; a 25-character single line becomes its first 20 characters plus
        /// "..."; a CR at index 0 is ignored and only the length limit applies.
        /// </summary>
        private static string TrimControlText(string controlText)
        {
            int max = Math.Min(controlText.Length, TextMaxCharacters);
            string result = controlText.Substring(0, controlText.IndexOf('\r') > 0 ? Math.Min(controlText.IndexOf('\r'), max) : max);

            if (result.Length < controlText.Length)
            {
                result += "...";
            }

            return result;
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
            {
                return;
            }

            ((DataObject)Control).PropertyChanged -= ControlPropertyChanged;
        }

        private void ControlNameDisplayLoaded(object sender, RoutedEventArgs e)
        {
            _isLoaded = true;
            // Refreshes on load, because changes made while unloaded raised no event here.
            UpdateName();
            if (Control == null)
            {
                return;
            }

            ((DataObject)Control).PropertyChanged += ControlPropertyChanged;
        }

        private void ControlPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // When the element has no design text property, _textProperty is null and only name
            // changes refresh the label.
            if (e.Property == ViewElement.NameProperty || e.Property == _textProperty)
            {
                UpdateName();
            }
        }

        /// <summary>
        /// Takes the text property from the DesignMetadata of the element's data type, or returns
        /// null if there is no such metadata or it names no text property.
        /// </summary>
        private DataProperty GetTextProperty()
        {
            // A cleared Control has no text property.
            if (Control == null)
            {
                return null;
            }

            DesignMetadata designMetadata = ((DataObject)Control).GetDataType().GetMetadata<DesignMetadata>(true);
            if (designMetadata != null && designMetadata.TextProperty != null)
            {
                return designMetadata.TextProperty;
            }

            return null;
        }

        private void UpdateName()
        {
            // With no Control the label keeps its last value instead of being cleared.
            if (Control == null) { return; }

            ControlName = TrimControlText(ViewElementModel.ControlLabel.Get(Control));
        }
    }
}
