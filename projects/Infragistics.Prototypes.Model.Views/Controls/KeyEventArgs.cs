namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using System.Windows.Input;
	using Infragistics.Models.Data;

	/// <summary>
	/// Encapsulates keyboard event data
	/// </summary>
	public class KeyEventArgs : EventArgs
	{
		/// <summary>
		/// Both fields are fixed at construction, so one instance describes a single key press for
		/// every handler that reads it.
		/// </summary>
		private readonly ModifierKeys _modifiers;
		/// <summary>
		/// The single-argument constructor always pairs the key with ModifierKeys.None, so only the
		/// two-argument form carries Shift, Control or other modifiers.
		/// </summary>
		private readonly Key _key;

		/// <summary>
		/// Initializes a new <see cref="KeyEventArgs"/>.
		/// </summary>
		/// <param name="key">The <see cref="Key"/> on which the event occurs.</param>
		public KeyEventArgs(Key key)
			: this( key, ModifierKeys.None )
		{
		}

		/// <summary>
		/// Initializes a new <see cref="KeyEventArgs"/>.
		/// </summary>
		/// <param name="key">The <see cref="Key"/> on which the event occurs.</param>
		/// <param name="modifiers">The <see cref="ModifierKeys"/> on which the event occurs.</param>
		public KeyEventArgs (Key key, ModifierKeys modifiers)
		{
			// The key and modifiers are stored exactly as passed; no check is made that the
			// modifiers fit the key.
			this._key = key;
			this._modifiers = modifiers;
		}

		/// <summary>
		/// Gets the <see cref="ModifierKeys"/> on which the event occurs.
		/// </summary>
		public ModifierKeys Modifiers { get { return this._modifiers; } }

		/// <summary>
		/// Gets the <see cref="Key"/> on which the event occurs.
		/// </summary>
		public Key Key { get { return this._key; } }

		#region DataTypeInstance
		/// <summary>
		/// The <see cref="DataType"/> metadata instance for the data object type.
		/// </summary>
		public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(KeyEventArgs));	
		#endregion // DataTypeInstance
	}
}
