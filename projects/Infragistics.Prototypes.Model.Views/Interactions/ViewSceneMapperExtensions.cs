/*
 * Finds a scene collection's view counterpart by mapping its owner object and reading the same
 * owner property on the mapped owner.
 */
namespace Infragistics.Prototypes.Model.Views.Interactions {
    using Infragistics.Models.Data;


    static class ViewSceneMapperExtensions {
        public static IDataCollection ToViewCollection(this IViewSceneMapper mapper, IDataCollection sceneObject, bool throwIfNotFound = true) {
            DataContract.Requires(sceneObject.OwnerObject != null);

            DataObject ownerObject = mapper.ToViewObject<DataObject>(sceneObject.OwnerObject, throwIfNotFound);
            if (ownerObject != null) {
                return (IDataCollection)sceneObject.OwnerProperty.GetValue(ownerObject);
            }

            // Reached only when the mapper yields no view owner.
            return null;
        }
    }
}
