/*
 * Two target kinds: String, the default zero value, and Uri.
 */
namespace Infragistics.Prototypes.Extensions
{
    public enum ResXTargetType
    {
        String,
        Uri
    }
}
