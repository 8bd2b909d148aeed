/*
 * View model for one entry in the new-design list, run through NewDesignCommand.
 * OnNewDesignCommand picks the target project, and NewDesign creates a screen, a storyboard or a
 * screen part for it according to DesignType. The active project collection is shared with the
 * panel that owns the list, so the selection made there decides which project is used.
 */
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using System.Windows.Media;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public class NewDesignItemViewModel : ViewModelBase
    {
        private readonly IShellServices _services;
        private readonly ActiveProjectCollection _activeProjectListViewModel;
        private readonly bool _homepageInstance;

        public NewDesignItemViewModel(IShellServices services, ActiveProjectCollection activeProjectListViewModel, bool homepageInstance)
        {
            NewDesignCommand = new DelegateCommand<NewDesignItemViewModel>(this.OnNewDesignCommand);
            _services = services;
            _activeProjectListViewModel = activeProjectListViewModel;
            _homepageInstance = homepageInstance;
        }

        public DelegateCommand<NewDesignItemViewModel> NewDesignCommand
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }
        public ImageSource Image
        {
            get;
            set;
        }
        public DesignType DesignType
        {
            get;
            set;
        }

        public ShortcutAction ShortcutAction
        {
            get;
            set;
        }

        public bool IsEnabled
        {
            get;
            set;
        }

        public void OnNewDesignCommand(NewDesignItemViewModel obj)
        {
            // A home-page instance uses the services' active project; otherwise the project of the
            // entry selected in the shared collection is used, or null when nothing is selected.
            var selectedProject = _homepageInstance ? _services.ActiveProject : (_activeProjectListViewModel.SelectedItem == null ? null : _activeProjectListViewModel.SelectedItem.Project);

            NewDesign(selectedProject);
        }

        public void NewDesign(Model.Project selectedProject)
        {
            // Screens and storyboards are tracked under the app-menu analytics category before
            // they are created; screen parts are not tracked, and any other DesignType value does
            // nothing.
            switch (DesignType)
            {
                case DesignType.Screen:
                    AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.ANewScreen);
                    _services.NewView(selectedProject);
                    break;
                case DesignType.Storyboard:
                    AnalyticsTracker.Track(AnalyticsTracker.CAppMenu, AnalyticsTracker.ANewStoryboard);
                    _services.NewFlow(selectedProject);
                    break;
                case DesignType.ScreenPart:
                    _services.NewScreenPart(selectedProject);
                    break;
            }
        }
    }
}
