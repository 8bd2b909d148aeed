/*
 * Gives a View its binding scope. It exposes the view and its content, and finds the enclosing
 * scope through the view's parent element. It creates its control map and scene manager on first
 * use and reuses them after that.
 */
using Infragistics.Models;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views
{
    internal class ViewBindScope : IBindScopeInternal
    {
        #region Member Variables

        private readonly View _view;
        private ControlMap _controlMap;
        private Interactions.SceneManager _sceneManager;
        #endregion // Member Variables

        #region Constructor

        public ViewBindScope(View view)
        {
            _view = view;
        }
        #endregion // Constructor

        #region IBindScope Members

        public ViewElement Content { get { return _view.Content; } }

        public ViewElement Owner { get { return _view; } }

        public View View { get { return _view; } }

        /// <summary>
        /// Null when the view has no parent element, so the view is then the outermost scope.
        /// </summary>
        public IBindScope Parent { get { return _view.ParentElement != null ? Data.DataBindingResolver.GetBindScope(_view.ParentElement, false) : null; } }

        /// <summary>
        /// Created on first read and kept for the life of this scope; ToViewObject maps objects
        /// through it.
        /// </summary>
        public ControlMap ControlMap { get { return _controlMap ?? (_controlMap = new ControlMap(this)); } }

        public Interactions.SceneManager SceneManager
        {
            get
            {
                return _sceneManager ?? (_sceneManager = Interactions.SceneManager.Create(_view));
            }
        }

        public DataObject Resolve(string id, bool searchParent = true, bool throwIfNotFound = true)
        {
            return ObjectReference.Resolve(this, id, searchParent, throwIfNotFound);
        }

        public T ToViewObject<T>(T sceneObject) where T : DataObject
        {
            return ControlMap.ToSourceObject(sceneObject);
        }
        #endregion // IBindScope Members
    }
}
