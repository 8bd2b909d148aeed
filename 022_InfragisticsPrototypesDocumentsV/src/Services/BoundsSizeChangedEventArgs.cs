/*
 * Event payload pairing the rectangle before a bounds change with the rectangle after it; both are
 * settable.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class BoundsSizeChangedEventArgs : EventArgs
    {

        public Rect OldBounds { get; set; }

        public Rect NewBounds { get; set; }
    }
}
