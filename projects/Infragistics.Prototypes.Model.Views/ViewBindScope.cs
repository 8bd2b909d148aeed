/*
 * Binding scope rooted at a single View, which serves both as the scope's control and as the
 * source of its root content, while the parent scope is looked up through the view's parent
 * element. The control map and the scene manager are each created on first access and then cached
 * for the life of the scope. Reference resolution and view-to-scene mapping are handed to
 * ObjectReference, and scene-to-view mapping goes through the control map.
 */
namespace Infragistics.Prototypes.Model.Views
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views.Data;
    using Infragistics.Prototypes.Model.Views.Interactions;

    internal class ViewBindScope : IBindScopeInternal, IBindScope
    {
        private readonly View _view;
        private ControlMap _controlMap;
        private SceneManager _sceneManager;

        #region ctor && base overrides

        public ViewBindScope(View view)
        {
            _view = view;
        }

        #endregion //ctor && base overrides

        public ViewElement Root
        {
            get { return _view.Content; }
        }

        public ViewElement Control
        {
            get { return _view; }
        }

        public View View
        {
            get { return _view; }
        }

        public IBindScope Parent
        {
            // A view with no parent element has no parent scope, so lookups through nested scopes
            // stop here.
            get { return _view.ParentElement == null ? null : DataBindingResolver.GetBindScope(_view.ParentElement, false); }
        }

        public ControlMap ControlMap
        {
            get
            {
                // Built on first use, with this scope as its owner.
                if (_controlMap == null)
                {
                    _controlMap = new ControlMap(this);
                }
                return _controlMap;
            }
        }

        public SceneManager SceneManager
        {
            get { return _sceneManager ?? (_sceneManager = SceneManager.Create(_view)); }
        }

        public DataObject Resolve(string id, bool searchParent = true, bool throwIfNotFound = true)
        {
            return ObjectReference.Resolve(this, id, searchParent, throwIfNotFound);
        }

        /// <summary>
        /// Converts a visual element to an equivalent element on a scene the visual was ported from.
        /// </summary>
        public T ToSceneObject<T>(T viewObject, ISceneInstance includeScene, bool throwIfNotFound = true) where T : DataObject
        {
            return ObjectReference.ToSceneObject<T>(this, viewObject, includeScene, throwIfNotFound);
        }

        /// <summary>
        /// Converts a scene element to an equivalent visual element.
        /// </summary>
        public T ToViewObject<T>(T sceneObject) where T : DataObject
        {
            // Reads through the ControlMap property, so this call builds the map if it does not
            // exist yet.
            return ControlMap.GetSceneMapping<T>(sceneObject);
        }
    }
}
