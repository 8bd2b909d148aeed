/*
 * Provides scene services for a shared control whose scenes come from its template, while the
 * default scene and bind scope root are supplied separately. Customizations are read once at
 * construction and indexed by the scene they customize. GetOperations appends their operations to
 * that scene's own. Operation contexts are built by the control's template instance.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal class SharedControlSceneServices : RuntimeStateServices
	{
		private readonly SharedControl _sharedControl;
		private readonly Scene _defaultScene;
		private readonly Dictionary<string, SceneCustomization> _sceneCustomizations;

		public SharedControlSceneServices(
			SharedControl sharedControl, Scene defaultScene, IEnumerable<Scene> templateScenes)
			: base(templateScenes)
		{
			_sharedControl = sharedControl;
			_defaultScene = defaultScene;

			IBindScope bindScope = DataBindingResolver.GetBindScope(sharedControl, false);
			SharedControl sharedControlViewObject;
			// Customizations are read from the control's view object in its bind scope when one
			// exists, falling back to the control itself.
			if (bindScope == null)
				sharedControlViewObject = _sharedControl;
			else
				sharedControlViewObject = bindScope.ToViewObject(_sharedControl) ?? _sharedControl;

			var sceneCustomizations = sharedControlViewObject.SceneCustomizations;

			// The dictionary stays null when there are no customizations, which GetOperations
			// checks. A second customization for the same scene makes Add throw.
			if (sceneCustomizations.Count > 0)
			{
				_sceneCustomizations = new Dictionary<string, SceneCustomization>();
				for (int i = 0; i < sceneCustomizations.Count; i++)
				{
					SceneCustomization customization = sceneCustomizations[i];
					_sceneCustomizations.Add(customization.Customizes, customization);
				}
			}
		}

		public override Scene DefaultScene
		{
			get { return _defaultScene; }
		}

		public override IBindScopeRoot BindScopeRoot
		{
			get { return _sharedControl; }
		}

		public override IEnumerable<Operation> GetOperations(Scene scene)
		{
			SceneCustomization customization;
			if (_sceneCustomizations != null &&
				_sceneCustomizations.TryGetValue(scene.Id, out customization))
			{
				// Customization operations come after the scene's own key frame operations.
				return base.GetOperations(scene).Concat(customization.Operations);
			}

			return base.GetOperations(scene);
		}

		public override OperationContext CreateSceneOperationContext(
			IBindScope bindScope, IKeyFrameInstance keyFrameInstance, bool applyEffects)
		{
			return _sharedControl.TemplateInstance
				.CreateSceneOperationContext(bindScope, keyFrameInstance, applyEffects);
		}
	}
}
