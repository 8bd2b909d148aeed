using System;

namespace Infragistics.Controls.Reports.Primitives
{
    /// <summary>
    /// Represents the data connected with ZOrderChanged event.
    /// </summary>
    public class ZOrderChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the fake tooltip is on the topmost layer of the interface.
        /// </summary>
        public bool IsTopmost { get; set; }
    }
}
