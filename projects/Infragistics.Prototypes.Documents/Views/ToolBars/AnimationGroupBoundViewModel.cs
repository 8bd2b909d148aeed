using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Mirrors a KeyFrame. keyFrame must not be null, and the values are copied from it at
    /// construction.
    /// </summary>
    public class AnimationGroupBoundViewModel : AnimationGroupViewModel
    {
        public AnimationGroupBoundViewModel(KeyFrame keyFrame)
        {
            DataContract.NotNull(keyFrame, "keyFrame");
            KeyFrame = keyFrame;
			UpdateViewModelProperties();
        }

        protected override void OnBind()
        {
            base.OnBind();
            // Values are read again on bind, because the key frame may have changed while unbound.
            KeyFrame.PropertyChanged += OnPropertyChanged;
			UpdateViewModelProperties();
        }

        protected override void OnUnbind()
        {
            KeyFrame.PropertyChanged -= OnPropertyChanged;
            base.OnUnbind();
        }

        /// <summary>
        /// Every view-model property change writes Duration back to the key frame while bound. Only
        /// Duration is written. A group cleared from the editor (unbound, its KeyFrame dropped) is
        /// still unselected afterwards, and writes nothing.
        /// </summary>
        protected override void OnPropertyChanged(string property)
        {
            if (IsBound)
                KeyFrame.Duration = Duration;
        }

        private void OnPropertyChanged(object sender, Models.Data.DataPropertyChangedEventArgs e)
        {
            UpdateViewModelProperties();
        }

		private void UpdateViewModelProperties()
		{
			Duration = KeyFrame.Duration;
			Start = KeyFrame.Start;
		}
    }
}
