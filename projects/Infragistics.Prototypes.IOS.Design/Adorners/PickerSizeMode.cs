/*
 * Gives a picker's two sizing choices, Stretch and Fixed.
 */
namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public enum PickerSizeMode
    {
        Stretch,
        Fixed,
    }
}
