/*
 * Links a state item in the states toolbar to its Scene so the two titles stay in step. Binding
 * subscribes to the scene's property changes so that title edits flow into Label. Edits to Label
 * are written back to the scene title inside a transaction. A blank Label is replaced by a default
 * name chosen from the incoming transition. Services must be set before a scene is bound, because
 * thumbnails, previews and default names all go through it.
 */
using System;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	public class BoundedState : StateViewModel
	{
		public ViewDesignerServices Services { get; set; }

		public void RunState()
		{
			this.Services.PreviewServices.PreviewFromState(Scene.Id);
		}

		protected override void OnBind()
		{
			base.OnBind();

			if (Scene != null)
			{
				DataContract.Assert(this.Services != null);
				this.Label = Scene.Title;
				Scene.PropertyChanged += this.OnScenePropertyChanged;
			}
		}

		protected override void OnUnbind()
		{
			if (Scene != null)
				Scene.PropertyChanged -= this.OnScenePropertyChanged;

			base.OnUnbind();
		}

		/// <summary>
		/// Returns null until both Services and Scene are present. Otherwise it requests a PNG of
		/// the scene sized to the view's content width and height.
		/// </summary>
		protected override ImageSource LoadThumbnail(ThumbnailPriority priority = ThumbnailPriority.Low)
		{
			if (this.Services != null && Scene != null)
			{
				var documentId = DocRef.GetDocumentId(this.Services.View);
				// Never clear the thumbail if one is already available
				return this.Services.ThumbnailServices.GetThumbnail(
					documentId,
					new ViewThumbnailRenderOptions(Scene.Id, null, this.Services.View.Content.Width, this.Services.View.Content.Height,  ImageFormat.Png)
					{
						UseOldThumbnailIfAvailable = true
					});
			}
			return null;
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			if (propertyName == "Label")
			{
				if (String.IsNullOrWhiteSpace(Label))
				{
					string newLabel;
					// No transition gives the initial-state name and a disconnected transition
					// gives the disconnected default. In all other cases the name is built from
					// the source scene, the event and the trigger control's label.
					if (Transition == null)
					{
						newLabel = SR.InitialState;
					}
					else if (Transition.IsDisconnected)
					{
						newLabel = this.Services.SceneEditorServices.GetDefaultDisconnectedSceneName();
					}
					else
					{
						newLabel = this.Services
							.SceneEditorServices
							.GetDefaultSceneName(
								Transition.SourceScene,
								Transition.DataEvent,
								Transition.TriggerObject,
								ViewElementModel.ControlLabel.Get(Transition.TriggerObject));
					}

					UIElementExtensions.RunOnUi(
						() => Label = newLabel, true);
				}
				else
				{
					var bvm = Flow as StatesFlowBoundViewModel;

					if (bvm != null)
						bvm.IsUpdatingStateLabel = true;

					// The flag stays set only while the title is written. The finally block clears
					// it even if the transaction throws.
					try
					{
						// The equality check prevents a second transaction when Label was itself
						// just copied from a scene title change.
						if (Scene != null && Scene.Title != Label)
						{
							this.Services.ExecuteInsideTransaction(SR.TransactionEditStateTitle, () => Scene.Title = Label);
						}
					}
					finally
					{
						if (bvm != null)
							bvm.IsUpdatingStateLabel = false;
					}
				}
			}
		}

		private void OnScenePropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (e.Property == Infragistics.Prototypes.Model.Views.Interactions.Scene.TitleProperty)
			{
				this.Label = (String)e.NewValue;
			}
		}
	}
}
