using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Provides data for a change in a data object.
    /// </summary>
    public class DataObjectEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets or sets the data object.
        /// </summary>
        /// <value>The data object.</value>
        public DataObject DataObject { get; set; }
    }
}
