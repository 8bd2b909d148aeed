/*
 * State node view model tied to a Scene and the designer services, keeping its Label and the
 * scene's Title in sync both ways. OnBind copies the title into Label and subscribes to scene
 * changes. A title change on the scene sets Label, and a Label change writes the title back inside
 * a transaction or, if blank, fills in a default name. Services must be set before binding to a
 * scene, since OnBind asserts it and the label logic uses it.
 */
using System.Windows.Media;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Rendering;

using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class StateBoundViewModel : StateViewModel
    {
        #region Properties
        #region Public

        public ViewDesignerServices Services { get; set; }

        #endregion // Public
        #endregion // Properties

        #region Public Methods

        public void RunState()
        {
            // Needs both Services and Scene set, or this throws NullReferenceException.
            this.Services.PreviewServices.PreviewFromState(this.Scene.Id);
		}

		public override void Dispose()
		{
			base.Dispose();
			this.Services = null;
		}

        #endregion // Public Methods
        #region Protected Methods

        protected override void OnBind()
        {
            base.OnBind();

            if (this.Scene != null)
            {
                DataContract.Assert(this.Services != null);

                this.Label = this.Scene.Title;
                // Paired with the removal in OnUnbind; without it the scene keeps a reference to
                // this view model and keeps calling it after unbinding.
                this.Scene.PropertyChanged += OnScenePropertyChanged;
            }
        }

        protected override void OnUnbind()
        {
            if (this.Scene != null)
            {
                // Detached before base.OnUnbind runs.
                this.Scene.PropertyChanged -= OnScenePropertyChanged;
            }
            base.OnUnbind();
        }

        /// <summary>
        /// Loads the thumbnail.
        /// </summary>
        /// <returns></returns>
        protected override ImageSource LoadThumbnail(ThumbnailPriority priority = ThumbnailPriority.Low)
        {
            // Returns null until both Services and Scene exist. The image is sized to the view's
            // content, may reuse an older cached thumbnail, and does not update the disk cache.
            if (this.Services != null && this.Scene != null)
            {
                DocRef docRef = DocRef.GetDocumentId(this.Services.View);
                return this.Services.ThumbnailServices.GetThumbnail(
                    docRef,
                    new ViewThumbnailRenderOptions(
                        this.Scene.Id,
                        null,
                        this.Services.View.Content.Width,
                        this.Services.View.Content.Height
                    ) { UseOldThumbnailIfAvailable = true, UpdateDiskCache = false, Priority = priority });
            }
            return null;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            if (propertyName == "Label")
            {
                // A null, empty or whitespace label is replaced by a default: the initial-state
                // name with no transition, the disconnected name, or a name built from the source
                // scene, event and trigger control.
                if (string.IsNullOrWhiteSpace(this.Label))
                {
                    string newLabel;
                    if (this.Transition == null)
                    {
                        newLabel = SR.InitialState;
                    }
                    else if (this.Transition.IsDisconnected)
                    {
                        newLabel = this.Services.SceneEditorServices.GetDefaultDisconnectedSceneName();
                    }
                    else
                    {
                        newLabel = this.Services.SceneEditorServices.GetDefaultSceneName(
                            this.Transition.SourceScene, this.Transition.DataEvent, this.Transition.TriggerObject, ViewElementModel.ControlLabel.Get(this.Transition.TriggerObject));
                    }

                    // Setting Label re-enters this method; the default is then expected to be
                    // non-blank and go to the branch that writes it to the scene title.
                    UIElementExtensions.RunOnUi(() => { this.Label = newLabel; }, true);
                }
                else
                {
                    // The flow's IsUpdatingStateLabel stays true while the title is written, and
                    // the finally block resets it even if the transaction throws.
                    StatesFlowBoundViewModel flowBoundViewModel = this.Flow as StatesFlowBoundViewModel;
                    if (flowBoundViewModel != null)
                    {
                        flowBoundViewModel.IsUpdatingStateLabel = true;
                    }

                    try
                    {
                        // Skips the transaction when the title already matches, which is the case
                        // when the label change came from the scene itself.
                        if (this.Scene != null && this.Scene.Title != this.Label)
                        {
                            this.Services.ExecuteInsideTransaction(SR.TransactionEditStateTitle, () => this.Scene.Title = this.Label);
                        }
                    }
                    finally
                    {
                        if (flowBoundViewModel != null)
                        {
                            flowBoundViewModel.IsUpdatingStateLabel = false;
                        }
                    }
                }
            }
        }

        #endregion // Protected Methods
        #region Event Handlers

        private void OnScenePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // When the new title differs from Label, setting Label re-enters OnPropertyChanged,
            // which finds the title already equal and writes nothing back.
            if (e.Property == Scene.TitleProperty)
            {
                this.Label = (string)e.NewValue;
            }
        }

        #endregion // Event Handlers
    }
}
