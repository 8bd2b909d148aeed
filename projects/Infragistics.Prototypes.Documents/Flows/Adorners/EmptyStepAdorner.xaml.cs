/*
 * Shows an add-image prompt over a step and lets the user pick an image for it. Configure
 * subscribes to the step model's PropertyChanged and sets the prompt text's visibility from
 * HasContent. StepPropertyChanged repeats that check, and OnAdornerDisposed removes the
 * subscription. UpdateRelativeProperties keeps the adorner aligned with the step in adorner-layer
 * coordinates, and the click handler assigns the chosen image to the step inside a transaction.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Controls.Design.Editors;

namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    /// <summary>
    /// EmptyStepAdorner adorns EmptyStep with "Add Image" hyperlink button.
    /// </summary>
    public partial class EmptyStepAdorner : BaseUserControlAdorner
    {
        public EmptyStepAdorner()
        {
            this.InitializeComponent();
        }


        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);
            Step step = (Step)adornedModel;

            ((DataObject)step).PropertyChanged += this.StepPropertyChanged; 
            
            // The prompt text is hidden while the step has content.
            this.EmpStepText.Visibility = step.HasContent ? Visibility.Collapsed : Visibility.Visible;
        }


        /// <summary>
        /// Update the properties related to the visual. This method gets called when the Scene's Zoom changes.
        /// </summary>
        /// <param name="model">The data model</param>
        /// <param name="visual">The adorned visual</param>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {           
            Rect oldAdornerRect = this.GetAdornerBounds();
            Rect screenRect = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(0, 0, this.AdornedVisual.ActualWidth, this.AdornedVisual.ActualHeight));

            // When the bounds are unchanged the method returns early, so LayoutRoot is not resized
            // either.
            if (screenRect == oldAdornerRect)
                return;

            Canvas.SetLeft(this, screenRect.X);
            Canvas.SetTop(this, screenRect.Y);

            FlowStep step = (FlowStep)visual;

            // Zoom is a percentage, so dividing by 100 gives a scale factor; a Zoom of 150 turns a
            // 200-wide thumbnail panel into a LayoutRoot 300 wide.
            double zoom = this.Services.ViewportServices.Zoom / 100;
            this.LayoutRoot.Width = step.ThumbnailPanel.ActualWidth * zoom;
            this.LayoutRoot.Height = step.ThumbnailPanel.ActualHeight * zoom;
            
            this.NotifyBoundsChanged(oldAdornerRect, screenRect);
        }


        protected override void OnAdornerDisposed()
        {
            // AdornedModel is read to unsubscribe before base disposal runs.
            Step step = (Step)this.AdornedModel;

            ((DataObject)step).PropertyChanged -= this.StepPropertyChanged;
            
            base.OnAdornerDisposed();
        }


        private void StepPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Any property change rechecks HasContent, whichever property changed.
            Step step = (Step)this.AdornedModel;
            
            this.EmpStepText.Visibility = step.HasContent ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Open ImageSelector, in which the user is able to select an image, only image mime types are available.
        /// </summary>
        private void AddImageButtonClick(object sender, RoutedEventArgs e)
        {
            Step step = (Step)this.AdornedModel;
            var selector = new ImageSelector(this.Services.EnvironmentServices, true);
            selector.SelectImage(resourceFile =>
            {
                // The image reference is built from the selected resource file's name and assigned
                // inside a transaction named "SetImage".
                this.Services.ExecuteInsideTransaction("SetImage", () => step.ContentImage = Model.Project.GetImageDocRef(resourceFile.Name));                
            }, null);
        }
    }
}
