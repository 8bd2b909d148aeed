/*
 * Provides the binding scope for a shared control's screen part. The shared control serves as
 * control, source object and view model, and its Instance serves as root. The scope builds its own
 * ControlMap and SceneManager on first use. The parent scope is looked up again on every read,
 * from the owning view. ToSceneObject and ToViewObject translate objects between view, scene and
 * template forms by calling ObjectReference, the template instance and the ControlMap in a fixed
 * order.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;
namespace Infragistics.Prototypes.Model.Views {
    
    
    internal class ScreenPartBindScope : IBindScopeInternal {
        
        private readonly SharedControl _sharedControl;
        
        private readonly Scene _defaultScene;
        
        private readonly ITemplateInstance _templateInstance;
        
        private readonly DataCollection<Scene> _templateScenes;
        
        private View _view;
        
        private ControlMap _controlMap;
        
        private SceneManager _sceneManager;
        
        public ScreenPartBindScope(SharedControl sharedControl, Scene defaultScene, DataCollection<Scene> templateScenes, ITemplateInstance templateInstance) {
            this._sharedControl = sharedControl;
            this._defaultScene = defaultScene;
            this._templateScenes = templateScenes;
            this._templateInstance = templateInstance;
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
        
        public DataObject SourceObject {
            get {
                return this._sharedControl;
            }
        }
        
        public View View {
            get {
                // The view is cached only once OwnerView returns non-null. While it is null, each
                // read asks again, and Parent keeps returning null.
                return (this._view ?? (this._view = this._sharedControl.OwnerView));
            }
        }

        public Infragistics.Models.Data.DataObject ViewModel {
            get {
                return this.SharedControl;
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
                // Built on first read from the shared control and the default and template scenes
                // given to the constructor. This scope owns its scene manager rather than
                // borrowing the view's.
                return (this._sceneManager ?? (this._sceneManager = SceneManager.Create(this._sharedControl, this._defaultScene, this._templateScenes)));
            }
        }
        
        public IBindScope Parent {
            get {
                if ((this.View == null)) {
                    return null;
                }
                // Resolved through the view on each call, so a change of view or of its scope is
                // picked up.
                return DataBindingResolver.GetBindScope(this.View, false);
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
            // An object that already belongs to the template instance needs no translation and
            // comes back as is.
            if (this._templateInstance.IsTemplateInstance(viewObject)) {
                return viewObject;
            }
            // The scene lookup is told not to throw. When it finds nothing, the view object itself
            // is passed on to the next step.
            T sceneObject = ObjectReference.ToSceneObject<T>(this, viewObject, includeScene, false);
            T defaultObject = sceneObject;
            if ((sceneObject == null)) {
                defaultObject = viewObject;
            }
            T mappedObject = defaultObject;
            if (this._templateInstance.IsTemplateInstance(mappedObject)) {
                return mappedObject;
            }
            // Only this last step honours throwIfNotFound: the object is mapped onto the matching
            // object of the template instance.
            return this._templateInstance.GetInstanceObject<T>(mappedObject, throwIfNotFound);
        }
        
        public T ToViewObject<T>(T sceneObject)
            where T : DataObject {
            // A scene object created from a template is first turned back into its template
            // object.
            T templateObject = Templates.Templates.ToTemplateObject<T>(sceneObject);
            if ((templateObject == null)) {
                // A template part with no template object counts as its own template object.
                if (this._templateInstance.IsTemplatePart(sceneObject)) {
                    templateObject = sceneObject;
                }
                else {
                    // The object did not come from a template, so the ControlMap's view mapping is
                    // used, or the scene object itself when there is none.
                    T viewObject = ControlMap.GetSceneMapping<T>(sceneObject);
                    if ((viewObject == null)) {
                        viewObject = sceneObject;
                    }
                    return viewObject;
                }
            }
            // A template object is also passed through the ControlMap and falls back to itself
            // when unmapped.
            T viewObject0 = ControlMap.GetSceneMapping<T>(templateObject);
            if ((viewObject0 == null)) {
                viewObject0 = templateObject;
            }
            return viewObject0;
        }
    }
}
