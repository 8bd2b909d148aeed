using System.Linq;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions.Material;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Represents an editor that applies operations and creates appllied operations.
    /// </summary>
    interface ISceneEditor
    {
        /// <summary>
        /// Indicates if the editor supports rollback
        /// </summary>
        bool IsUndoSupported { get; }


        /// <summary>
        /// Returns the root element of the scene.
        /// </summary>
        ViewElement Root { get; }

        /// <summary>
        /// The current key frame instance. May be null.
        /// </summary>
        KeyFrameInstance CurrentKeyFrame { get; }

        /// <summary>
        /// Returns the key frame view object for the specified object from the current key frame instance.
        /// </summary>
        /// <param name="obj">The object to find.</param>
        /// <param name="throwIfNotFound">Indicates if an exception should be thrown if the key frame view object cannot be found.</param>
        /// <returns>The key frame view object.</returns>
        KeyFrame GetKeyFrame( DataObject obj, bool throwIfNotFound = true );

        /// <summary>
        /// Adds an applied operation
        /// </summary>
        /// <param name="result">The operation to add.</param>
        /// <returns>The code of the operation.</returns>
        int AddOperation( IAppliedOperation result );

        /// <summary>
        /// Inserts an operation into the editor
        /// </summary>
        /// <param name="operation">The operation to insert.</param>
        /// <param name="before">The operation before which to insert.</param>
        /// <param name="hintIndex">Hint index to use.</param>
        /// <returns>The code of the operation.</returns>
        int InsertOperation( IAppliedOperation operation, IAppliedOperation before, int hintIndex );

        /// <summary>
        /// Removes an operation from the white list
        /// </summary>
        /// <param name="operation">The operation to remove.</param>
        void RemoveOperation( IAppliedOperation operation );

        /// <summary>
        /// Adds an entry to the cached operations.
        /// </summary>
        /// <param name="editorOperation">The operation to cache.</param>
        void AddCachedOperation( IEditorOperation editorOperation );

        /// <summary>
        /// Gets a cached operation for the specified operation.
        /// </summary>
        /// <param name="operation">The operation to find.</param>
        /// <returns>The cached operation.</returns>
        IEditorOperation GetCachedOperation( Views.Operations.Operation operation );


        /// <summary>
        /// Returns the view object for the specified object.
        /// </summary>
        /// <param name="viewObject">The object to find the view object for.</param>
        /// <returns>The view object.</returns>
        Models.Data.DataObject CreateViewObject( Models.Data.DataObject viewObject );
    }
}
