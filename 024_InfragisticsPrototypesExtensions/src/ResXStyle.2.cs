/*
 * Lists the casing styles a ResX value can take, including none.
 */
#region Usings
#endregion

namespace Infragistics.Prototypes.Extensions
{
    public enum ResXStyle
    {
        None,
        Uppercase,
        Lowercase,
        Titlecase,
    }
}
