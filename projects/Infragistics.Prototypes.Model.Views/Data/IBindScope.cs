using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Data
{
    /// <summary>
    /// Scope used to resolve object references for data binding. Scopes nest through Parent.
    /// </summary>
    public interface IBindScope
    {
        /// <summary>
        /// Returns the bound view.
        /// </summary>
        View View { get; }

        /// <summary>
        /// Returns the top-most Content within the bound scope.
        /// </summary>
        ViewElement Root { get; }

        /// <summary>
        /// Returns the top-most element in the scope, which can be either a Content or a Template.
        /// </summary>
        ViewElement Control { get; }

        /// <summary>
        /// Returns the bind scope of the parent element, for nested scopes.
        /// </summary>
        IBindScope Parent { get; }

        /// <summary>
        /// Scene manager for the bound view.
        /// </summary>
        SceneManager SceneManager { get; }

        /// <summary>
        /// Resolves the specified element and returns it.
        /// </summary>
        DataObject Resolve(string id, bool searchParent = true, bool throwIfNotFound = true);

        /// <summary>
        /// Finds a mapping instance from a visual element to a scene object.
        /// </summary>
        /// <param name="viewObject">The visual element to get a mapping for.</param>
        /// <remarks>
        /// If the control is switching scenes, such as when an animation is played,
        /// this method may return elements which aren't currently rendered.
        /// </remarks>
        T ToSceneObject<T>(T viewObject, ISceneInstance includeScene, bool throwIfNotFound = true) where T : DataObject;

        /// <summary>
        /// Finds a mapping instance from a scene object to a visual element.
        /// </summary>
        /// <param name="sceneObject">The scene object to get a mapping for.</param>
        /// <returns>The element.</returns>
        /// <remarks>
        /// If the control is switching scenes, such as when an animation is played,
        /// this method may return elements which aren't currently rendered.
        /// </remarks>
        T ToViewObject<T>(T sceneObject) where T : DataObject;
    }
}
