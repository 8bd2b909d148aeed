using System;

namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// Each member is a distinct bit, so directions combine. All is 1|2|4|8 = 15, the four sides.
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
		/// Before the cell in its items' order, whatever way they are laid out (not part of All). The
		/// create-item adorner shows it with its right arrow.
		/// </summary>
		Back = 16,
		/// <summary>
		/// After the cell in its items' order (not part of All). The create-item adorner shows it with
		/// its down arrow.
		/// </summary>
		Forward = 32,
	}
}
