using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    /// <summary>
    /// Marker policy type that PickerAdornerProvider names in its attribute.
    /// </summary>
    public class PickerAdornerPolicy : MultipleExplicitPolicy
    {
        public PickerAdornerPolicy()
        { }
    }
}
