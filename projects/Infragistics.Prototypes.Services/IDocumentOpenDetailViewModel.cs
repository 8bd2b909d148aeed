using System;
using Infragistics.Prototypes.Extensions.Commands;

namespace Infragistics.Prototypes.Services 
{
    /// <summary>
    /// Interface for a view model that allows data-binding to an open detail template.
    /// </summary>
    public interface IDocumentOpenDetailViewModel
    {
        /// <summary>
        /// Both commands have setters, so the command can be supplied from outside the view model.
        /// </summary>
        DelegateCommand Close { get; set; }
        DelegateCommand Closing { get; set; }
        bool IsClosing { get; set; }

        event EventHandler<OpenDetailEventArgs> Opened;
    }
}
