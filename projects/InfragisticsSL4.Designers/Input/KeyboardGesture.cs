using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Designers.Input
{
    /// <summary>
    /// A keyboard gesture. It may carry a key and modifiers, the element the input came from, or
    /// the raw key event.
    /// </summary>
    public class KeyboardGesture : InputGesture
    {
        readonly Key _key;
        /// <summary>
        /// Set only by the source-only constructor, which leaves Key at its default value.
        /// </summary>
        readonly bool _unspecifiedKey;
        readonly KeyEventArgs _originalArgs;
        readonly object _originalSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardGesture" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="key">The key.</param>
        /// <param name="originalSource">The original source.</param>
        public KeyboardGesture(GestureAction action, Key key, UIElement originalSource) : base(action)
        {
            _key = key;
            _unspecifiedKey = false;
            _originalSource = originalSource;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardGesture"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="key">The key.</param>
        /// <param name="modifiers">The modifiers.</param>
        public KeyboardGesture(GestureAction action, Key key, ModifierKeys modifiers) : base(action)
        {
            _key = key;
            _unspecifiedKey = false;
            Modifiers = modifiers;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardGesture" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="key">The key.</param>
        /// <param name="modifiers">The modifiers.</param>
        /// <param name="originalSource">The original source.</param>
        public KeyboardGesture(GestureAction action, Key key, ModifierKeys modifiers, UIElement originalSource) : base(action)
        {
            _key = key;
            Modifiers = modifiers;
            _unspecifiedKey = false;
            _originalSource = originalSource;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardGesture"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="key">The key.</param>
        public KeyboardGesture(GestureAction action, Key key) : base(action)
        {
            _key = key;
            _unspecifiedKey = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardGesture" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="originalSource">The original source.</param>
        public KeyboardGesture(GestureAction action, UIElement originalSource) : base(action)
        {
            _unspecifiedKey = true;
            _originalSource = originalSource;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardGesture"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="originalArg">The original arg.</param>
        internal KeyboardGesture(GestureAction action, KeyEventArgs originalArg) : base(action)
        {
            _key = originalArg.Key;
            // Reads the modifiers held when the gesture is built, not any stored in the event
            // arguments.
            Modifiers = Keyboard.Modifiers;
            _originalSource = originalArg.OriginalSource;
            _originalArgs = originalArg;
        }

        /// <summary>
        /// When the raw event is held, its key is read from the event on each access.
        /// </summary>
        public Key Key { get { return _originalArgs != null ? _originalArgs.Key : _key; } }

        public bool KeySpecified { get { return !_unspecifiedKey; } }

        /// <summary>
        /// Gets a value indicating whether this gesture is keyboard gesture
        /// and its original source is a text box or password box. It is useful for excluding
        /// specific keys such as delete, backspace, up or down arrow keys, etc.
        /// </summary>
        public bool IsFromTextBox
        {
            get
            {
                // Gestures built without a source, or with only key and modifiers, never count as
                // coming from a text box.
                if (_originalSource == null) { return false; }
                Type sourceType = _originalSource.GetType();
                // Subclasses of TextBox and PasswordBox count as well.
                return typeof(TextBox).IsAssignableFrom(sourceType) || typeof(PasswordBox).IsAssignableFrom(sourceType);
            }
        }
    }
}
