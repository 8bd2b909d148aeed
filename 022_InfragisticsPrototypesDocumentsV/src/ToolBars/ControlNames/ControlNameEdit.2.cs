/*
 * Text box for editing a control's name, driven by the Editing dependency property. Turning
 * Editing on, by a mouse press or a binding, focuses the box, records the current text and selects
 * it all. Enter keeps the new text and Escape restores the recorded text; both then take focus
 * away, which ends editing. After each layout pass, a template TextBlock named Ellipsis is shown
 * only while the box is unfocused and its text is wider than the visible area.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class ControlNameEdit : TextBox
    {
        #region [Dependency properties]
        public static readonly DependencyProperty EditionEnabledProperty = DependencyProperty.Register("EditEnabled", typeof(bool), typeof(ControlNameEdit), null);

        public static readonly DependencyProperty EditingProperty = DependencyProperty.Register("Editing", typeof(bool), typeof(ControlNameEdit), new PropertyMetadata(EditingChanged));

        public static readonly DependencyProperty EditOnMouseLeftButtonDownProperty = DependencyProperty.Register("EditOnMouseLeftButtonDown", typeof(bool), typeof(ControlNameEdit), null);

        public static readonly DependencyProperty ShowEllipsisProperty = DependencyProperty.Register("ShowEllipsis", typeof(bool), typeof(ControlNameEdit), null);
        #endregion

        /// <summary>
        /// Text recorded when editing began; Escape restores it.
        /// </summary>
        private string _originalValue;
        private TextBlock _ellipsis;
        private ScrollViewer _contentScroll;
        
        public ControlNameEdit()
        {
            DefaultStyleKey = typeof(ControlNameEdit);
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

            // Both template parts are optional; if either is missing, ControlNameEditLayoutUpdated
            // returns without touching the ellipsis.
            _ellipsis = GetTemplateChild("Ellipsis") as TextBlock;
            if (_ellipsis != null)
            {
                _ellipsis.Visibility = Visibility.Collapsed;
            }

            _contentScroll = GetTemplateChild("ContentElement") as ScrollViewer;
        }

        public void BeginEdit(bool forceFocus)
        {
            // An unforced call during an edit, such as the OnGotFocus that follows the Focus
            // below, returns here and keeps the value first recorded.
            if (Editing && !forceFocus) { return; }

            _originalValue = Text;

            if (forceFocus) { Focus(); }

            SelectAll();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            EndEdit();
        }

        /// <summary>
        /// Responds to the event when the component gets focus.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Focus gained without Editing set, such as by tabbing in, still records and selects
            // the text but leaves Editing false.
            BeginEdit(false);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Setting Editing runs EditingChanged, which calls BeginEdit(true); marking the press
            // handled stops further handling of it.
            if (EditOnMouseLeftButtonDown && !Editing)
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
                Blur();
            }

            if (e.Key == Key.Escape)
            {
                // Escape brings back the text from the start of the edit before ending it.
                Text = _originalValue;
                EndEdit();
                Blur();
            }
        }

        private static void EditingChanged(DependencyObject controlName, DependencyPropertyChangedEventArgs e)
        {
            var controlNav = (ControlNameEdit)controlName;
            if ((bool)e.NewValue)
            {
                controlNav.BeginEdit(true);
            }
            else
            {
                // EndEdit sets Editing to false, which it already is, so no further change
                // callback follows.
                controlNav.EndEdit();
            }
        }

        private void ControlNameEditLayoutUpdated(object sender, EventArgs e)
        {
            if (_ellipsis == null || _contentScroll == null)
            {
                return;
            }

            // With ExtentWidth 150 and ViewportWidth 100 and focus elsewhere the ellipsis shows;
            // with the same widths while focused, or with an extent of 100 or less, it is hidden.
            _ellipsis.Visibility = _contentScroll.ExtentWidth <= _contentScroll.ViewportWidth || FocusManager.GetFocusedElement() == this
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        private void EndEdit()
        {
            Editing = false;
        }

        private void Blur()
        {
            // Turning IsEnabled off and back on takes focus from the box, which raises OnLostFocus
            // and so EndEdit again.
            IsEnabled = false;
            IsEnabled = true;
        }
    }
}
