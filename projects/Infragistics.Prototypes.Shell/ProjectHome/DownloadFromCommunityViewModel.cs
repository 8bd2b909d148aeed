/*
 * Lists screenpart libraries shared with the community and, for a signed-in user, that user's own
 * shared libraries and favorites, with tag filtering and sorting by date or title. Binding starts
 * loading the community shares through ShareOperationChannel, and loads user data too if the
 * embedded login view model is already logged in. Its SignedIn and SignedOut events later reload
 * or clear that user data. ScreenpartLibraries is rebuilt on every read from the two cached lists
 * and the show, sort and tag settings, so each setter that affects it also passes its name to
 * SetValue.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.Shares;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public class DownloadFromCommunityViewModel : ViewModelBase, IShareInfoViewModelParent
    {
        private ISharingServices _services;
        /// <summary>
        /// Stays null until LoadSharedCollections finishes; ScreenpartLibraries treats null as no
        /// data to show.
        /// </summary>
        private IList<RemoteShareInfoViewModel> _screenpartLibraries;
        /// <summary>
        /// Null before LoadUserData completes and again after sign-out.
        /// </summary>
        private IList<RemoteShareInfoViewModel> _userScreenpartLibraries;
        private string _selectedCommunityTag;
        private string _selectedUserTag;
        /// <summary>
        /// Defaults are newest first and community only. The flags are independent booleans, so
        /// several can be true at once; ScreenpartLibraries checks them in order and the last true
        /// one wins.
        /// </summary>
        private bool _sortByRecentlyAdded = true, _sortByTitle, _showCommunityOnly = true, _showPrivateOnly, _showCommunityAndPrivate;
        private UserLoginViewModel _userLogin;
        private IEnumerable<string> _userTags;
        private bool _userDataLoaded;

        public DownloadFromCommunityViewModel(ISharingServices services, IEnvironmentServices environmentServices)
        {
            _services = services;

            // Bound here and unbound in OnUnbind, so its lifetime follows this view model's
            // construction and unbinding.
            _userLogin = new UserLoginViewModel(services, environmentServices, SR.ScreenpartLibrariesLoginSubtitle, 125, 0);
            _userLogin.Bind();
        }

        public UserLoginViewModel UserLoginViewModel
        {
            get
            {
                return _userLogin;
            }
        }

        public bool UserDataLoaded
        {
            get
            {
                return _userDataLoaded;
            }
            set
            {
                SetValue(ref _userDataLoaded, value);
            }
        }

        protected override void OnBind()
        {
            base.OnBind();
            // Community shares load whether or not anyone is signed in; user data waits for a
            // login, either one that already exists or a later SignedIn event.
            ShareOperationChannel.Execute(() => LoadSharedCollections());
            if (_userLogin.LoggedIn)
            {
                ShareOperationChannel.Execute(() => LoadUserData());
            }

            _userLogin.SignedOut += SignedOut;
            _userLogin.SignedIn += SignedIn;
        }

        protected override void OnUnbind()
        {
            base.OnUnbind();
            _userLogin.SignedOut -= SignedOut;
            _userLogin.SignedIn -= SignedIn;
            _userLogin.Unbind();
        }

        private void SignedIn(object sender, EventArgs e)
        {
            ShareOperationChannel.Execute(() => LoadUserData());
        }

        public async Task LoadUserData()
        {
            await LoadUserTags();
            // Each share is wrapped with this instance as parent and sorted newest first, though
            // FilterAndSort sorts again on every read.
            _userScreenpartLibraries = (await _services.GetUserSharedLibrariesAndFavorites()).Select(share => new RemoteShareInfoViewModel(this, share, _services)).OrderByDescending(viewModel => viewModel.SharedOn).ToList();
            var user = await _services.GetUserInfo(_services.SignInUsername);
            // A single avatar instance, built from the signed-in user's info, is assigned to every
            // entry in the user list.
            var userAvatarViewModel = new UserAvatarViewModel(user);
            foreach (var libraryViewModel in _userScreenpartLibraries)
            { 
                libraryViewModel.UserInfo = userAvatarViewModel;
            }
            // Raised only after both tags and libraries are in place, so bindings read a
            // consistent state; UserDataLoaded is set last.
            RaisePropertyChanged("ScreenpartLibraries");
            RaisePropertyChanged("UserTags");
            RaisePropertyChanged("HasPrivateTags");
            UserDataLoaded = true;
        }

        private async Task LoadUserTags()
        {
            _userTags = await _services.GetUserTags();
        }

        private void SignedOut(object sender, EventArgs e)
        {
            // After this, ScreenpartLibraries returns null when ShowPrivateOnly is the deciding
            // flag, and falls back to community shares when ShowCommunityAndPrivate is.
            _userTags = null;
            _userScreenpartLibraries = null;
            RaisePropertyChanged("ScreenpartLibraries");
            RaisePropertyChanged("UserTags");
            RaisePropertyChanged("HasPrivateTags");
            UserDataLoaded = false;
        }

        public async Task LoadSharedCollections()
        {
            _screenpartLibraries = (await _services.GetScreenpartLibraryCommunityShares()).Select(share => new RemoteShareInfoViewModel(this, share, _services)).OrderByDescending(viewModel => viewModel.SharedOn).ToList();

            // Each distinct owner is looked up once. The async void calls are not awaited, so the
            // change notifications below fire before the avatars arrive and entries gain UserInfo
            // as each lookup completes.
            var ownerUsernames = _screenpartLibraries.Select(sp => sp.OwnerUsername).Distinct();
            foreach (var ownerUsername in ownerUsernames)
            {
                GetScreenpartLibraryUserInfo(ownerUsername);
            }
            
            RaisePropertyChanged("ScreenpartLibraries");
            RaisePropertyChanged("CommunityTags");
        }

        public async void GetScreenpartLibraryUserInfo(string user)
        {
            var userInfo = await _services.GetUserInfo(user);

            // An owner with no user info keeps whatever UserInfo its entries already had.
            if (userInfo == null)
                return;

            // The loop reads the field when the response arrives, so it updates whichever list is
            // current at that moment.
            foreach (var screenpartLibrary in _screenpartLibraries)
            {
                if (screenpartLibrary.OwnerUsername == user)
                {
                    screenpartLibrary.UserInfo = new UserAvatarViewModel(userInfo);
                }
            }
        }

        public string SelectedCommunityTag
        {
            get
            {
                return _selectedCommunityTag;
            }
            set
            {
                // A non-empty value clears the other tag, so at most one tag is set at a time. A
                // null or empty value leaves the other tag untouched.
                if (!string.IsNullOrEmpty(value))
                {
                    _selectedUserTag = null;
                }
                SetValue(ref _selectedCommunityTag, value, "SelectedUserTag", "SelectedCommunityTag", "SelectedTag", "ScreenpartLibraries");
            }
        }

        public string SelectedUserTag
        {
            get
            {
                return _selectedUserTag;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _selectedCommunityTag = null;
                }
                SetValue(ref _selectedUserTag, value, "SelectedUserTag", "SelectedCommunityTag", "SelectedTag", "ScreenpartLibraries");
            }
        }

        public string SelectedTag
        {
            get
            {
                // The community tag takes precedence. For example, with community "grid" and user
                // null the result is "grid"; with community null and user "mine" it is "mine".
                if (!string.IsNullOrEmpty(SelectedCommunityTag))
                {
                    return SelectedCommunityTag;
                }
                return SelectedUserTag;
            }
        }

        public bool HasPrivateTags
        {
            get
            {
                // Count() enumerates the sequence, and a loaded but empty tag list gives false.
                return _userTags != null && _userTags.Count() > 0;
            }
        }

        public bool SortByRecentlyAdded
        {
            get
            {
                return _sortByRecentlyAdded;
            }
            set
            {
                SetValue(ref _sortByRecentlyAdded, value, "SortByRecentlyAdded", "ScreenpartLibraries");
            }
        }

        public bool SortByTitle
        {
            get
            {
                return _sortByTitle;
            }
            set
            {
                SetValue(ref _sortByTitle, value, "SortByTitle", "ScreenpartLibraries");
            }
        }


        public bool ShowPrivateOnly
        {
            get
            {
                return _showPrivateOnly;
            }
            set
            {
                SetValue(ref _showPrivateOnly, value, "ShowPrivateOnly", "ScreenpartLibraries");
            }
        }

        public bool ShowCommunityOnly
        {
            get
            {
                return _showCommunityOnly;
            }
            set
            {
                SetValue(ref _showCommunityOnly, value, "ShowCommunityOnly", "ScreenpartLibraries");
            }
        }

        public bool ShowCommunityAndPrivate
        {
            get
            {
                return _showCommunityAndPrivate;
            }
            set
            {
                SetValue(ref _showCommunityAndPrivate, value, "ShowCommunityAndPrivate", "ScreenpartLibraries");
            }
        }

        public DelegateCommand RemoveTagFilterCommand
        {
            get
            {
                // Each read creates a new command; running it clears both tags, which removes the
                // tag filter from ScreenpartLibraries.
                return new DelegateCommand(() =>
                {
                    SelectedCommunityTag = null;
                    SelectedUserTag = null;
                });
            }
        }

        /// <summary>
        /// Keeps libraries whose Tags contain the selected tag exactly, then sorts them. Example:
        /// with tag "grid" and libraries tagged [grid], [form] and [grid, chart], the first and
        /// third remain. They are ordered newest first, or by ascending Title whenever
        /// SortByRecentlyAdded is false. The result is a fresh list on each call.
        /// </summary>
        private IList<ShareInfoViewModel> FilterAndSort(IEnumerable<ShareInfoViewModel> libraries)
        {
            var localLibraries = libraries;
            var tag = SelectedTag;
            if (!string.IsNullOrEmpty(tag))
            {
                localLibraries = localLibraries.Where(sp => sp.Tags.Contains(tag));
            }
            if (SortByRecentlyAdded)
            {
                localLibraries = localLibraries.OrderByDescending(library => library.SharedOn);
            }
            else
            {
                localLibraries = localLibraries.OrderBy(library => library.Title);
            }
            return localLibraries.ToList();
        }



        public IList<ShareInfoViewModel> ScreenpartLibraries
        {
            get
            {
                IEnumerable<RemoteShareInfoViewModel> libraries = null;
                if (ShowCommunityOnly)
                {
                    libraries = _screenpartLibraries;
                }
                if (ShowPrivateOnly)
                {
                    libraries = _userScreenpartLibraries;
                }
                if (ShowCommunityAndPrivate)
                {
                    // If one list is null the other is used alone, and if both are null the result
                    // is null; otherwise community entries come first, although FilterAndSort
                    // reorders them.
                    libraries = _userScreenpartLibraries == null ? _screenpartLibraries : _screenpartLibraries == null ? _userScreenpartLibraries : _screenpartLibraries.Concat(_userScreenpartLibraries);
                }
                if (libraries == null)
                {
                    return null;
                }
                return FilterAndSort(libraries);
            }
        }

        public IEnumerable<string> CommunityTags
        {
            get
            {
                // Built from the already filtered list, so once a tag is selected only tags of
                // libraries carrying that tag appear. When private entries are shown, their tags
                // are included too.
                if (ScreenpartLibraries == null)
                {
                    return null;
                }
                return ScreenpartLibraries.SelectMany(sl => sl.Tags).Distinct();
            }
        }

        public IEnumerable<string> UserTags
        {
            get
            {
                // Null until LoadUserTags completes and again after sign-out.
                return _userTags;
            }
        }
    }
}
