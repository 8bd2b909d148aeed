using System;

namespace Infragistics.Prototypes.Extensions
{
	[Flags]
	public enum Side
	{
		All = 0,
		Top = 1,
		Left = 2,
		Right = 3,
		Bottom = 4
	}
}
