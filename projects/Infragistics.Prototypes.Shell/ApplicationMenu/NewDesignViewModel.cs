/*
 * Builds the list of design kinds that the menu offers for creating a new design, and tracks which
 * one is selected. The constructor fills Designs once and gives every item the same services,
 * active project collection and homepage flag. It then selects the first item, so SelectedDesign
 * starts non-null. After that, only the SelectedDesign setter changes state, and it raises a
 * change notification.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    /// <summary>
    /// Lists the design types offered for creation; order is Screen, optional ScreenPart,
    /// Storyboard.
    /// </summary>
    public class NewDesignViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only while the constructor builds the items.
        /// </summary>
        private readonly IShellServices _services;

        /// <summary>
        /// Backing field for SelectedDesign. It is null only if a caller assigns null.
        /// </summary>
        private NewDesignItemViewModel _selectedDesign;

        /// <summary>
        /// homepageInstance defaults to false and is passed unchanged to each item.
        /// </summary>
        public NewDesignViewModel(IShellServices services, ActiveProjectCollection activeProjectListViewModel, bool homepageInstance = false)
        {
            _services = services;
            Designs = new ObservableCollection<NewDesignItemViewModel>
                                  {
                                      new NewDesignItemViewModel(_services, activeProjectListViewModel, homepageInstance)
                                      {
                                          // Screen is tied to the NewView shortcut. ScreenPart
                                          // gets ShortcutAction.None and Storyboard gets
                                          // NewStoryboard.
                                          DesignType = DesignType.Screen,
                                          Name = SR.NewDesign_Screen,
                                          Description = SR.NewDesign_ScreenDesignDescription,
                                          Image = new BitmapImage(new System.Uri("/Infragistics.Prototypes.Shell;component/Resources/Screen.png", System.UriKind.RelativeOrAbsolute)),
                                          IsEnabled = true,
                                          ShortcutAction = ShortcutAction.NewView
                                      },
                                  };

            // Screen parts are offered only when the activated feature set supports them, so the
            // list has two or three items.
            if (Activation.Features.SupportsScreenParts())
            {
                // Added after Screen and before Storyboard, so when screen parts are supported the
                // items go Screen, ScreenPart, Storyboard.
                Designs.Add(new NewDesignItemViewModel(_services, activeProjectListViewModel, homepageInstance)
                {
                    DesignType = DesignType.ScreenPart,
                    Name = SR.NewDesign_ScreenPart,
                    Description = SR.NewDesign_ScreenPartDesignDescription,
                    Image = new BitmapImage(new System.Uri("/Infragistics.Prototypes.Shell;component/Resources/ScreenPart.png", System.UriKind.RelativeOrAbsolute)),
                    IsEnabled = true,
                    ShortcutAction = ShortcutAction.None
                });
            }

            // Storyboard is added whatever the feature check returns, so it is always the last
            // item.
            Designs.Add(new NewDesignItemViewModel(_services, activeProjectListViewModel, homepageInstance)
            {
                DesignType = DesignType.Storyboard,
                Name = SR.NewDesign_Storyboard,
                Description = SR.NewDesign_StoryboardDesignDescription,
                Image = new BitmapImage(new System.Uri("/Infragistics.Prototypes.Shell;component/Resources/Storyboard.png", System.UriKind.RelativeOrAbsolute)),
                IsEnabled = true,
                ShortcutAction = ShortcutAction.NewStoryboard
            });
            
            // Screen is always first, so it is preselected.
            SelectedDesign = Designs.FirstOrDefault();
        }

        /// <summary>
        /// The setter raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        public NewDesignItemViewModel SelectedDesign
        {
            get
            {
                return _selectedDesign;
            }
            set
            {
                _selectedDesign = value;
                RaisePropertyChanged("SelectedDesign");
            }
        }

        /// <summary>
        /// The setter is private, but callers can still add or remove items through the returned
        /// collection.
        /// </summary>
        public ObservableCollection<NewDesignItemViewModel> Designs { get; private set; }
    }
}
