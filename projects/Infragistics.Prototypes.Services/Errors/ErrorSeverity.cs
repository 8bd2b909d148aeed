/*
 * Lists the severity levels an error can carry; Undefined is the zero value and thus the default.
 */
namespace Infragistics.Prototypes.Services.Errors
{
    public enum ErrorSeverity
    {
        Undefined,
        Error,
        Warning,
        Info,
        Critical,
        ContinueSessionUser,
        Severe
    }
}
