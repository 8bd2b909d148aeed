using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Model.Views {
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract partial class View : ViewElement, IDocument, IBindScopeRoot {
		const string MainSceneId = "c4860d6c-2848-4952-bd3f-2dec0203ebd7";
		const string MainKeyFrameId = "d14667f0-1c75-4dee-b7a6-342a027becd8";

		Scene _mainScene;
		IBindScope _bindScope;

		#region interface implementation
		DataObject IDocument.Content => this;

		DocumentType IDocument.DocumentType => GetDocumentType();

		ViewElement IBindScopeRoot.Control => this;
		ViewElement IBindScopeRoot.Content => this.Content;
		#endregion

		protected abstract IBindScope CreateBindScope();

		public IBindScope BindScope {
			get { return _bindScope ?? (_bindScope = CreateBindScope()); }
		}

		/// <summary>
		/// Gets the main scene - this is a scene that holds all data for the default base of a View.
		/// </summary>
		/// <value>The main scene.</value>
		public Scene MainScene => _mainScene ?? (_mainScene = CreateMainScene());

		/// <summary>
		/// Gets the main key frame.
		/// </summary>
		/// <value>The main key frame.</value>
		public KeyFrame MainKeyFrame => MainScene.KeyFrames[0];

		/// <summary>
		/// Gets the default scene.
		/// </summary>
		/// <value>The default scene.</value>
		public Scene DefaultScene => Scenes[0];

		public override IBindScopeRoot BindScopeRoot => this;

		/// <summary>
		/// Gets the current platform of the App.
		/// </summary>
		/// <value>The current platform.</value>
		public Device CurrentDevice => Device == null ? Devices.Get("none") : Devices.Get(Device.Id);

		internal bool IsApplyingOperation { get; set; }

		/// <summary>
		/// Whether the view is attached to a <see cref="ViewHost"/>, whose context loads the files it refers to.
		/// </summary>
		public bool HasViewContext => ViewContext != null;

		/// <summary>
		/// The context of the <see cref="ViewHost"/> the view is attached to, or null.
		/// </summary>
		public IViewContext ViewContext => (ParentElement as ViewHost)?.ViewContext;

		internal bool IsEditUndoRedo { get; set; }
	
		public T GetChild<T>(string id) where T : ViewElement {
			return GetChild<T>(id, false);
		}

		public T GetChild<T>(string id, bool throwIfNotFound) where T : ViewElement {
			return BindScope.Resolve(id, true, throwIfNotFound) as T;
		}

		protected override void CustomCopyFrom(DataObject source, CloneContext context) {
			base.CustomCopyFrom(source, context);

			var file = File.GetSource(source);
			if (file != null) {
				File.SetSource(this, file);
			}
		}

		static void OnMainChangeThrowNotSupported(object sender, EventArgs e) {
			throw new NotSupportedException(EX.MainSceneCannotBeModified);
		}

		Infragistics.Prototypes.Model.Files.File IDocument.File => Infragistics.Prototypes.Model.Files.File.GetSource(this);

		protected virtual DocumentType GetDocumentType() {
			return DocumentType.View;
		}

		Scene CreateMainScene() {
			var keyFrame = new KeyFrame {
				Id = MainKeyFrameId
			};

			var scene = new Scene {
				Id = MainSceneId,
				Title = SR.MainScene,
				Created = new DateTime(0)
			};

			scene.KeyFrames.Add(keyFrame);

			scene.KeyFrames.PropertyChanged += OnMainChangeThrowNotSupported;
			scene.KeyFrames.CollectionChanged += OnMainChangeThrowNotSupported;
			
			scene.PropertyChanged += OnMainChangeThrowNotSupported;
			scene.CollectionCreated += OnMainChangeThrowNotSupported;

			keyFrame.Operations.CollectionChanged += OnMainChangeThrowNotSupported;
			keyFrame.ResizedGroups.CollectionChanged += OnMainChangeThrowNotSupported;
			keyFrame.PropertyChanged += OnMainChangeThrowNotSupported;
			keyFrame.CollectionCreated += OnMainChangeThrowNotSupported;

			return scene;
		}

		public View() {
			Initialize();
		}
	}
}
