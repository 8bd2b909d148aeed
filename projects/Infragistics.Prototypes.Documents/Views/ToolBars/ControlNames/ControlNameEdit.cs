/*
 * Edits a control's name in place, with the Editing dependency property driving the edit state.
 * Setting Editing to true remembers the current text, focuses the box and selects all; focus
 * arriving by other means selects all without forcing focus. Losing focus, Enter or Escape set
 * Editing back to false, and Escape first restores the remembered text. On each layout pass an
 * "Ellipsis" template part is shown only while the "ContentElement" scroll viewer's content is
 * wider than its viewport and the box does not have focus.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System;

    public class ControlNameEdit : TextBox
    {
        /// <summary>
        /// Text captured when editing starts and put back by Escape.
        /// </summary>
        private string _originalValue;
        private TextBlock _ellipsis;
        private ScrollViewer _contentScroll;

        /// <summary>
        /// Registered under the name "EditEnabled", which is the name templates and bindings see;
        /// this class only stores the value.
        /// </summary>
        public static readonly DependencyProperty EditionEnabledProperty = DependencyProperty.Register("EditEnabled", typeof(bool), typeof(ControlNameEdit), null);
        public static readonly DependencyProperty EditingProperty = DependencyProperty.Register("Editing", typeof(bool), typeof(ControlNameEdit), new PropertyMetadata(EditingChanged));
        public static readonly DependencyProperty EditOnMouseLeftButtonDownProperty = DependencyProperty.Register("EditOnMouseLeftButtonDown", typeof(bool), typeof(ControlNameEdit), null);
        public static readonly DependencyProperty ShowEllipsisProperty = DependencyProperty.Register("ShowEllipsis", typeof(bool), typeof(ControlNameEdit), null);

        public ControlNameEdit()
        {
            DefaultStyleKey = typeof(ControlNameEdit);
            // The layout check runs on every layout pass; until the template supplies both parts
            // it returns at once.
            LayoutUpdated += ControlNameEditLayoutUpdated;
        }

        public bool ShowEllipsis
        {
            get { return (bool)GetValue(ShowEllipsisProperty); }
            set { SetValue(ShowEllipsisProperty, value); }
        }

        public bool EditOnMouseLeftButtonDown
        {
            get { return (bool)GetValue(EditOnMouseLeftButtonDownProperty); }
            set { SetValue(EditOnMouseLeftButtonDownProperty, value); }
        }

        public bool EditionEnabled
        {
            get { return (bool)GetValue(EditionEnabledProperty); }
            set { SetValue(EditionEnabledProperty, value); }
        }

        public bool Editing
        {
            get { return (bool)GetValue(EditingProperty); }
            set { SetValue(EditingProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _ellipsis = GetTemplateChild("Ellipsis") as TextBlock;

            // Hidden at first; the next layout pass decides whether it shows.
            if (_ellipsis != null)
                _ellipsis.Visibility = Visibility.Collapsed;

            _contentScroll = GetTemplateChild("ContentElement") as ScrollViewer;
        }

        public void BeginEdit(bool forceFocus)
        {
            // Setting Editing calls BeginEdit(true), whose Focus() triggers OnGotFocus and
            // BeginEdit(false); Editing is already true then, so this return keeps the remembered
            // text from being captured a second time.
            if (Editing && !forceFocus)
                return;

            _originalValue = Text;

            if (forceFocus)
                Focus();

            SelectAll();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            EndEdit();
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            BeginEdit(false);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // A mouse press starts editing only when opted in and not already editing, and it is
            // marked handled.
            if (EditOnMouseLeftButtonDown == true && Editing == false)
            {
                Editing = true;
                e.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Enter)
            {
                EndEdit();
                // Toggling IsEnabled drops keyboard focus from the box after the edit ends.
                Blur();
            }

            if (e.Key == Key.Escape)
            {
                // The text is restored before leaving edit mode, so the edit is discarded.
                Text = _originalValue;
                EndEdit();
                Blur();
            }
        }

        private static void EditingChanged(DependencyObject controlName, DependencyPropertyChangedEventArgs e)
        {
            var control = (ControlNameEdit)controlName;
            // Runs only when the value actually changes, so EndEdit setting false when Editing is
            // already false does not run this again.
            if ((bool)e.NewValue)
            {
                control.BeginEdit(true);
            }
            else
            {
                control.EndEdit();
            }
        }

        private void ControlNameEditLayoutUpdated(object sender, EventArgs e)
        {
            if (_ellipsis == null || _contentScroll == null)
                return;

            // Example: ExtentWidth 150 and ViewportWidth 100 while another element has focus gives
            // Visible; equal widths or focus on this box give Collapsed.
            _ellipsis.Visibility = _contentScroll.ExtentWidth <= _contentScroll.ViewportWidth || System.Windows.Input.FocusManager.GetFocusedElement() == this ? Visibility.Collapsed : Visibility.Visible;
        }

        private void EndEdit()
        {
            Editing = false;
        }

        private void Blur()
        {
            IsEnabled = false;
            IsEnabled = true;
        }
    }
}
