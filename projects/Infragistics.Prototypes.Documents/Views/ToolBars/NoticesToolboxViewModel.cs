/*
 * Wraps a notification view model created in the constructor and forwards notice adds and removals
 * to whichever instance Notifications currently holds; RemoveNotice returns that instance's
 * result.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars {
	using Infragistics.Prototypes.Extensions;

	public class NoticesToolboxViewModel : ViewModelBase {
		public NoticesToolboxViewModel() {
			Notifications = new DesignerNotificationControlViewModel();
		}

		public DesignerNotificationControlViewModel Notifications {
			get;
			set;
		}

		public void AddNotice(ViewModelBase notice) {
			Notifications.AddNotice(notice);
		}

		public bool RemoveNotice(ViewModelBase notice) {
			return Notifications.RemoveNotice(notice);
		}
	}
}
