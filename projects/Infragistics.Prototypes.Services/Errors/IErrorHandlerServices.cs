/*
 * Declares one operation that shows error data in a dialog of the given type.
 */
namespace Infragistics.Prototypes.Services.Errors
{
    public interface IErrorHandlerServices
    {
        void Show(DialogType type, ErrorData errorData);
    }
}
