/*
 * Explicit multi-item adorner policy for the date picker; it adds nothing to its base.
 */
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public class DatePickerAdornerPolicy : MultipleExplicitPolicy
    {
        public DatePickerAdornerPolicy()
        { }
    }
}
