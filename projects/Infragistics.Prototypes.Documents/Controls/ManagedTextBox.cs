using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Controls
{
    /// <summary>
    /// Text input that hosts a TextBox or, when IsPassword, a PasswordBox, and decides which keys
    /// it keeps and which go on bubbling to the designer.
    /// </summary>
    public class ManagedTextBox : ContentControl
    {
        private bool _isPassword;

        public ManagedTextBox()
        {
            TextBox = new TextBox();
            PasswordBox = new PasswordBox();
            TextBox.TextChanged += (s, e) => OnTextChanged(e);
            PasswordBox.PasswordChanged += (s, e) => OnTextChanged(e);
            Content = TextBox;
        }

        public event RoutedEventHandler TextChanged;

        public TextBox TextBox { get; private set; }

        public PasswordBox PasswordBox { get; private set; }

        public FrameworkElement VisualElement { get { return this; } }

        public IClipboardServices ClipboardServices { get; set; }

        public Key[] IgnoredKeys { get; set; }

        public bool BlockArrows { get; set; }

        public bool BlockDelete { get; set; }

        public bool BlockBackspace { get; set; }

        public bool HandleUndoRedo { get; set; }

        public bool IgnoreUndoRedo { get; set; }

        public bool IgnoreSpace { get; set; }

        public bool IsPassword
        {
            get { return _isPassword; }
            set { _isPassword = value; Content = value ? (object)PasswordBox : TextBox; }
        }

        public string Text
        {
            get { return _isPassword ? PasswordBox.Password : TextBox.Text; }
            set { if (_isPassword) PasswordBox.Password = value; else TextBox.Text = value; }
        }

        public int SelectionStart { get { return _isPassword ? Text.Length : TextBox.SelectionStart; } }

        public TextWrapping TextWrapping { get { return TextBox.TextWrapping; } set { TextBox.TextWrapping = value; } }

        public bool AcceptsReturn { get { return TextBox.AcceptsReturn; } set { TextBox.AcceptsReturn = value; } }

        public void SelectAll()
        {
            if (_isPassword) PasswordBox.SelectAll(); else TextBox.SelectAll();
        }

        public new bool Focus()
        {
            return _isPassword ? PasswordBox.Focus() : TextBox.Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // In the capture state (undo/redo left to the designer) Ctrl+C/X/V are the designer's: its clipboard
            // services copy or cut the selection, and the clipboard's text is pasted into the design, not the box.
            if (ClipboardServices != null && (IsCaptureShortcut(e, Key.C) || IsCaptureShortcut(e, Key.X) || IsCaptureShortcut(e, Key.V)))
            {
                e.Handled = true;
                if (e.Key == Key.C) ClipboardServices.Copy();
                else if (e.Key == Key.X) ClipboardServices.Cut();
                else ClipboardServices.Paste(Clipboard.GetText());
                return;
            }
            // The inner box's editing commands (Delete, Backspace, caret moves, Undo/Redo, Select All) and its
            // typing (Space) act on these keys and mark them handled before OnKeyDown runs: the ones the policy lets
            // through are kept from the box and raised again from here, so they bubble on to the designer.
            if ((IsArrow(e.Key) || e.Key == Key.Delete || e.Key == Key.Back || IsUndoRedo(e) || IsCaptureShortcut(e, Key.A)
                || (IgnoreSpace && e.Key == Key.Space)) && !Keeps(e))
            {
                e.Handled = true;
                RaiseEvent(new KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, e.Key) { RoutedEvent = KeyDownEvent });
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys the input keeps are marked handled so the designer does not act on them too.
            e.Handled = Keeps(e);
        }

        private bool Keeps(KeyEventArgs e)
        {
            var undoRedo = IsUndoRedo(e);
            // Ignored keys go on bubbling to the designer untouched.
            if ((IgnoredKeys != null && IgnoredKeys.Contains(e.Key)) || (IgnoreSpace && e.Key == Key.Space) || (IgnoreUndoRedo && undoRedo))
                return false;
            return (BlockArrows && IsArrow(e.Key)) || (BlockDelete && e.Key == Key.Delete) || (BlockBackspace && e.Key == Key.Back)
                || (HandleUndoRedo && undoRedo);
        }

        private static bool IsArrow(Key key)
        {
            return key == Key.Left || key == Key.Right || key == Key.Up || key == Key.Down;
        }

        /// <summary>Ctrl+key while capturing: undo/redo are ignored (left to the designer) only then.</summary>
        private bool IsCaptureShortcut(KeyEventArgs e, Key key)
        {
            return IgnoreUndoRedo && e.Key == key && Keyboard.Modifiers == ModifierKeys.Control;
        }

        private static bool IsUndoRedo(KeyEventArgs e)
        {
            return (e.Key == Key.Z || e.Key == Key.Y) && Keyboard.Modifiers == ModifierKeys.Control;
        }

        private void OnTextChanged(RoutedEventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }
    }
}
