/*
 * Provides the binding scope for a shared control's part inside a shared context. It keeps its own
 * lazily built ControlMap, but takes the SceneManager from the owning view's scope. Its parent
 * scope is fixed when the scope is built. ToSceneObject and ToViewObject follow the screen-part
 * scope's steps, except that objects are never mapped onto a template instance and template
 * objects are returned without ControlMap mapping.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views {
    
    
    internal class SharedPartBindScope : IBindScopeInternal {
        
        private readonly SharedControl _sharedControl;
        
        private readonly ITemplateInstance _templateInstance;
        
        private View _view;
        
        private ControlMap _controlMap;
        
        private readonly IBindScope _parentBindScope;
        
        public SharedPartBindScope(SharedControl sharedControl, ITemplateInstance templateInstance) {
            this._sharedControl = sharedControl;
            this._templateInstance = templateInstance;
            // The parent is resolved once here from the shared control and kept. A later change of
            // the control's scope is not seen through Parent.
            this._parentBindScope = DataBindingResolver.GetBindScope(this._sharedControl, false);
        }
        
        public Infragistics.Prototypes.Model.Views.ViewElement Root {
            get {
                return this._sharedControl.Instance;
            }
        }
        
        public Infragistics.Prototypes.Model.Views.ViewElement Control {
            get {
                return this._sharedControl;
            }
        }
        
        public View View {
            get {
                // Cached only after OwnerView returns non-null; until then each read asks again.
                return (this._view ?? (this._view = this._sharedControl.OwnerView));
            }
        }
        
        public ControlMap ControlMap {
            get {
                if ((this._controlMap == null)) {
                    this._controlMap = new ControlMap(this);
                }
                return this._controlMap;
            }
        }
        
        public virtual SceneManager SceneManager {
            get {
                // This scope has no scene manager of its own. It needs View to be non-null when
                // read, because it delegates to the view's bind scope.
                return this.View.BindScope.SceneManager;
            }
        }
        
        public IBindScope Parent {
            get {
                return this._parentBindScope;
            }
        }
        
        protected SharedControl SharedControl {
            get {
                return this._sharedControl;
            }
        }
        
        public DataObject Resolve(string id, bool searchParent = true, bool throwIfNotFound = true) {
            return ObjectReference.Resolve(this, id, searchParent, throwIfNotFound);
        }
        
        public virtual T ToSceneObject<T>(T viewObject, ISceneInstance includeScene, bool throwIfNotFound = true)
            where T : DataObject {
            // An object already part of the template instance is returned unchanged.
            if (this._templateInstance.IsTemplateInstance(viewObject)) {
                return viewObject;
            }
            // The lookup is asked not to throw, so an unmapped object comes back as itself.
            T sceneObject = ObjectReference.ToSceneObject<T>(this, viewObject, includeScene, false);
            T defaultObject = sceneObject;
            if ((sceneObject == null)) {
                defaultObject = viewObject;
            }
            T mappedObject = defaultObject;
            if (this._templateInstance.IsTemplateInstance(viewObject)) {
                return viewObject;
            }
            return mappedObject;
        }
        
        public T ToViewObject<T>(T sceneObject)
            where T : DataObject {
            // A scene object made from a template is turned back into its template object, and a
            // template part stands for itself.
            T templateObject = Templates.Templates.ToTemplateObject<T>(sceneObject);
            if ((templateObject == null)) {
                if (this._templateInstance.IsTemplatePart(sceneObject)) {
                    templateObject = sceneObject;
                }
                else {
                    // Objects not from a template are mapped through the ControlMap, falling back
                    // to the scene object.
                    T viewObject = ControlMap.GetSceneMapping<T>(sceneObject);
                    if ((viewObject == null)) {
                        viewObject = sceneObject;
                    }
                    return viewObject;
                }
            }
            // Template objects skip the ControlMap and are returned directly.
            return templateObject;
        }
    }
}
