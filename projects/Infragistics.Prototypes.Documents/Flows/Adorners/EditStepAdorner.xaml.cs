using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Designers.Input;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.Flows.Tasks;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Model.Flows;


namespace Infragistics.Prototypes.Documents.Flows.Adorners
{
    /// <summary>
    /// The EditStepAdorner adorns a flow step with an actions panel in the bottom.
    /// </summary>
    public partial class EditStepAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// With this constructor the adorner has no provider, and its task gets null services.
        /// AllowDrop is off so drops don't land on the button panel.
        /// </summary>
        public EditStepAdorner()
            : this(null, null)
        {
            this.AllowDrop = false;
        }

        public EditStepAdorner(IReusableAdornerProvider provider, FlowDesignerServices services)
            : base(provider, true)
        {
            this.Tasks.Add(new EditStepAdornerTask(services)); 
            this.InitializeComponent();
        }


        /// <summary>
        /// Configure an adorner instance for a visual and model data object
        /// </summary>
        /// <param name="adornedVisual">The specific visual adorner instance that is being adorned</param>
        /// <param name="adornedModel">The model represented by the adorner's visual</param>
        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            base.Configure(adornedModel, adornedVisual);

            // A pooled adorner may have shown another step before, so the button visibility is
            // rebuilt for the new model.
            CheckVisibility();
        }

        /// <summary>
        /// This only re-runs the visibility rules against the step's current state.
        /// </summary>
        public void DisableButtons()
        {
            this.CheckVisibility();
        }

        /// <summary>
        /// Updates the adorner after a relative property (Zoom) was changed.
        /// Usually, the adorner will call this method when the OnPropertyChanged occurs, however, if
        /// the adorner is configured lazily, this method will be called when the adorner is being
        /// displayed.
        /// </summary>
        /// <param name="model">The model represented by the adorner's visual</param>
        /// <param name="visual">The specific visual adorner instance that is being adorned</param>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Rect oldAdornerRect = this.GetAdornerBounds();   
            // screenRect spans the thumbnail panel's height. buttonsRect is a 40-unit strip as
            // wide as the thumbnail. Both are in adorner coordinates.
            Rect screenRect = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(0, 0, this.AdornedVisual.ActualWidth, ((FlowStep)visual).ThumbnailPanel.ActualHeight));
            Rect buttonsRect = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(0, 0, ((FlowStep)visual).ThumbnailPanel.ActualWidth, 40));

            if (buttonsRect != oldAdornerRect)
            {
                // Width and Height are divided by the adorner's own scale so the scaled result
                // matches the strip: 300 wide at ScaleX 1.5 gives Width 200.
                this.Width = buttonsRect.Width / this.Scale.ScaleX;
                this.Height = buttonsRect.Height / this.Scale.ScaleY;
                
                Canvas.SetLeft(this, screenRect.Left);
                // The strip is bottom-aligned to the thumbnail. A top of 100, height 150 and strip
                // 40 give Top 210.
                Canvas.SetTop(this, (screenRect.Top + screenRect.Height) - buttonsRect.Height);

                this.NotifyBoundsChanged(oldAdornerRect, buttonsRect);
            }            
        }

        /// <summary>
        /// returns names of all clicked elements
        /// </summary>
        public IEnumerable<string> GetClickedElementsNames(ExecutedToolEventArgs args)
        {
            GestureData data = (GestureData)args.Parameter;
            MouseGesture gesture = (MouseGesture)data.InputGesture;
            Point clickPoint = gesture.MouseHostPosition;

            // Every element under the click point is returned, not just the topmost one. Unnamed
            // elements yield an empty name.
            return VisualTreeHelper.FindElementsInHostCoordinates(clickPoint, this)
                                   .Select(elem => ((FrameworkElement)elem).Name);
        }


        private void CheckVisibility()
        {
            Step step = (Step)this.AdornedModel;
            FlowStep flowStep = (FlowStep)this.AdornedVisual;

            // The whole panel is hidden for a step without content.
            this.Visibility = step.HasContent ? Visibility.Visible : Visibility.Collapsed;

            this.DissociateButton.Visibility = (step.HasState || step.HasScene || step.HasImage) ? Visibility.Visible : Visibility.Collapsed;
            // Edit and preview need a state whose link isn't broken. Change image applies only to
            // image steps.
            this.EditPageButton.Visibility = (step.HasState && !flowStep.IsInBrokenLinkState()) ? Visibility.Visible : Visibility.Collapsed;
            this.PreviewButton.Visibility = (step.HasState && !flowStep.IsInBrokenLinkState()) ? Visibility.Visible : Visibility.Collapsed;
            this.ChangeImageButton.Visibility = (step.HasImage) ? Visibility.Visible : Visibility.Collapsed;
        }

    }
}
