/*
 * Empty base type from which HatchBrush, LinearGradientBrush and PathGradientBrush derive.
 */
namespace System.Drawing
{
    public class Brush
    {
    }
}
