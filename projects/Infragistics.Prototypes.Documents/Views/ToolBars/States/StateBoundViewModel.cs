/*
 * State node bound to a scene, whose Label mirrors the scene title in both directions. OnBind
 * copies the title into Label and subscribes to scene property changes, which push later title
 * edits into Label; OnUnbind removes that handler. A Label change reaches OnPropertyChanged, which
 * writes the title back inside a designer transaction, or substitutes a default name when the
 * label is blank. Thumbnails are medium renderings of the scene within its owning screen, and
 * RunState starts a preview from this scene's id.
 */
using System.Windows.Media;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class StateBoundViewModel : StateViewModel
	{
		private DesignerServices _services;
		private IThumbnailServices _thumbnailServices;
		private PreviewServices _previewServices;

		public StateBoundViewModel(DesignerServices services,
			IThumbnailServices thumbnailServices, PreviewServices previewServices)
		{
			this._services = services;
			this._thumbnailServices = thumbnailServices;
			this._previewServices = previewServices;
		}

		public void RunState()
		{
			this._previewServices.PreviewFromState(this.Scene.Id);
		}

		public override void Dispose()
		{
			base.Dispose();
			this._services = null;
			this._thumbnailServices = null;
			this._previewServices = null;
		}

		protected override void OnBind()
		{
			base.OnBind();
			if (this.Scene != null)
			{
				this.Label = this.Scene.Title;
				this.Scene.PropertyChanged += this.OnScenePropertyChanged;
			}
		}

		protected override void OnUnbind()
		{
			if (this.Scene != null)
			{
				// The handler is detached before the base unbind, so the scene stops pushing
				// titles into this node.
				this.Scene.PropertyChanged -= this.OnScenePropertyChanged;
			}
			base.OnUnbind();
		}

		protected override ImageSource LoadThumbnail(ThumbnailPriority priority = ThumbnailPriority.Normal)
		{
			if (this._thumbnailServices != null && this.Scene != null)
			{
				var screen = this.Scene.OwnerView;
				if (screen != null)
				{
					var screenDocRef = DocRef.GetDocumentId(screen);
					// The owning screen's document id picks the thumbnail source and the scene id
					// picks the state. The disk cache is not updated for these.
					return this._thumbnailServices.GetThumbnail(screenDocRef,
						new ViewThumbnailRenderOptions(this.Scene.Id, null, ThumbnailSize.Medium)
						{
							UseOldThumbnailIfAvailable = true,
							UpdateDiskCache = false,
							Priority = priority
						});
				}
			}
			return null;
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			if (propertyName == "Label")
			{
				// A blank label is replaced with a default name. With no transition it is the
				// initial-state name, and a disconnected transition gets the disconnected name.
				// Otherwise the name is derived from the device, source scene, event and trigger.
				// The default is assigned on the UI thread and the method returns, so the scene
				// title is only written from a non-blank label.
				if (string.IsNullOrWhiteSpace(this.Label))
				{
					string newLabel;
					if (this.Transition == null)
					{
						newLabel = SR.InitialState;
					}
					else if (this.Transition.IsDisconnected)
					{
						newLabel = SceneEditor.DisconnectedStateDefaultName;
					}
					else
					{
						// The device comes from the flow's view when a flow is set, otherwise from
						// the source scene's owning view. Either may be null.
						var device = this.Flow != null
							? this.Flow.View?.CurrentDevice
							: this.Transition.SourceScene.OwnerView?.CurrentDevice;
						newLabel = SceneEditor.GetDefaultSceneName(device, this.Transition.SourceScene,
							this.Transition.DataEvent, this.Transition.TriggerObject,
							ViewElementModel.ControlLabel.Get(this.Transition.TriggerObject));
					}

					UIElementExtensions.RunOnUi(() =>
					{
						this.Label = newLabel;
					}, true);

					return;
				}

				var statesFlowInstance = this.Flow as StatesFlowBoundViewModel;
				if (statesFlowInstance != null)
				{
					// IsUpdatingStateLabel on the flow is true only while the title is written;
					// finally clears it even if the transaction throws.
					statesFlowInstance.IsUpdatingStateLabel = true;
				}

				try
				{
					// The comparison skips the transaction when the title already matches, as when
					// Label was just set from the scene's own title change.
					if (this.Scene != null && this.Scene.Title != this.Label)
					{
						this._services.ExecuteInsideTransaction(SR.TransactionEditStateTitle,
							() => this.Scene.Title = this.Label);
					}
				}
				finally
				{
					if (statesFlowInstance != null)
					{
						statesFlowInstance.IsUpdatingStateLabel = false;
					}
				}
			}
		}
		
		private void OnScenePropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			// Only title changes are handled. The new title becomes Label, which then equals
			// Scene.Title, so no write-back transaction follows.
			if (e.Property == Scene.TitleProperty)
			{
				this.Label = (string)e.NewValue;
			}
		}
	}
}
