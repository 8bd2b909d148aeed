using System;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.Data;
namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    /// <summary>
    /// Represents an editor operation that works only on one collection.
    /// </summary>
    interface ISingleCollectionEditorOperation : ICollectionEditorOperation
    {
        /// <summary>
        /// The result index of the operation before shifting.
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// Gets the shift since this ooeration.
        /// </summary>
        int Shift { get;}

        /// <summary>
        /// Gets or sets the scene element before which to add or insert.
        /// </summary>
        ViewElement BeforeSceneElement { get; set; }

        /// <summary>
        /// Gets the collection of the operation.
        /// </summary>
        IDataCollection Collection { get; }
    }
}
