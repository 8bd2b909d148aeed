/*
 * Provides the binding scope for a shared control whose content comes from a template instance.
 * Root, Control, SourceObject and ViewModel all return that shared control. The view, control map
 * and scene manager are created on first access and then cached. ToSceneObject maps view objects
 * into the template instance, and ToViewObject maps scene objects back through template objects
 * and the control map's scene mappings.
 */
using Infragistics.Models.Data;

using System;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views
{
	internal class CustomControlBindScope : IBindScopeInternal
	{
		#region Private Members

		private readonly SharedControl _sharedControl;

		private readonly ITemplateInstance _templateInstance;

		/// <summary>
		/// The owner object of this collection must be a View, because SceneManager casts it to
		/// read its DefaultScene.
		/// </summary>
		private readonly DataCollection<Scene> _templateScenes;

		private View _view;
		private ControlMap _controlMap;
		private SceneManager _sceneManager;

		#endregion //Private Members

		#region Constructor

		public CustomControlBindScope(SharedControl sharedControl, DataCollection<Scene> templateScenes, ITemplateInstance templateInstance)
		{
			_sharedControl = sharedControl;
			_templateScenes = templateScenes;
			_templateInstance = templateInstance;
		}

		#endregion //Constructor

		#region IBindScope Members

		public ViewElement Root { get { return _sharedControl; } }

		public ViewElement Control { get { return _sharedControl; } }

		public DataObject SourceObject { get { return _sharedControl; } }

		/// <summary>
		/// The cache is only filled by a non-null OwnerView; a null result is looked up again on
		/// the next access.
		/// </summary>
		public View View { get { return _view ?? (_view = _sharedControl.OwnerView); } }

		public DataObject ViewModel { get { return SharedControl; } }

		public ControlMap ControlMap
		{
			get
			{
				if (_controlMap == null)
				{
					// Built and loaded from the template instance's root element once; later reads
					// reuse this map.
					_controlMap = new ControlMap(this);
					_controlMap.Load(_templateInstance.Value);
				}

				return _controlMap;
			}
		}

		public virtual SceneManager SceneManager
		{
			get
			{
				return _sceneManager ??
					(_sceneManager = SceneManager.Create(_sharedControl, ((View)_templateScenes.OwnerObject).DefaultScene, _templateScenes));
			}
		}

		public IBindScope Parent { get { return _sharedControl.GetBindScope(false); } }

		protected SharedControl SharedControl { get { return _sharedControl; } }

		public DataObject Resolve(String id, Boolean searchParent = true, Boolean throwIfNotFound = true)
		{
			return ObjectReference.Resolve(this, id, searchParent, throwIfNotFound);
		}

		public virtual T ToSceneObject<T>(T viewObject, ISceneInstance includeScene, Boolean throwIfNotFound = true)
			where T : DataObject
		{
			// Objects that already belong to the template instance are returned unchanged.
			if (_templateInstance.IsTemplateInstance(viewObject))
				return viewObject;

			// The scene lookup does not throw; when there is no scene counterpart, the original
			// object continues to the next step.
			var sceneObject = ObjectReference.ToSceneObject<T>(this, viewObject, includeScene, false) ?? viewObject;

			if (_templateInstance.IsTemplateInstance(sceneObject))
				return sceneObject;

			// throwIfNotFound applies only to this final lookup inside the template instance.
			return _templateInstance.GetInstanceObject<T>(sceneObject, throwIfNotFound);
		}

		public T ToViewObject<T>(T sceneObject) where T : DataObject
		{
			var viewObject = Templates.Templates.ToTemplateObject<T>(sceneObject);
			if (viewObject == null)
			{
				// The object has no template counterpart. Template parts continue to the mapping
				// below as they are; anything else returns its own scene mapping, or itself if it
				// has none.
				if (this._templateInstance.IsTemplatePart(sceneObject))
					viewObject = sceneObject;
				else
				{
					// Return scene mapped View object, if it exists
					var mappedViewObject = ControlMap.GetSceneMapping<T>(sceneObject);
					return mappedViewObject ?? sceneObject;
				}
			}

			// Return scene mapped View object, if it exists
			var mappedObject = ControlMap.GetSceneMapping<T>(viewObject);
			return mappedObject ?? viewObject;
		}
		#endregion //IBindScope Members
	}
}
