/*
 * Base for converters that apply a single Balsamiq property value to a control.
 */
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal abstract class BalsamiqPropertyConverter
    {
        public abstract void ConvertAndAssign(Control targetObject, object value);
    }
}
