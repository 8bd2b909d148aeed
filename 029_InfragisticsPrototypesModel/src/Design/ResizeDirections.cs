/*
 * Bit flags naming the edges a resize may move, combined with bitwise OR.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Services;
#pragma warning disable 1591

namespace Infragistics.Prototypes.Model.Design
{
    [Flags]
    public enum ResizeDirections
    {
        None = 0x0,
        Right = 0x1,
        Left = 0x2,
        Top = 0x4,
        Bottom = 0x8,

        /// <summary>
        /// Right|Left gives 0x3, Vertical 0xC; All is 0xF, every edge set.
        /// </summary>
        Horizontal = Right | Left,
        Vertical = Top | Bottom,
        All = Horizontal | Vertical
    };
}
