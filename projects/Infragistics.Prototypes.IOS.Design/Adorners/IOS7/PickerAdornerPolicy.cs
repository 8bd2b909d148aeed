/*
 * Explicit multi-item adorner policy for the picker; it adds nothing to its base.
 */
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.IOS.Design.Adorners.IOS7
{
    public class PickerAdornerPolicy : MultipleExplicitPolicy
    {
        public PickerAdornerPolicy()
        { }
    }
}
