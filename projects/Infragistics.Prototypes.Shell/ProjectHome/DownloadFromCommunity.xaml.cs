/*
 * Runs a child window that lists community libraries and animates to a detail view for the
 * selected one. ShowDialog binds a view model built from the sharing and environment services and
 * unbinds it when the window closes. Selecting a library plays GoToDetail, and closing the detail
 * plays GoToAll and clears the selection.
 */
using System.Windows;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services.Share;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
	/// <summary>
	/// Child window for downloading Libraries from the Community
	/// </summary>
	public partial class DownloadFromCommunity : ExtendedChildWindow
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DownloadFromCommunity" /> class.
		/// </summary>
		public DownloadFromCommunity()
		{
			this.InitializeComponent();
		}

		public static void ShowDialog(ISharingServices services, Infragistics.Prototypes.Services.IEnvironmentServices environmentServices)
		{
			var child = new DownloadFromCommunity();
			var viewModel = new DownloadFromCommunityViewModel(services, environmentServices);
			viewModel.Bind();
			child.DataContext = viewModel;
			child.Closed += (sender, e) =>
			                {
				                viewModel.Unbind();
			                };
			child.Show();
		}

		private void CloseDetailClick(object sender, RoutedEventArgs e)
		{
			((System.Windows.Media.Animation.Storyboard)Resources["GoToAll"]).Begin(this);
			// Clearing the selection raises SelectionChanged again, and its null check keeps the
			// detail animation from replaying.
			this.LibrariesList.SelectedItem = null;
		}

		private void LibrariesListSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (LibrariesList.SelectedItem != null)
			{
				((System.Windows.Media.Animation.Storyboard)Resources["GoToDetail"]).Begin(this);
			}
		}
	}
}
