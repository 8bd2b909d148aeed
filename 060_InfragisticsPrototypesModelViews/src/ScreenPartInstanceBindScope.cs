namespace Infragistics.Prototypes.Model.Views
{
using Infragistics.Models.Data;

using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Model.Views.Data;

/// <summary>
/// A <see cref="IBindScopeInternal"/> implementation that resolves relative to the screen part instance that the view 
/// is an instance of.  Specified in a seperate partial class for ease of maintenance.
/// </summary>
internal class ScreenPartInstanceBindScope : IBindScopeInternal
{

    #region Member Variables

    private readonly SharedControl _sharedControl;
    private readonly Scene         _defaultScene;

    private readonly ITemplateInstance _templateInstance;
    private readonly DataCollection<Scene> _templateScenes;

    private View _view;
    private ControlMap _controlMap;
    private SceneManager _sceneManager;

    #endregion // Member Variables

    #region Constructor

    public ScreenPartInstanceBindScope(SharedControl sharedControl, Scene defaultScene, DataCollection<Scene> templateScenes, ITemplateInstance templateInstance)
    {
        _sharedControl = sharedControl;
        _defaultScene = defaultScene;

        _templateScenes = templateScenes;
        _templateInstance = templateInstance;
    }

    #endregion // Constructor

    #region IBindScopeInternal Implementation

    public ViewElement Content
    {
        get { return _sharedControl.Instance; }
    }

    public ViewElement Owner
    {
        get { return _sharedControl; }
    }

    public DataObject SourceObject
    {
        get { return _sharedControl; }
    }

    public View View
    {
        // The view is cached after the first non-null read, so a later owner view change is not
        // seen. While it is null it is read again on each access.
        get { return _view ?? (_view = _sharedControl.OwnerView); }
    }

    public DataObject ViewModel
    {
        // The shared control serves as owner, source object and view model of this scope.
        get { return this.SharedControl; }
    }

    public ControlMap ControlMap
    {
        get { return _controlMap ?? (_controlMap = new ControlMap(this)); }
    }

    public virtual SceneManager SceneManager
    {
        get
        {
            // The scene manager is created once, on first access, from the default scene and
            // template scenes given to the constructor.
            return _sceneManager ?? (_sceneManager = SceneManager.Create(_sharedControl, _defaultScene, _templateScenes));
        }
    }

    public IBindScope Parent
    {
        get 
        {
            // The parent is looked up through the owner view on every read and is null until the
            // shared control has one.
            if (this.View == null)
                return null;

            return DataBindingResolver.GetBindScope(this.View, false);
        }
    }

    protected SharedControl SharedControl
    {
        get { return _sharedControl; }
    }

    /// <summary>
    /// Resolve  the object in the bind scope.
    /// </summary>
    /// <param name="id">If specified, attempts to resolve an object in this scope with the specified ID and raises 
    /// an exception if the object is not found.</param>
    /// <param name="searchParent">If true and the specified ID could not be located in the current scope, searches parent scopes for the object.</param>
    /// <param name="throwIfNotFound"><c>true</c> to throw if a referenced object in the specified scope was not found.</param>
    /// <returns>The resolved object if the object is found.</returns>
    /// <seealso cref="ElementId"/>
    public DataObject Resolve(string id, bool searchParent = true, bool throwIfNotFound = true)
    {
        return ObjectReference.Resolve(this, id, searchParent, throwIfNotFound);
    }

    public T ToViewObject<T>(T sceneObject)
        where T : DataObject
    {
        var viewObject = sceneObject.ToTemplateObject<T>();
        if (viewObject == null)
        {
            // If the object is a part of the root then don't attempt to obtain
            // a mapped instance otherwise we will actually get a mapped instance of the root
            // which is not what we want. We will also get an exception because we will attempt to map the 
            // same object twice due to the fact that the expected path is source->template->instance.
            if (_templateInstance.IsTemplatePart(sceneObject))
            {
                viewObject = sceneObject;
            }
            else
            {
                // Wire-up SharedControl objects to original items from original media or active media to the active media.
                var viewObject2 = sceneObject.ToSourceObject<T>();
                if (viewObject2 == null)
                    viewObject2 = sceneObject;

                // Objects with no template mapping that are not template parts leave here with at
                // most one source mapping. They fall back to the scene object itself and skip the
                // mapping below.
                return viewObject2;
            }
        }

        // Template-mapped objects and template parts both end with a source mapping, keeping the
        // view object when there is none. Null is never returned on this path.
        var sourceObject = viewObject.ToSourceObject<T>();
        if (sourceObject == null)
            sourceObject = viewObject;

        return sourceObject;
    }

    #endregion // IBindScopeInternal Implementation
}
//ScreenPartInstanceBindScope.cs

}
