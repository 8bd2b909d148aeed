using Infragistics.Models.Data;
using System;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Model.Views
{
    #region IViewContext

    /// <summary>
    /// Host services a view host uses to load screens and open links.
    /// </summary>
    public interface IViewContext
    {
        /// <summary>
        /// Loads a document asynchronously. Navigation treats a result that is not a View as a
        /// missing screen.
        /// </summary>
        Task<DataObject> LoadFile(DocRef reference);

        /// <summary>
        /// Opens an external address outside the prototype.
        /// </summary>
        void OpenUrl(Uri url);
    }

    #endregion // IViewContext
}
