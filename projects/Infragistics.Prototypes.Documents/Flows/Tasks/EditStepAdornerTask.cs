/*
 * Handles left clicks on the buttons of a step's edit adorner in the flow designer. Each click
 * first clears the selection, then checks the clicked element names in a fixed order (edit page,
 * dissociate, remove scene, preview, change image) and runs only the first match. Changes to the
 * step run inside a named transaction from the flow designer services. When content or a scene is
 * removed, the adorner's buttons are disabled in that same transaction.
 */
using System.Windows;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Flows.Adorners;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using System;
using System.Linq;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Services.Analytics;

namespace Infragistics.Prototypes.Documents.Flows.Tasks {
    public class EditStepAdornerTask : BaseTask {
        #region Constants

        /// <summary>
        /// These names are matched against the element names returned by GetClickedElementsNames.
        /// </summary>
        private const string EditPageButtonName = "EditPageButton";
        private const string DissociateButtonName = "DissociateButton";
        private const string RemoveSceneButtonName = "RemoveSceneButton";
        private const string PreviewButtonName = "PreviewButton";
        private const string ChangeImageButtonName = "ChangeImageButton";

        #endregion //Constants

        #region Members

        private readonly FlowDesignerServices _services;

        #endregion

        #region Constructors

        public EditStepAdornerTask(FlowDesignerServices services) {
            _services = services;

            SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when the step has no content. Otherwise dissociation and disabling the
        /// buttons happen in one transaction, so they are undone together.
        /// </summary>
        public void RemoveSceneAndState(Step step, EditStepAdorner adorner) {
            if (step.HasContent) {
                _services.ExecuteInsideTransaction(SR.TransactionDissasociate, () => {
                    step.Dissasociate();
                    adorner.DisableButtons();
                });
            }
        }

        /// <summary>
        /// Afterwards ContentScene is empty, so StepToImageSourceConverter renders the step's
        /// thumbnail at the step's own width and height instead of the scene's size.
        /// </summary>
        public void RemoveScene(Step step, EditStepAdorner adorner) {
            if (step.HasScene) {
                _services.ExecuteInsideTransaction(SR.TransactionRemoveScene, () => {
                    step.ContentScene = string.Empty;
                    adorner.DisableButtons();
                });
            }
        }


        /// <summary>
        /// Handles clicks on the buttons of the edit step adorner.
        /// </summary>
        private void OnLeftButtonDown(object sender, ExecutedToolEventArgs args) {
            var gesture = (GestureData)args.Parameter;
            var adorner = gesture.GetHitAdorner<EditStepAdorner>();
            // deselect step when clicking on adorner
            var step = (Step)adorner.AdornedModel;
            // Runs before any button check, so even a click that hits no named button clears the
            // selection.
            _services.SelectionServices.UnselectAll();

            // Names are collected once into a list, and each test below searches that list.
            var clickedElements = adorner.GetClickedElementsNames(args).ToList();

            // Each branch returns, so when several names are hit, the earliest test in this order
            // wins.
            if (clickedElements.Contains(EditPageButtonName)) {
                EditPage(sender, args);
                return;
            }

            if (clickedElements.Contains(DissociateButtonName)) {
                RemoveSceneAndState(step, adorner);
                return;
            }

            if (clickedElements.Contains(RemoveSceneButtonName)) {
                RemoveScene(step, adorner);
                return;
            }

            if (clickedElements.Contains(PreviewButtonName)) {
                PreviewScene(sender, args);
                return;
            }

            if (clickedElements.Contains(ChangeImageButtonName)) {
               // The transaction runs only in the callback, once an image file is chosen. With
               // ContentImage set, StepToImageSourceConverter takes its image path, because that
               // is checked before any view content.
               var editor = new ImageSelector(_services.EnvironmentServices, true);
               editor.SelectImage(resourceFile=>
                                  _services.ExecuteInsideTransaction(SR.TransactionSetImage,
                                                                     ()=>step.ContentImage = Project.GetImageDocRef(resourceFile.Name)));
            }
        }

        private void PreviewScene(object sender, ExecutedToolEventArgs args) {
            // The analytics event is recorded before the preview starts.
            AnalyticsTracker.Track(AnalyticsTracker.CStoryboardDesigner, AnalyticsTracker.ARunPrototype);

            var gestureData = (GestureData)args.Parameter;
            // The step is read again from the adorner in the arguments instead of being passed in
            // from OnLeftButtonDown.
            var adorner = gestureData.GetHitAdorner<EditStepAdorner>();

            var scene = adorner.AdornedModel as Step;
            _services.PreviewStep(scene);
        }

        private void EditPage(object sender, ExecutedToolEventArgs args) {
            var gestureData = (GestureData)args.Parameter;
            var adorner = gestureData.GetHitAdorner<EditStepAdorner>();
            var step = (Step)adorner.AdornedModel;
            if (step != null) {
                var control = adorner.AdornedVisual as FlowStep;
                if (control != null) {
                    // With a state and a thumbnail the step is activated. With a state but no
                    // thumbnail the user gets a broken-link notice. Without a state nothing
                    // happens.
                    if (step.HasState && control.Thumbnail != null) {
                        _services.ActivateStep(step);
                    } else if (step.HasState && control.Thumbnail == null) {
                        // inform the user that is broken link
                        _services.NotificationServices.InformPopup(SR.DesignBrokenLink);
                    }
                }
            }
        }

        #endregion
    }
}
