/*
 * Contract for a control built from several parts; it holds the part controls and reports whether
 * other parts are present among given elements.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views
{
    public interface ICompositeControlPart
    {
        IEnumerable<Control> CompositeParts { get; set; }

        bool OtherPartsPresentIn(IEnumerable<ICompositeControlPart> elements);
    }
}
