/*
 * Event data carrying a Group and its visual Bounds, both plain settable properties with no
 * checks.
 */
using System;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class GroupBoundsChangedEventArgs : EventArgs
    {
        public Group Group { get; set; }
        
        public Bounds VisualBounds { get; set; }
    }
}
