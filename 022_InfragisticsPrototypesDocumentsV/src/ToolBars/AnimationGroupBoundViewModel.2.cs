/*
 * Keeps an animation-group view model in step with one KeyFrame. Start and Duration are read from
 * the key frame on construction, on bind and on every key frame property change. Changes made in
 * the view model write Duration back.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
	public class AnimationGroupBoundViewModel : AnimationGroupViewModel
	{
		public AnimationGroupBoundViewModel(
			KeyFrame keyFrame )
		{
			DataContract.NotNull( keyFrame, "keyFrame" );

			this.KeyFrame = keyFrame;
			this.UpdateViewModelProperties( );
		}

		protected override void OnBind( )
		{
			base.OnBind( );
			this.KeyFrame.PropertyChanged += this.OnPropertyChanged;
			this.UpdateViewModelProperties( );
		}

		protected override void OnUnbind( )
		{
			this.KeyFrame.PropertyChanged -= this.OnPropertyChanged;
			base.OnUnbind( );
		}

		protected override void OnPropertyChanged( string property )
		{
			// Any view-model property change, including Start, copies only Duration to the key
			// frame; Start is never written back.
			this.KeyFrame.Duration = this.Duration;
		}

		private void OnPropertyChanged( object sender, DataPropertyChangedEventArgs e )
		{
			this.UpdateViewModelProperties( );
		}

		void UpdateViewModelProperties()
		{
			this.Duration = this.KeyFrame.Duration;
			this.Start = this.KeyFrame.Start;
		}
	}
}
