/*
 * Four casing options; None is the default zero value.
 */
namespace Infragistics.Prototypes.Extensions
{
    public enum ResXStyle
    {
        None,
        Uppercase,
        Lowercase,
        Titlecase
    }
}
