namespace Infragistics.Prototypes.Model.Views
{
using Infragistics.Models.Data;

using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Model.Views.Data;

/// <summary>
/// A <see cref="IBindScopeInternal"/> implementation that resolves relative to the shared part that the view 
/// is an instance of.  Specified in a seperate partial class for ease of maintenance.
/// </summary>
internal class SharedPartBindScope : IBindScopeInternal
{

    #region Member Variables

    private readonly SharedControl _sharedControl;

    private readonly ITemplateInstance _templateInstance;

    private readonly IBindScope _parentBindScope;

    private View _view;
    private ControlMap _controlMap;

    #endregion // Member Variables

    #region Constructor

    public SharedPartBindScope(SharedControl sharedControl, ITemplateInstance templateInstance)
    {
        _sharedControl = sharedControl;

        _templateInstance = templateInstance;

        // The parent scope is taken from the shared control once, at construction, and is never
        // refreshed. The screen part instance scope instead goes through the owner view on every
        // read.
        _parentBindScope = DataBindingResolver.GetBindScope(_sharedControl, false);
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

    public View View
    {
        // The view is cached after the first non-null read, so a later owner view change is not
        // seen. While it is null it is read again on each access.
        get { return _view ?? (_view = _sharedControl.OwnerView); }
    }

    public ControlMap ControlMap
    {
        get { return _controlMap ?? (_controlMap = new ControlMap(this)); }
    }

    /// <summary>
    /// NOTE this is unlikely to be used anyway since we have no scene manager.
    /// </summary>
    public virtual SceneManager SceneManager
    {
        get
        {
            var view = this.View;
            if (view == null)
                return null;

            // There is no scene manager of its own; the owner view's is borrowed, and the result
            // is null while the shared control has no owner view.
            return view.BindScope.SceneManager;
        }
    }

    public IBindScope Parent
    {
        get { return _parentBindScope; }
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
                // A source mapping takes precedence over asking the view.
                if (viewObject2 != null)
                    return viewObject2;

                // Now we will look your own view and if we didn't find anything there then let that view
                // look in it's view to see if it knows about the object.
                var view = this.View;
                if (view != null)
                {
                    // Ask the owner view's bind scope. Any non-null answer is used; a null answer
                    // falls through to the return below.
                    viewObject2 = view.BindScope.ToViewObject<T>(sceneObject);
                    if (viewObject2 != null)
                        return viewObject2;
                }
            }
        }

        // This is null when the object has no template mapping, is not a template part, and
        // neither lookup above matched. Otherwise it is the template-mapped object or the template
        // part itself, and unlike the screen part instance scope no source mapping is applied.
        return viewObject;
    }

    #endregion // IBindScopeInternal Implementation
}
//SharedPartBindScope.cs

}
