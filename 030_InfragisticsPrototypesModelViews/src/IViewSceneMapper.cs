using System.Linq;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;
using Infragistics.Models.Data;
namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Represents an object that maps view objects to and from scene objects.
    /// </summary>
    interface IViewSceneMapper
    {
        /// <summary>
        /// Returns the root to get the view element from.
        /// </summary>
        ViewElement NamescopeRoot { get; }

        /// <summary>
        /// Gets a view object from a scene object.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="sceneObject">The scene object to get the view object for.</param>
        /// <param name="throwIfNotFound">Indicates if an exception should be throw if the view object cannot be found.</param>
        /// <returns>The view object.</returns>
        T ToViewObject<T>( T sceneObject, bool throwIfNotFound = true ) where T : DataObject;

        /// <summary>
        /// Gets the scene object from a view object.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="viewObject">The view object to get the scene object for.</param>
        /// <param name="throwIfNotFound">Indicates if an exception should be thrown if the scene object cannot be found.</param>
        /// <returns>The scene object.</returns>
        T ToSceneObject<T>( T viewObject, bool throwIfNotFound = true ) where T : DataObject;

        /// <summary>
        /// Gets a cached operation for the the sepecified operation. The operation will be the same object even if the mapping is different.
        /// </summary>
        /// <param name="operation">The operation to get the editor operation for.</param>
        /// <returns>The cached operation.</returns>
        IEditorOperation GetCachedOperation( Views.Operations.Operation operation );
    }
}
