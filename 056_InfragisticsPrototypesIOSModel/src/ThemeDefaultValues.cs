/*
 * Supplies the fixed font family that the Button, Label, SearchBar and TextField default loaders
 * assign.
 */
namespace Infragistics.Prototypes.IOS.Model
{
    public static class ThemeDefaultValues
    {
        public static string FontFamily { get { return "Arial"; } }
    }
}
