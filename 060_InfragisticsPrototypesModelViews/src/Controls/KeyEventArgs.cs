namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using Infragistics.Models.Data;
    using Primitives;

    /// <summary>
    /// Provides event data for events involving a key press such as the PreviewKeyDown event on the Editor.
    /// </summary>
    public class KeyEventArgs : EventArgs
    {
        #region Private Fields

        private readonly Key _key;
        /// <summary>
        /// Readonly like the key, so handlers cannot alter the args. The single-argument
        /// constructor supplies ModifierKeys.None.
        /// </summary>
        private readonly ModifierKeys _modifiers;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Constructs an instance of <see cref="KeyEventArgs"/>.
        /// </summary>
        /// <param name="key">The key that was pressed.</param>
        public KeyEventArgs(Key key) : this(key, ModifierKeys.None) { }

        /// <summary>
        /// Constructs an instance of <see cref="KeyEventArgs"/>.
        /// </summary>
        /// <param name="key">The key that was pressed.</param>
        /// <param name="modifiers">The modifier keys pressed when this event was raised.</param>
        public KeyEventArgs(Key key, ModifierKeys modifiers)
        {
            // Values are stored unchecked; an undefined Key or ModifierKeys value passes through
            // as is.
            _key = key;
            _modifiers = modifiers;
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The modifiers for the keyboard.
        /// </summary>
        public ModifierKeys Modifiers
        {
            get { return _modifiers; }
        }

        /// <summary>
        /// Gets the key that is pressed.
        /// </summary>
        /// <remarks>
        /// For more information on Key values, please refer to the Key enumeration.
        /// </remarks>
        public Key Key
        {
            get { return _key; }
        }
        #endregion Public Properties

        /// <summary>
        /// Represents the metadata for the <see cref="Infragistics.Prototypes.Model.Views.Controls.KeyEventArgs"/> type. Not available in the core prototype model. This data type represents objects allocated by the runtime library.
        /// </summary>
        public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(KeyEventArgs));
    }
}
