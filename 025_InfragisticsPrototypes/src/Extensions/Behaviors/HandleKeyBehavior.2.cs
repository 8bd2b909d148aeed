/*
 * Swallows chosen keys in the KeyDown of the attached element by marking the event handled, which
 * stops it bubbling to handlers higher in the tree. Eight boolean dependency properties pick the
 * key groups, and all default to true. With no settings, the behavior swallows undo and redo
 * chords, Backspace, Tab, Delete, Escape, Enter and the four arrows, but only when the key comes
 * from a TextBox. OnKeyDown tests the source filter first and then each group in turn.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class HandleKeyBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// Default true. Governs Control or Apple plus Z or Y, as matched by IsUndoRedo.
        /// </summary>
        public static readonly DependencyProperty HandleUndoRedoProperty =
            DependencyProperty.Register("HandleUndoRedo", typeof (bool), typeof (HandleKeyBehavior),
                                        new PropertyMetadata(true));

        public bool HandleUndoRedo
        {
            get { return (bool) GetValue(HandleUndoRedoProperty); }
            set { SetValue(HandleUndoRedoProperty, value); }
        }

        public static readonly DependencyProperty HandleDeleteProperty =
            DependencyProperty.Register("HandleDelete", typeof (bool), typeof (HandleKeyBehavior),
                                        new PropertyMetadata(true));

        public bool HandleDelete
        {
            get { return (bool) GetValue(HandleDeleteProperty); }
            set { SetValue(HandleDeleteProperty, value); }
        }

        public static readonly DependencyProperty HandleBackspaceProperty =
            DependencyProperty.Register("HandleBackspace", typeof (bool), typeof (HandleKeyBehavior),
                                        new PropertyMetadata(true));

        public bool HandleBackspace
        {
            get { return (bool) GetValue(HandleBackspaceProperty); }
            set { SetValue(HandleBackspaceProperty, value); }
        }

        public static readonly DependencyProperty HandleArrowsProperty =
            DependencyProperty.Register("HandleArrows", typeof (bool), typeof (HandleKeyBehavior),
                                        new PropertyMetadata(true));

        public bool HandleArrows
        {
            get { return (bool) GetValue(HandleArrowsProperty); }
            set { SetValue(HandleArrowsProperty, value); }
        }

        public static readonly DependencyProperty HandleEscProperty =
            DependencyProperty.Register("HandleEsc", typeof (bool), typeof (HandleKeyBehavior),
                                        new PropertyMetadata(true));

        public bool HandleEsc
        {
            get { return (bool) GetValue(HandleEscProperty); }
            set { SetValue(HandleEscProperty, value); }
        }

        public static readonly DependencyProperty HandleEnterProperty =
            DependencyProperty.Register("HandleEnter", typeof (bool), typeof (HandleKeyBehavior),
                                        new PropertyMetadata(true));

        public bool HandleEnter
        {
            get { return (bool) GetValue(HandleEnterProperty); }
            set { SetValue(HandleEnterProperty, value); }
        }

        public static readonly DependencyProperty HandleTabProperty =
            DependencyProperty.Register("HandleTab", typeof (bool), typeof (HandleKeyBehavior),
                                        new PropertyMetadata(true));

        public bool HandleTab
        {
            get { return (bool) GetValue(HandleTabProperty); }
            set { SetValue(HandleTabProperty, value); }
        }

        /// <summary>
        /// When true, the default, keys whose OriginalSource is not a TextBox pass through
        /// untouched whatever the other flags say. When false, keys from any source inside the
        /// element are filtered.
        /// </summary>
        public static readonly DependencyProperty HandleOnlyWhenSourceIsTextBoxProperty =
            DependencyProperty.Register("HandleOnlyWhenSourceIsTextBox", typeof (bool), typeof (HandleKeyBehavior),
                                        new PropertyMetadata(true));

        public bool HandleOnlyWhenSourceIsTextBox
        {
            get { return (bool) GetValue(HandleOnlyWhenSourceIsTextBoxProperty); }
            set { SetValue(HandleOnlyWhenSourceIsTextBoxProperty, value); }
        }

        protected override void OnAttached()
        {
            AssociatedObject.KeyDown += OnKeyDown;
            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.KeyDown -= OnKeyDown;
            base.OnDetaching();
        }

        /// <summary>
        /// Each test marks Handled and returns on its first match. Only one test can match a given
        /// key, so the order matters only for reading. A key whose flag is false stays unhandled,
        /// since no later test covers it: with HandleUndoRedo false, Ctrl+Z reaches the Backspace,
        /// Tab and other checks, and none of them match Z.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            var source = e.OriginalSource;
            // OriginalSource is the element where the key went down, not the element carrying the
            // behavior, so a TextBox nested deep inside still counts.
            if (!(source is TextBox) && HandleOnlyWhenSourceIsTextBox)
            {
                return;
            }

            if (IsUndoRedo(e) && HandleUndoRedo)
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Back && HandleBackspace)
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Tab && HandleTab)
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Delete && HandleDelete)
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Escape && HandleEsc)
            {
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Enter && HandleEnter)
            {
                e.Handled = true;
                return;
            }

            // The last group needs no return. With HandleArrows false, an arrow key leaves the
            // method unhandled.
            if (e.Key == Key.Right || e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Down)
            {
                if (HandleArrows)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// True for Z or Y while Control or Apple is held; other modifiers are ignored because only
        /// those two bits are masked. For Ctrl+Shift+Y, Modifiers is Control|Shift, the mask leaves
        /// Control, which is non-zero, so the chord counts as redo.
        /// </summary>
        private static bool IsUndoRedo(KeyEventArgs e)
        {
            return (e.Key == Key.Z ||
                    e.Key == Key.Y) &&
                   (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Apple)) != 0;
        }
    }
}
