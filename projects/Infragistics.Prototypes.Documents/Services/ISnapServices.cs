using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// Constrains the bounds an interactive operation proposes so that they snap to the rules of
    /// the designer, and commits the chosen snap operations.
    /// </summary>
    public interface ISnapServices
    {
        AppliedSnapResult ConstrainBoundsUpdate(HashSet<DataObject> models, Bounds unconstraintedNewBounds, InteractiveOperation operation, Point mousePosition);

        Bounds AddAutosizeToBounds(DataObject element, Bounds newBounds, Bounds originalBounds);

        Bounds RemoveAutosizeFromBounds(DataObject element, Bounds bounds);

        void CommitOperations(Alignment.SnapOperationRepository appliedOperations, Bounds newBounds);

        Bounds AdjustToParent(IInteractiveSnapElement element, Bounds newBounds);
    }
}
