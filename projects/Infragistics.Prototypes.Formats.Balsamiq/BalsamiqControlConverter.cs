/*
 * Base class for converters that fill a whole control from Balsamiq properties.
 * ShouldApplyConverter returns true unless a subclass narrows it.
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
