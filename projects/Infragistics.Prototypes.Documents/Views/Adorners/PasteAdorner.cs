using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class PasteAdorner : BaseUserControlAdorner
    {
        public PasteAdorner(DesignerServices services) : base(services, false)
        {
            InitializeComponent();
            // WPF makes a named resource only when it is first looked up (and then fills the fields of the names in it).
            FadeOut = (System.Windows.Media.Animation.Storyboard)Resources["FadeOut"];

            // Placed above the current selection, so the highlight is not hidden behind selection
            // adorners.
            SetZIndex(AdornerIndex.CurrentSelectionOnTop);
        }

        public override void UpdateRelativeProperties(Infragistics.Models.Data.DataObject model, FrameworkElement visual) { }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            Services.SelectionServices.BoundsChanged += SelectionServicesBoundsChanged;
            
            /* We need to hide the adorner when the user changes the selection (deselect) or when the currently added item is removed (re-select)
             * The currently added item is selected after a Paste operation thus triggering the SelectionChanged event, after which the adorner is hidden.
             */
            Services.SelectionServices.SelectionChanged += SelectionServicesSelectionChanged;
        }

        protected override void OnAdornerDisposed()
        {
            Services.SelectionServices.BoundsChanged -= SelectionServicesBoundsChanged;
            Services.SelectionServices.SelectionChanged -= SelectionServicesSelectionChanged;

            base.OnAdornerDisposed();
        }

        protected override void OnAdornerLoaded()
        {
            base.OnAdornerLoaded();
            // With a 0.7 s duration, the fade holds for 0.14 s, then runs for 0.56 s and ends at
            // 0.7 s.
            FadeOutOpacityAnimation.BeginTime   = TimeSpan.FromSeconds(PastePolicy.AnimationDurationInSeconds * 0.2);
            FadeOutOpacityAnimation.Duration    = TimeSpan.FromSeconds(PastePolicy.AnimationDurationInSeconds * 0.8);

            /* Set the position and the size of the adorner to the one of the adorned item */
            UpdateBounds();

            FadeOut.Begin();
        }

        #region Event Handling

        private void SelectionServicesSelectionChanged(object sender, Designers.Services.SelectionChangedEventArgs e)
        {
            // The adorner is collapsed only while the fade is running. After the fade finishes,
            // the storyboard has already taken opacity to 0.
            if (FadeOut.GetCurrentState() == System.Windows.Media.Animation.ClockState.Active)
            {
                Visibility = Visibility.Collapsed;
            }
        }

        private void SelectionServicesBoundsChanged(object sender, System.EventArgs e)
        {
            UpdateBounds();
        }
        #endregion Event Handling

        private void UpdateBounds()
        {
            // An empty selection rectangle leaves the last position and size unchanged.
            if (Services.SelectionServices.Bounds != Rect.Empty)
            {
                Rect bounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(Services.SelectionServices.Bounds);

                Canvas.SetLeft(this, bounds.X);
                Canvas.SetTop(this, bounds.Y);

                Width = bounds.Width;
                Height = bounds.Height;
            }
        }
    }
}
