/*
 * Swallows selected keys in KeyDown events that reach a UIElement, by marking them handled so that
 * ancestors listening to the bubbling event don't see them. Each group of keys has its own switch,
 * and all switches default to true. HandleOnlyWhenSourceIsTextBox, also true by default, limits
 * this to key presses that started in a TextBox. The switches have no change callbacks but are
 * read on every key press, so a change applies at once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class HandleKeyBehavior : Behavior<UIElement>
    {
        public static readonly DependencyProperty HandleUndoRedoProperty = DependencyProperty.Register("HandleUndoRedo", typeof(bool), typeof(HandleKeyBehavior), new PropertyMetadata(true));
        public static readonly DependencyProperty HandleDeleteProperty = DependencyProperty.Register("HandleDelete", typeof(bool), typeof(HandleKeyBehavior), new PropertyMetadata(true));
        public static readonly DependencyProperty HandleBackspaceProperty = DependencyProperty.Register("HandleBackspace", typeof(bool), typeof(HandleKeyBehavior), new PropertyMetadata(true));
        public static readonly DependencyProperty HandleArrowsProperty = DependencyProperty.Register("HandleArrows", typeof(bool), typeof(HandleKeyBehavior), new PropertyMetadata(true));
        public static readonly DependencyProperty HandleEscProperty = DependencyProperty.Register("HandleEsc", typeof(bool), typeof(HandleKeyBehavior), new PropertyMetadata(true));
        public static readonly DependencyProperty HandleEnterProperty = DependencyProperty.Register("HandleEnter", typeof(bool), typeof(HandleKeyBehavior), new PropertyMetadata(true));
        public static readonly DependencyProperty HandleTabProperty = DependencyProperty.Register("HandleTab", typeof(bool), typeof(HandleKeyBehavior), new PropertyMetadata(true));
        public static readonly DependencyProperty HandleOnlyWhenSourceIsTextBoxProperty = DependencyProperty.Register("HandleOnlyWhenSourceIsTextBox", typeof(bool), typeof(HandleKeyBehavior), new PropertyMetadata(true));

        public bool HandleOnlyWhenSourceIsTextBox
        {
            get { return (bool)GetValue(HandleOnlyWhenSourceIsTextBoxProperty); }
            set { SetValue(HandleOnlyWhenSourceIsTextBoxProperty, value); }
        }

        public bool HandleTab
        {
            get { return (bool)GetValue(HandleTabProperty); }
            set { SetValue(HandleTabProperty, value); }
        }

        public bool HandleEsc
        {
            get { return (bool)GetValue(HandleEscProperty); }
            set { SetValue(HandleEscProperty, value); }
        }

        public bool HandleEnter
        {
            get { return (bool)GetValue(HandleEnterProperty); }
            set { SetValue(HandleEnterProperty, value); }
        }

        public bool HandleArrows
        {
            get { return (bool)GetValue(HandleArrowsProperty); }
            set { SetValue(HandleArrowsProperty, value); }
        }

        public bool HandleBackspace
        {
            get { return (bool)GetValue(HandleBackspaceProperty); }
            set { SetValue(HandleBackspaceProperty, value); }
        }

        public bool HandleDelete
        {
            get { return (bool)GetValue(HandleDeleteProperty); }
            set { SetValue(HandleDeleteProperty, value); }
        }

        public bool HandleUndoRedo
        {
            get { return (bool)GetValue(HandleUndoRedoProperty); }
            set { SetValue(HandleUndoRedoProperty, value); }
        }

        protected override void OnAttached()
        {
            // KeyDown bubbles, so this handler runs after the originating element and any elements
            // between it and AssociatedObject. Setting Handled here affects only handlers further
            // up.
            AssociatedObject.KeyDown += OnKeyDown;
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.KeyDown -= OnKeyDown;
            base.OnDetaching();
        }
        
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // With the default settings, a key pressed in anything other than a TextBox passes
            // through untouched. Setting HandleOnlyWhenSourceIsTextBox to false applies the key
            // switches to every source.
            if (!(e.OriginalSource is TextBox) && HandleOnlyWhenSourceIsTextBox)
            {
                return;
            }

            // At most one branch runs, and each one only sets Handled. A key whose switch is off,
            // or a key not listed here such as a letter or a function key, keeps its current
            // Handled state.
            if (IsUndoRedo(e) && HandleUndoRedo)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Back && HandleBackspace)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Tab && HandleTab)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Delete && HandleDelete)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && HandleEsc)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Enter && HandleEnter)
            {
                e.Handled = true;
            }
            else if ((e.Key == Key.Right || e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Down) && HandleArrows)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Matches Z or Y only when the modifiers equal exactly Control or exactly Apple. Ctrl+Z
        /// matches, but Ctrl+Shift+Z gives Control|Shift, which equals neither. Since Z has no
        /// other branch, that press is left unhandled.
        /// </summary>
        private static bool IsUndoRedo(KeyEventArgs e)
        {
            return (e.Key == Key.Z || e.Key == Key.Y) && (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Apple);
        }
    }
}
