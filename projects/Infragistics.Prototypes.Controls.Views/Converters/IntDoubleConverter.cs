/*
 * Passes int model values to double view properties and back.
 */
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    public class IntDoubleConverter : DataConverter<int, double>
    {
        public override double Convert(int value, IConvertContext context)
        {
            return value;
        }

        public override int ConvertBack(double value, IConvertContext context)
        {
            // The cast drops the fraction toward zero, so 2.7 gives 2 and -2.7 gives -2.
            return (int)value;
        }
    }
}
