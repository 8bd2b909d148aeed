/*
 * A Polyline control that differs only by its own default style key.
 */
namespace Infragistics.Prototypes.Controls
{
    public class HotSpot : Polyline
    {
        public HotSpot()
        {
            DefaultStyleKey = typeof(HotSpot);
        }
    }
}
