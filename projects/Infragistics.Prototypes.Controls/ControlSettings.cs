/*
 * Holds one shared setting, the double-click delay, as a compile-time constant.
 */
namespace Infragistics.Prototypes.Controls
{
    public static class ControlSettings
    {
        public const int DoubleClickDelay = 500;
    }
}
