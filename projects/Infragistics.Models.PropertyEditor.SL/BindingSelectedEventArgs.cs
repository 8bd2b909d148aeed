namespace Infragistics.Models.PropertyEditor
{
    using System;

    /// <summary>
    /// Represent the a <see cref="BindingElement.BindingSelected"/> event data.
    /// </summary>
    public class BindingSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a reference to the binding data that has been selected.
        /// </summary>
        public object SelectedBinding { get; set; }
    }
}
