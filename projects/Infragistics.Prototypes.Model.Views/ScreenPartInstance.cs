using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views {
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class ScreenPartInstance : SharedControl, IEditableContainer {
		bool _hasTemplate;
		ISceneInstance _defaultScene;

		public static Func<DocRef, ScreenPart> PlatformTemplateLoader { get; set; }

		/// <summary>
		/// The first layer of the instance's content: where the instance's own elements are edited;
		/// null while the template is not applied.
		/// </summary>
		public IContainer EditableContent {
			get {
				var content = Instance as Content;
				if (content != null) {
					return content.Layers[0];
				}
				return null;
			}
		}

		Control IEditableContainer.Owner {
			get { return this; }
		}

		public string NameWithoutExtension {
			get {
				if (TemplateReference == null) {
					return string.Empty;
				}
				return TemplateReference.FileNameWithoutExtension;
			}
		}

		internal override void TemplateReapplied() {
			base.TemplateReapplied();
			GoToDefaultScene();
		}

		protected override void CustomCopyFrom(DataObject source, CloneContext context) {
			base.CustomCopyFrom(source, context);

			var sourceInstance = (ScreenPartInstance)source;
			this.Template = sourceInstance.Template;
		}

		protected override void ApplyTemplate(out ITemplateInstance templateInstance) {
			_hasTemplate = CreateTemplate().TryApplyTemplate(this, out templateInstance);

			GoToDefaultScene();
			if (_hasTemplate) templateInstance.ApplyCustomizations();
		}

		protected override IBindScope CreateBindScope() {
			if (TemplateInstance == null) {
				throw new InvalidOperationException(EX.TemplateNotApplied);
			}
			return new ScreenPartBindScope(this, Template.DefaultScene, Template.Scenes, TemplateInstance);
		}

		void GoToDefaultScene() {
			if (_hasTemplate) {
				_defaultScene = SceneManager.GoTo(Template.DefaultScene.Id, Instance, false, true);
				GoToState();
			}
		}

		/// <summary>
		/// Shows the part's State over its default scene: the default scene's children are
		/// rolled back, then the state is entered along its BasedOn path; an empty or unknown id shows the default.
		/// </summary>
		internal void GoToState() {
			if (_hasTemplate) {
				foreach (var child in _defaultScene.Children.Reverse().ToList()) {
					child.Rollback(false, 1, RollbackOption.Scene, null);
				}
				EnterScene(Template.Scenes.FirstOrDefault(s => s.Id == State));
			}
		}

		ISceneInstance EnterScene(Scene scene) {
			if (scene == null || scene == Template.DefaultScene) {
				return _defaultScene;
			}
			return SceneManager.Next(scene.Id, Instance, EnterScene(Template.Scenes.FirstOrDefault(s => s.Id == scene.BasedOnScene)), false, false);
		}

		ScreenPartTemplate CreateTemplate() {
			var screenPart = this.Template ?? LoadTemplate();
			return new ScreenPartTemplate(screenPart);
		}

		ScreenPart LoadTemplate() {
			ScreenPart template = null;
			var viewHost = ViewHost.GetViewHost(this);
			if (viewHost != null) {
				var task = viewHost.LoadFile(TemplateReference);

				task
					.ContinueWith(
						result => {
							if (result.Status == TaskStatus.RanToCompletion) {
								template = (ScreenPart)result.Result;
							}
						},
						TaskContinuationOptions.ExecuteSynchronously)
					.Wait();
			} else if (PlatformTemplateLoader != null) {
				template = PlatformTemplateLoader(TemplateReference);
			}

			return template;
		}

		#region nested types
		class ScreenPartTemplate {
			readonly ScreenPart _screenPart;
			readonly TemplateFactory _templateFactory;

			public ScreenPartTemplate(ScreenPart screenPart) {
				_screenPart = screenPart;
				if (screenPart != null) {
					_templateFactory = new TemplateFactory(screenPart);
				}
			}

			public bool TryApplyTemplate(SharedControl sharedControl, out ITemplateInstance templateInstance) {
				templateInstance = null;
				if (_templateFactory == null) {
					return false;
				}

				templateInstance = _templateFactory.CreateInstance(sharedControl);

				var screenPartInstance = (ScreenPartInstance)sharedControl;
				screenPartInstance.Template = _screenPart;

				var instance = templateInstance.Value;

				sharedControl.Instance = instance;

				return true;
			}
		}
		#endregion
	}

}
