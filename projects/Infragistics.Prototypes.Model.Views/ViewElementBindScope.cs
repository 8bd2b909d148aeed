/*
 * Gives a single view element a stand-alone binding scope with no parent and no scene manager. The
 * constructor registers the scope with the resolver for that element. Dispose must be called to
 * unregister it and to dispose the control map, if one was created.
 */
using Infragistics.Prototypes.Model.Views.Data;
using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views
{
    internal sealed class ViewElementBindScope : IBindScopeInternal, IDisposable
    {
        #region Member Variables

        private readonly ViewElement _element;
        private ControlMap _controlMap;
        private View _view;
        #endregion // Member Variables

        #region Constructor
        public ViewElementBindScope(ViewElement element)
        {
            _element = element;

            // Registration happens at construction, so the resolver can find the scope as soon as
            // it exists.
            Data.DataBindingResolver.AttachBindScope(_element, this);
        }
        #endregion // Constructor

        #region IBindScope Members

        public ViewElement Root { get { return _element; } }

        public ViewElement Control { get { return _element; } }

        /// <summary>
        /// Each scope creates its own Page once and returns that same Page afterwards.
        /// </summary>
        public View View { get { return _view ?? (_view = new Page()); } }

        public IBindScope Parent { get { return null; } }

        public ControlMap ControlMap { get { return _controlMap ?? (_controlMap = new ControlMap(this)); } }
        
        public Interactions.SceneManager SceneManager { get { return null; } }

        public DataObject Resolve(string id, bool searchParent = true, bool throwIfNotFound = true)
        {
            return ObjectReference.Resolve(this, id, searchParent, throwIfNotFound);
        }

        public T ToSceneObject<T>(T viewObject, Interactions.ISceneInstance includeScene, bool throwIfNotFound = true) where T : DataObject
        {
            return ObjectReference.ToSceneObject<T>(this, viewObject, includeScene, throwIfNotFound);
        }

        public T ToViewObject<T>(T sceneObject) where T : DataObject
        {
            return ControlMap.GetSceneMapping<T>(sceneObject);
        }
        #endregion // IBindScope Members

        #region IDisposable Members

        public void Dispose()
        {
            Data.DataBindingResolver.DetachBindScope(_element, this);

            // The map is only created lazily, so it may never have existed.
            if (_controlMap != null)
                _controlMap.Dispose();
        }

        #endregion
    }
}
