/*
 * Builds the application menu's new-design picker and turns a chosen entry into a new design in
 * the shell. NewDesignViewModel creates three NewDesignItemViewModel entries (screen, screen part,
 * storyboard), each with display text, an image and a DesignType, and selects the first one. When
 * an entry's NewDesignCommand runs, the entry reads the shell's current active project and
 * NewDesign calls the IShellServices creation method that matches its DesignType, logging an
 * analytics event. StartNewProjectCommand is separate and asks the services for a new view with no
 * project.
 */
namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    #region Using Directives
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.Services.Analytics;
    using Infragistics.Prototypes.Model;
    #endregion

    /// <summary>
    /// One selectable entry in the new-design list; what it creates is decided only by DesignType,
    /// and the other properties are display data set by the creator.
    /// </summary>
    public class NewDesignItemViewModel: ViewModelBase
    {
        #region Private and Internal Members

        readonly IShellServices _services;
        readonly ActiveProjectCollection _activeProjectListViewModel;
        #endregion

        public NewDesignItemViewModel(IShellServices services, ActiveProjectCollection activeProjectListViewModel)
        {
            // The lambda runs only when the command executes, so building it before the fields are
            // assigned is fine; by then _services is set.
            NewDesignCommand = new DelegateCommand<NewDesignItemViewModel>(p => OnNewDesignCommand(p));
            _services = services;
            _activeProjectListViewModel = activeProjectListViewModel;
        }

        public DelegateCommand<NewDesignItemViewModel> NewDesignCommand { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ImageSource Image { get; set; }

        public DesignType DesignType { get; set; }

        public ShortcutAction ShortcutAction { get; set; }
        
        /// <summary>
        /// Set per entry by NewDesignViewModel; for the screen-part entry it comes from a feature
        /// check made once when the list is built.
        /// </summary>
        public bool IsSupported { get; set; }

        #region Methods
        public void OnNewDesignCommand(NewDesignItemViewModel obj)
        {            
            // The project is read from the services when the command runs, so the design goes into
            // whichever project is active at that moment.
            var activeProject = _services.ActiveProject;
            this.NewDesign(activeProject);
            
        }

        /// <summary>
        /// Dispatches on DesignType to the matching services call; a DesignType outside these three
        /// cases creates nothing and tracks nothing.
        /// </summary>
        public void NewDesign(Project selectedProject)
        {
            switch (this.DesignType)
            {
                case DesignType.Screen:
            AnalyticsTracker.Track(AnalyticsTracker.CAppMenu,
                                 AnalyticsTracker.ANewScreen);
                    _services.NewView(selectedProject);
                    break;
                case DesignType.Storyboard:
                AnalyticsTracker.Track(AnalyticsTracker.CAppMenu,
                     AnalyticsTracker.ANewStoryboard);
                       _services.NewFlow(selectedProject);
                    break;
                case DesignType.ScreenPart:
                    // For screen parts the creation call comes before the analytics call, so if
                    // NewScreenPart throws no event is tracked; the other two cases track first.
                    _services.NewScreenPart(selectedProject);
                    AnalyticsTracker.Track(AnalyticsTracker.CAppMenu,
                    AnalyticsTracker.ANewScreenPart);
                    break;
            }
        }
        #endregion

    }


    public class NewDesignViewModel : ViewModelBase
    {
        #region Private and Internal Members

        NewDesignItemViewModel _selectedDesign;
        readonly IShellServices _services;
        #endregion

        public NewDesignViewModel(IShellServices services, ActiveProjectCollection activeProjectListViewModel)
        {
            _services = services;

            StartNewProjectCommand = new DelegateCommand(this.OnStartNewProjectCommand);

            // Entries appear in this fixed order. Each image is a relative resource URI into the
            // shell assembly, loaded as a BitmapImage.
            Designs = new ObservableCollection<NewDesignItemViewModel>
            {
                new NewDesignItemViewModel(_services, activeProjectListViewModel)
                {
                    DesignType = DesignType.Screen,
                    Name = SR.NewDesign_Screen,
                    Description = SR.NewDesign_ScreenDesignDescription,
                    Image = new BitmapImage(new Uri(@"/Infragistics.Prototypes.Shell;component/Resources/Screen.png", UriKind.Relative)),
                    IsSupported = true,
                    ShortcutAction = ShortcutAction.None
                },
                new NewDesignItemViewModel(_services, activeProjectListViewModel)
                {
                    DesignType = DesignType.ScreenPart,
                    Name = SR.NewDesign_ScreenPart,
                    Description = SR.NewDesign_ScreenPartDesignDescription,
                    Image = new BitmapImage(new Uri(@"/Infragistics.Prototypes.Shell;component/Resources/ScreenPart.png", UriKind.Relative)),
                    IsSupported = Prototypes.Activation.Features.SupportsScreenParts(),
                    ShortcutAction = ShortcutAction.None
                },
                new NewDesignItemViewModel(_services, activeProjectListViewModel)
                {
                    DesignType = DesignType.Storyboard,
                    Name = SR.NewDesign_Storyboard,
                    Description = SR.NewDesign_StoryboardDesignDescription,
                    Image = new BitmapImage(new Uri(@"/Infragistics.Prototypes.Shell;component/Resources/Storyboard.png", UriKind.Relative)),
                    IsSupported = true,
                    ShortcutAction = ShortcutAction.None
                }
            };
            // Selects the screen entry by default; going through the setter raises the change
            // notification for the bound view.
            this.SelectedDesign = this.Designs.FirstOrDefault();
        }

        public DelegateCommand StartNewProjectCommand { get; set; }

        public ObservableCollection<NewDesignItemViewModel> Designs { get; private set; }

        public NewDesignItemViewModel SelectedDesign
        {
            get
            {
                return _selectedDesign;
            }

            set
            {
                // No equality check, so assigning the same item still raises PropertyChanged.
                _selectedDesign = value;
                RaisePropertyChanged("SelectedDesign");
            }
        }

        private void OnStartNewProjectCommand()
        {
            if (_services != null)
            {
                // Passes null for the project, unlike NewDesign, which passes the active project;
                // the guard only skips the call when no services were supplied.
                _services.NewView(null);
            }
        }
    }
}
