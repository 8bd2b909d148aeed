using System;

namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// Each member is a distinct bit, so directions combine. All is 1|2|4|8 = 15.
	/// </summary>
	[Flags]
	public enum CellDirections
	{
		None = 0,
		Up = 1,
		Down = 2,
		Left = 4,
		Right = 8,
		All = Up | Down | Left | Right,
		/// <summary>
		/// Not part of All. The create-item adorner shows it with its right arrow, as it does Right;
		/// no cell manager returns it yet.
		/// </summary>
		Back = 16,
		/// <summary>
		/// Not part of All. The create-item adorner shows it with its down arrow, as it does Down;
		/// no cell manager returns it yet.
		/// </summary>
		Forward = 32,
	}
}
