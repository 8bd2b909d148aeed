/*
 * Declares what a visual annotation exposes: an origin point, a size, and a notification raised
 * when its position changes.
 */
using System;
using System.Windows;

namespace Infragistics.Prototypes.Controls
{
    public interface IVisualAnnoation
    {
        Point Origin { get; }
        Size Size { get; }
        event EventHandler PositionChanged;
    }
}
