// Stands in for Silverlight's System.Windows.Controls.AutoCompleteBox (a text box with a suggestion list): holds the text and the items; its template's Selector lists the items that start with the text, in its Popup while there are any, and a pick there sets the text.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]

namespace System.Windows.Controls
{
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(AutoCompleteBox), new PropertyMetadata(string.Empty, OnFilterChanged));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox), new PropertyMetadata(null, OnFilterChanged));

        private Popup _popup;
        private Selector _selector;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_selector != null)
                _selector.SelectionChanged -= OnSelectorSelectionChanged;
            _popup = GetTemplateChild("Popup") as Popup;
            _selector = GetTemplateChild("Selector") as Selector;
            if (_selector != null)
                _selector.SelectionChanged += OnSelectorSelectionChanged;
        }

        private static void OnFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AutoCompleteBox)d).Filter();
        }

        // The items whose text starts with the typed text (ignoring case); the popup shows them while there are any.
        private void Filter()
        {
            if (_popup == null || _selector == null)
                return;
            var matches = new List<object>();
            if (!string.IsNullOrEmpty(Text) && ItemsSource != null)
            {
                foreach (object item in ItemsSource)
                {
                    if (item != null && item.ToString().StartsWith(Text, StringComparison.CurrentCultureIgnoreCase))
                        matches.Add(item);
                }
            }
            _selector.ItemsSource = matches;
            _popup.IsOpen = matches.Count > 0;
        }

        // A pick puts the item's text in the box and closes the list; the selection is cleared so the same item can be picked again.
        private void OnSelectorSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object item = _selector.SelectedItem;
            if (item == null)
                return;
            _selector.SelectedItem = null;
            Text = item.ToString();
            _popup.IsOpen = false;
        }
    }
}
