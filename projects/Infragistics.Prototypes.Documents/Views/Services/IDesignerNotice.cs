/*
 * Returned by the AddNotice overloads and passed back to RemoveNotice; it exposes a handle object
 * and its area.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
   public interface IDesignerNotice
    {
        object Handle { get; }
        NotificationArea Area { get; }
    }
}
