/*
 * Base class for converters that fill a whole model control from a Balsamiq property dictionary.
 * By default ShouldApplyConverter accepts every control, and subclasses can override it to skip
 * some.
 */
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal abstract class BalsamiqControlConverter
    {
        public abstract void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties);
        
        public virtual bool ShouldApplyConverter(BalsamiqControlProperties properties)
        {
            return true;
        }
    }
}
