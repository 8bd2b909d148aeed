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
	}
}
