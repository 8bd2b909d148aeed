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

    /// <summary>
    /// The callback form of <see cref="IViewContext.LoadFile"/>.
    /// </summary>
    public static class ViewContextExtensions
    {
        /// <summary>
        /// Hands the loaded document to the callback; when the load has already completed the callback runs before this returns.
        /// </summary>
        public static void LoadFile(this IViewContext context, DocRef reference, Action<DataObject> callback)
        {
            context.LoadFile(reference).ContinueWith(t => callback(t.Result), TaskContinuationOptions.ExecuteSynchronously);
        }
    }

    #endregion // IViewContext
}
