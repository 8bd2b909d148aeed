using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>Selection with a sub-selection: one part of a selected element picked for editing.</summary>
    public interface IExtendedSelectionServices
    {
        DataObject SubSelection { get; }

        event EventHandler<SubSelectionChangedEventArgs> SubSelectionChanged;

        bool IsSelectedOrSubselected(DataObject model);

        void ClearSubSelection();

        void SetSubselectionWhenOwnerIsSelected(DataObject subElement);
    }
}
