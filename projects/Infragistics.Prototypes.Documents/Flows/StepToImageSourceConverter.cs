/*
 * Turns a flow step into an image for display. An image step gets its bitmap from the
 * environment's image services, and a step tied to a view and a state gets a rendered thumbnail of
 * that view. Convert tests the cases in a fixed order (null step, image content, missing view or
 * state, scene, plain size), and the first case that matches decides the result.
 * GetImageSourceForImageStep is static and takes the environment services as an argument, so it
 * uses no converter state. Converting back is not supported.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using System.Windows.Media;
using System;

namespace Infragistics.Prototypes.Documents.Flows {
    public class StepToImageSourceConverter : DataConverter<Step, ImageSource> {
        #region Members
        /// <summary>
        /// Renders view thumbnails; only Convert uses it, for steps backed by a view.
        /// </summary>
        readonly IThumbnailServices _thumbnailServices;
		/// <summary>
		/// Supplies the image services and the fallback active project for image steps.
		/// </summary>
		readonly IEnvironmentServices _environmentServices;
        #endregion //Members

        #region Constructors

        public StepToImageSourceConverter(IThumbnailServices thumbnailServices, IEnvironmentServices environmentServices) {
            _thumbnailServices = thumbnailServices;
            _environmentServices = environmentServices;
        }

        #endregion //Constructors

        #region Base class overrides

        public override ImageSource Convert(Step step, IConvertContext context) {
            if (step == null) {
                return null;
            }


            // ContentImage is checked before ContentView, so a step that carries both an image and
            // a view shows the image.
            if (step.ContentImage != null) {
                return GetImageSourceForImageStep(step, _environmentServices);
            }

            // Without both a view and a state there is nothing to render, so the step shows no
            // image.
            if (step.ContentView == null || step.ContentState == null) {
                return null;
            }

            if (!string.IsNullOrEmpty(step.ContentScene)) {
                var scene = FlowStep.GetScene(step.ContentScene);
                // The ratio is the scene thumbnail's width over its height, so 200 by 100 gives 2.
                // When both are 0, the floating-point division yields NaN and no thumbnail is
                // made.
                double ratio = scene.ThumbnailWidth / scene.ThumbnailHeight;

                if (!double.IsNaN(ratio)) {
                    // The scene's sizes are truncated to whole pixels, so 199.7 becomes 199.
                    return _thumbnailServices.GetThumbnail(step.ContentView, new ViewThumbnailRenderOptions(step.ContentState,
                                                                                                            null, 
                                                                                                            (int)scene.ThumbnailWidth,
                                                                                                            (int)scene.ThumbnailHeight) {
                                                                                                                Ratio = ratio                                                                                                                                                                                       
                                                                                                            });
                }
                return null;
            }

            // With no scene, the thumbnail uses the step's own width and height, truncated to int,
            // and no ratio is set.
            return _thumbnailServices.GetThumbnail(step.ContentView, new ViewThumbnailRenderOptions(step.ContentState,
                                                                                null,
                                                                                (int)step.Width,
                                                                                (int)step.Height));
        }

        #region Methods

        /// <summary>
        /// The project comes from the file that holds the step's flow. The environment's active
        /// project is used when no file is found or the file yields no project.
        /// </summary>
        public static ImageSource GetImageSourceForImageStep(Step imageStep, IEnvironmentServices environmentServices) {
            Project project = null;
            File file = File.GetSource(imageStep.Flow);
            if (file != null) {
                project = file.GetProject();
            }

            if (project == null) {
                project = environmentServices.ActiveProject;
            }

            return environmentServices.ImageServices.GetBitmapImage(imageStep.ContentImage, imageStep.Flow, project, false);
        }

        #endregion Methods

        /// <summary>
        /// A step cannot be rebuilt from an image, so any binding that writes back through this
        /// converter throws.
        /// </summary>
        public override Step ConvertBack(ImageSource value, IConvertContext context) {
            throw new NotSupportedException();
        }

        #endregion //Base Class Overrides
    }
}
