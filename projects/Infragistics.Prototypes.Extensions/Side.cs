/*
 * Combinable bit flags for four sides; All ORs them into 15.
 */
using System;

namespace Infragistics.Prototypes.Extensions
{
	[Flags]
	public enum Side
	{
		All = Top | Left | Right | Bottom,
		Top = 1,
		Left = 2,
		Right = 4,
		Bottom = 8
	}
}
