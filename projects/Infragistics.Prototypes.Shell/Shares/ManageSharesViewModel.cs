/*
 * Lists a project's shares in date groups, newest first, and runs claim, delete and replace on
 * them. LoadShares builds groups from local share history, and when the user is signed in it
 * fetches remote shares and merges them into the same ordered groups. AfterLoad runs after each
 * load to reapply the first group's label format, the default selection and the search filter.
 * Both constructors take a project; only the share-update one sets _newShare. That field drives
 * the kind filter (TargetKind), the default selection and OnReplaceShare. Signing in or out
 * reloads everything.
 */
using Humanizer;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Shares;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Services.Share.LegacyVersion;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.ProjectHome.Popups;
using Infragistics.Prototypes.Shell.Services;
using Infragistics.Prototypes.Shell.UI;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

using SR = Infragistics.Prototypes.Shell.SR;

namespace Infragistics.Prototypes.Shell.Shares
{
    /// <summary>
    /// Passes itself as the parent to every group and share item view model it creates.
    /// </summary>
    public class ManageSharesViewModel : ViewModelBase, IShareInfoViewModelParent
    {
        /// <summary>
        /// Raised only after a replace succeeds, with the new URL and whether the legacy service
        /// did the work.
        /// </summary>
        public event EventHandler<ShareReplacedEventArgs> ShareReplaced;

        /// <summary>
        /// Assigned from the IShellServices argument. Used for local history, remote listing,
        /// sign-in state, claim, delete and replace.
        /// </summary>
        private readonly ISharingServices _sharingServices;

        private readonly ILegacySharingServices _legacySharingServices;

        private readonly INotificationServices _notificationServices;

        /// <summary>
        /// Groups are kept newest first, each labelled with the Humanize text of its dates.
        /// MergeRemoteGroups and MergeRemoteSharesWith depend on that order.
        /// </summary>
        private readonly ObservableCollection<ShareGroupViewModel> _shareGroups;

        private readonly static ILog _Log = Log.GetLogger(typeof(ManageSharesViewModel));

        private readonly ICommand _close;

        private ProgressViewModel _progress;

        private Project _project;

        private ShareInfoViewModel _selectedShareInfo;

        private string _searchText;

        /// <summary>
        /// Null in the application-sharing constructor. OnReplaceShare reads and writes it without
        /// a null check. IsReplaceEnabled is true only when this field was set through the
        /// share-update constructor.
        /// </summary>
        private Share _newShare;

        /// <summary>
        /// For application sharing
        /// </summary>
        public ManageSharesViewModel(IShellServices shellServices, ILegacySharingServices legacySharingServices, INotificationServices notificationServices, Project project, ICommand close)
        {
            _sharingServices = shellServices;
            _legacySharingServices = legacySharingServices;
            _notificationServices = notificationServices;
            _shareGroups = new ObservableCollection<ShareGroupViewModel>();
            _close = close;
            _project = project;

            // The login view model is bound here and unbound in OnUnbind. Its SignedIn and
            // SignedOut events both rebuild the share list.
            UserLoginViewModel = new UserLoginViewModel(shellServices, shellServices.EnvironmentServices, "Sign in to see your shares");
            UserLoginViewModel.Bind();
            UserLoginViewModel.SignedOut += SignedOut;
            UserLoginViewModel.SignedIn += SignedIn;

            // Its Status goes to Connecting, then to Connected or ConnectionError, while remote
            // shares load.
            ConnectionViewModel = new ConnectionViewModel(showErrorsAsDialogs: false, showConnectedStatus: true);
        }

        /// <summary>
        /// For share update
        /// </summary>
        public ManageSharesViewModel(IShellServices shellServices, ILegacySharingServices legacySharingServices, INotificationServices notificationServices, Project project, Share newShare, ICommand close)
            : this(shellServices, legacySharingServices, notificationServices, project, close)
        {
            _newShare = newShare;
            IsReplaceEnabled = true;
        }

        public ProgressViewModel Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                // RunningTask is derived from Progress being non-null, so both property names are
                // raised together.
                SetValue(ref _progress, value, nameof(Progress), nameof(RunningTask));
            }
        }

        public UserLoginViewModel UserLoginViewModel { get; private set; }

        public ConnectionViewModel ConnectionViewModel { get; private set; }

        public bool IsReplaceEnabled { get; private set; }

        public bool IsLiteVersion
        {
            get
            {
                return !Features.IsFull();
            }
        }

        /// <summary>
        /// Each read returns a new command instance. This holds for every DelegateCommand property
        /// here.
        /// </summary>
        public DelegateCommand<ShareInfoViewModel> ClaimShare
        {
            get
            {
                return new DelegateCommand<ShareInfoViewModel>(OnClaimShare);
            }
        }

        public DelegateCommand<ShareInfoViewModel> DeleteShare
        {
            get
            {
                return new DelegateCommand<ShareInfoViewModel>(OnDeleteShare);
            }
        }

        public DelegateCommand<ShareInfoViewModel> ReplaceShare
        {
            get
            {
                return new DelegateCommand<ShareInfoViewModel>(OnReplaceShare);
            }
        }

        public DelegateCommand ExpandAll
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    _shareGroups.ForEach((s) => s.IsExpanded = true);
                });
            }
        }

        public ICommand Close
        {
            get
            {
                return _close;
            }
        }

        public DelegateCommand PurchaseLicense
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    HyperlinkLoader.Open(new Uri(SR.PurchaseLicenseLink));
                });
            }
        }

        public DelegateCommand CollapseAll
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    _shareGroups.ForEach((s) => s.IsExpanded = false);
                });
            }
        }

        public ObservableCollection<ShareGroupViewModel> ShareGroups
        {
            get
            {
                return _shareGroups;
            }
        }

        /// <summary>
        /// Evaluated on every read. With no groups, both this and AnyCollapsed return false.
        /// </summary>
        public bool AnyExpanded
        {
            get
            {
                return _shareGroups.Any((g) => g.IsExpanded);
            }
        }

        public bool AnyCollapsed
        {
            get
            {
                return _shareGroups.Any((g) => !g.IsExpanded);
            }
        }

        public int ShareGroupsCount
        {
            get
            {
                return _shareGroups.Count;
            }
        }

        /// <summary>
        /// Counts groups that still show at least one share after filtering. FilterShares raises
        /// its change.
        /// </summary>
        public int VisibleShareGroupsCount
        {
            get
            {
                return _shareGroups.Count((s) => s.VisibleSharesCount > 0);
            }
        }

        public ShareInfoViewModel SelectedShareInfo
        {
            get
            {
                return _selectedShareInfo;
            }
            set
            {
                SetValue(ref _selectedShareInfo, value, nameof(SelectedShareInfo));
            }
        }

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Filtering reruns only when SetValue reports that the text actually changed.
                if (SetValue(ref _searchText, value, nameof(SearchText)))
                {
                    FilterShares();
                }
            }
        }

        public bool RunningTask
        {
            get
            {
                return Progress != null;
            }
        }

        /// <summary>
        /// Visible shares flattened across groups in display order. RemoveShareFromGroups and
        /// UpdateSelectedShareInfo work with positions in this list, and a share that is not
        /// visible gets index -1.
        /// </summary>
        public List<ShareInfoViewModel> VisibleSharesFlatCollection
        {
            get
            {
                return _shareGroups.SelectMany(shareGroupViewModel => shareGroupViewModel.Shares.Where((s) => s.IsVisible)).ToList();
            }
        }

        /// <summary>
        /// Null means no kind filter. Otherwise a screenpart library share targets Library and any
        /// other share targets AppShare.
        /// </summary>
        private ShareKind? TargetKind
        {
            get
            {
                ShareKind? targetKind = null;
                if (_newShare != null)
                {
                    targetKind = _newShare.IsScreenpartLibraryShare ? ShareKind.Library : ShareKind.AppShare;
                }
                return targetKind;
            }
        }

        protected override void OnBind()
        {
            base.OnBind();

            LoadShares();
        }

        protected override void OnUnbind()
        {
            base.OnUnbind();

            UserLoginViewModel.Unbind();
        }

        /// <summary>
        /// Clearing first makes each call a full rebuild. Local items also record whether their URL
        /// is a legacy share.
        /// </summary>
        private void LoadShares()
        {
            SelectedShareInfo = null;
            _shareGroups.Clear();
            ShareUserHistory shares = _sharingServices.GetLocalShares(_project, TargetKind);
            if (shares != null)
            {
                // Sorting before grouping keeps groups newest first, because GroupBy keeps the
                // order in which keys first appear. For example, shares from today at 10:00, today
                // at 09:00 and three days earlier give a "today" group with two items, followed by
                // one group for the older date.
                var localGroups = shares.ShareInfos
                    .OrderByDescending((s) => s.LastSharedOn)
                    .GroupBy((s) => Humanize(s.LastSharedOn));
                foreach (var group in localGroups)
                {
                    _shareGroups.Add(new ShareGroupViewModel(this, group.Key, group.Select((i) => new LocalShareInfoViewModel(this, i,
                        _legacySharingServices.IsLegacy(i.ShareUrl), _sharingServices))));
                }
            }

            // Runs before the remote request, so local shares appear even if remote loading fails
            // or the user is signed out.
            AfterLoad();

            if (_sharingServices.IsSignedIn)
            {
                LoadRemoteShares(_project);
            }
        }

        /// <summary>
        /// Called after the local load and again after a remote merge. Because
        /// SelectDefaultShareInfo keeps any existing selection, the second call does not override
        /// it.
        /// </summary>
        private void AfterLoad()
        {
            if (_shareGroups.Count > 0)
            {
                // Only the top group gets the "shared" prefix. MergeRemoteGroups clears the format
                // on every group it scans, and this line reapplies it to whichever group is now
                // first.
                _shareGroups[0].DateLabelFormat = "shared {0}";
            }

            SelectDefaultShareInfo();
            FilterShares();

            RaisePropertyChanged(nameof(ShareGroupsCount));
        }

        /// <summary>
        /// The remote list is fetched, filtered to this project and target kind, grouped the same
        /// way as local shares, and merged in.
        /// </summary>
        private void LoadRemoteShares(Project project)
        {
            ShareOperationChannel.Execute(async () =>
            {
                ConnectionViewModel.Status = ConnectionStatus.Connecting;
                IEnumerable<IRemoteShare> remoteShares = await _sharingServices.GetUserShares();
                // ToList materialises the filtered sequence, so Any and the grouping below do not
                // rerun the filter.
                remoteShares = remoteShares.Where(ShareMatchesFilter).ToList();
                // With no matching remote shares, the existing groups stay untouched and only the
                // status changes.
                if (remoteShares.Any())
                {
                    var remoteGroups = remoteShares
                        .OrderByDescending((s) => s.LastSharedOn)
                        .GroupBy((s) => Humanize(s.LastSharedOn));
                    MergeRemoteGroups(remoteGroups);
                    AfterLoad();
                }
                ConnectionViewModel.Status = ConnectionStatus.Connected;
            },
            (int errorCode) =>
            {
                ConnectionViewModel.Status = ConnectionStatus.ConnectionError;
            },
            null,
            (int errorCode) => IsBound);
        }

        /// <summary>
        /// A share with no project id, or with this project's id, passes. If a target kind is set,
        /// its Kind must also match. For example, with TargetKind Library, an AppShare of this
        /// project returns false.
        /// </summary>
        private bool ShareMatchesFilter(IRemoteShare share)
        {
            if (string.IsNullOrEmpty(share.ProjectId) || share.ProjectId == _project.Id)
            {
                if (TargetKind != null)
                {
                    return share.Kind == TargetKind.Value;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Both sequences are newest first. Each remote group either merges into the existing group
        /// with the same label, is inserted before the first existing group whose top share is
        /// older, or is appended. For example, with existing groups "today" and "3 days ago" and
        /// remote groups "yesterday" and "3 days ago": "yesterday" passes "today", lands at index 1
        /// and moves position to 2, so "3 days ago" resumes at index 2 and merges.
        /// </summary>
        private void MergeRemoteGroups(IEnumerable<IGrouping<string, IRemoteShare>> groups)
        {
            int position = 0;
            foreach (var group in groups)
            {
                bool merged = false;
                for (int i = position; i < _shareGroups.Count; ++i)
                {
                    // The scan for the next remote group resumes here instead of at zero. Earlier
                    // groups are newer and cannot match.
                    position = i; //If current is inserted, inc next insert position
                    var existing = _shareGroups[i];
                    existing.DateLabelFormat = null;
                    if (existing.DateLabel == group.Key)
                    {
                        MergeRemoteSharesWith(existing, group);
                        merged = true;
                        break;
                    }

                    // Compares the remote group's newest share with the existing group's top
                    // share. This relies on every group holding at least one share: groups are
                    // built from non-empty groupings, and RemoveShareFromGroups drops a group once
                    // it is empty.
                    if (existing.Shares[0].SharedOn < group.First().LastSharedOn)
                    {
                        _shareGroups.Insert(i, new ShareGroupViewModel(this, group.Key, group.Select((remoteShare) => new RemoteShareInfoViewModel(
                            this, remoteShare, _sharingServices))));
                        merged = true;
                        position++; //This new group is inserted, so we have to increment the last insert position
                        break;
                    }
                }

                if (!merged)
                {
                    // Once a group is appended, every later remote group is older. Pushing
                    // position to the end makes them skip the loop and append in order.
                    position = int.MaxValue; //The next one is for sure an earlier share
                    _shareGroups.Add(new ShareGroupViewModel(this, group.Key, group.Select((remoteShare) => new RemoteShareInfoViewModel(
                        this, remoteShare, _sharingServices))));
                }
            }
        }

        /// <summary>
        /// Same insertion rule inside one group. Each remote share goes before the first existing
        /// item older than it; otherwise it is appended, and then all remaining remote shares are
        /// appended too.
        /// </summary>
        private void MergeRemoteSharesWith(ShareGroupViewModel existing, IEnumerable<IRemoteShare> remoteShares)
        {
            int position = 0;
            foreach (var newShare in remoteShares)
            {
                bool merged = false;
                for (int i = position; i < existing.Shares.Count; ++i)
                {
                    if (existing.Shares[i].SharedOn < newShare.LastSharedOn)
                    {
                        existing.Shares.Insert(i, new RemoteShareInfoViewModel(
                            this, newShare, _sharingServices));
                        position++;
                        merged = true;
                        break;
                    }
                }

                if (!merged)
                {
                    // last resort, under all existing shares
                    position = int.MaxValue;
                    existing.Shares.Add(new RemoteShareInfoViewModel(
                        this, newShare, _sharingServices));
                }
            }
        }

        /// <summary>
        /// Missing password, description and tags are taken from the share being replaced. The
        /// replace then goes through the legacy or the current service. Progress is cleared on
        /// success and on error, and only a success raises ShareReplaced.
        /// </summary>
        public void OnReplaceShare(ShareInfoViewModel info)
        {
            // Maps each sharing stage to its display text. The handler taken from it reports the
            // service's stages into this progress view.
            var progressViewModel = new DescriptionProgressViewModel<SharingStage>
                (
                new Dictionary<SharingStage, string>
                {
                    { SharingStage.CreatingShare, SR.ShareProject_CreatingShare },
                    { SharingStage.UploadingImages, SR.ShareProject_UploadingImages },
                    { SharingStage.UploadingShare, SR.ShareProject_UploadingShare },
                    { SharingStage.PackingShare, SR.ShareProject_PackingShare },
                    { SharingStage.ServerProcessingShare, SR.ShareProject_ServerProcessingShare },
                });
            Progress = progressViewModel;

            var progressHandler = progressViewModel.GetProgressHandler();
            var newShareUrl = string.Empty;
            // Chosen from the old share's URL, so a legacy share is always replaced through the
            // legacy service.
            var isLegacyShare = _legacySharingServices.IsLegacy(info.Url);

            // Passwords are carried over only for non-public shares. For example, an empty new
            // password with an old password set keeps the old one.
            if (!_newShare.IsPublic)
            {
                _newShare.Password = string.IsNullOrEmpty(_newShare.Password) ? info.SharePassword : _newShare.Password;
            }
            _newShare.Description = string.IsNullOrEmpty(_newShare.Description) ? info.Description : _newShare.Description;
            // Tags carry over when the new share has none, whether null or empty.
            if (_newShare.Tags == null || _newShare.Tags.Length == 0)
            {
                _newShare.Tags = info.Tags;
            }

            ShareOperationChannel.Execute(async () =>
            {
                if (isLegacyShare)
                {
                    newShareUrl = await _legacySharingServices.ReplaceShare(_project, info.ShareId,
                        _newShare.SharedItems, progressHandler, _newShare.Password, _newShare.StartPoint, _newShare.Options);
                }
                else
                {
                    newShareUrl = await _sharingServices.ReplaceShare(_project, info.ShareId, info.IsAnonymous,
                        _newShare, progressHandler, System.Threading.CancellationToken.None);
                }
                Progress = null;
                if (ShareReplaced != null)
                {
                    ShareReplaced(this, new ShareReplacedEventArgs(newShareUrl, succeeded: true, isLegacyShare: isLegacyShare));
                }
            },
            (int errorCode) =>
            {
                Progress = null;
            },
            (supportInfo) =>
            {
                HyperlinkLoader.OpenMailUrl(
                        SR.ErrorDialog_ReportMail,
                        string.Format("Having trouble replacing share ('{0}')", info.ShareId),
                         SR.HelpAbout_GetSupportMailBody(supportInfo));
            });
        }

        /// <summary>
        /// Compares local calendar dates, not elapsed hours. A share made at 23:59 yesterday reads
        /// "yesterday" at 00:01 today. Other dates use Humanizer's relative text in invariant
        /// culture, such as "3 days ago", and dates sharing the same text fall into one group.
        /// </summary>
        private static string Humanize(DateTime dateTime)
        {
            var nowDateTime = DateTime.Now;
            var nowDate = nowDateTime.Date;
            var currentDate = dateTime.ToLocalTime().Date;

            if (currentDate == nowDate)
            {
                return "today";
            }
            else if (currentDate == nowDate.AddDays(-1))
            {
                return "yesterday";
            }

            return currentDate.Humanize(false, null, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An existing selection wins. Otherwise the first share whose StartPoint source matches
        /// the new share's is selected, then the first share of the first non-empty group.
        /// Selection is set on the group view model.
        /// </summary>
        private void SelectDefaultShareInfo()
        {
            if (SelectedShareInfo != null)
            {
                return;
            }

            bool isSelected = false;
            if (_newShare != null && _newShare.StartPoint != null)
            {
                foreach (var group in _shareGroups)
                {
                    var selectSharedInfo = group.Shares.FirstOrDefault((s) => s.StartPoint != null && s.StartPoint.Source == _newShare.StartPoint.Source);
                    if (selectSharedInfo != null)
                    {
                        group.SelectedShareInfo = selectSharedInfo;
                        isSelected = true;
                        break;
                    }
                }
            }

            if (!isSelected)
            {
                foreach (var group in _shareGroups)
                {
                    if (group.Shares.Count > 0)
                    {
                        group.SelectedShareInfo = group.Shares[0];
                        isSelected = true;
                        break;
                    }
                }
            }

            if (!isSelected)
            {
                // Reached only when no group holds any share.
                SelectedShareInfo = null;
            }
        }

        /// <summary>
        /// Each group applies the current search text to its own shares. The counts are raised
        /// afterwards so bound totals reflect the new visibility.
        /// </summary>
        private void FilterShares()
        {
            var pattern = SearchText;
            foreach (var group in _shareGroups)
            {
                group.Filter(pattern);
            }
            RaisePropertyChanged("VisibleSharesCount");
            RaisePropertyChanged(nameof(VisibleShareGroupsCount));
        }

        /// <summary>
        /// Shows "Claiming..." progress. On success it marks the item as no longer claimable or
        /// anonymous, without reloading.
        /// </summary>
        private void OnClaimShare(ShareInfoViewModel info)
        {
            Progress = new ProgressViewModel();
            Progress.ProgressText = "Claiming...";
            ShareOperationChannel.Execute(async () =>
            {
                await _sharingServices.ClaimShare(_project, info.ShareId, info.SharePassword);
                info.IsClaimable = false;
                info.IsAnonymous = false;
                Progress = null;
            },
            (int errorCode) =>
            {
                Progress = null;
            },
            (supportInfo) =>
            {
                HyperlinkLoader.OpenMailUrl(
                    SR.ErrorDialog_ReportMail,
                    string.Format("Having trouble claiming share ('{0}')", info.ShareId),
                     SR.HelpAbout_GetSupportMailBody(supportInfo));
            });

        }

        /// <summary>
        /// Nothing happens unless the user confirms. Legacy URLs go through LegacyDelete; all
        /// others go through the operation channel with a support-mail option.
        /// </summary>
        private void OnDeleteShare(ShareInfoViewModel info)
        {
            ConfirmationDialog.Show(SR.DeleteShareConfirmDialogMessage, SR.DeleteShareConfirmDialogOkText,
                SR.DeleteShareConfirmDialogCancelText, (args) =>
                {
                    if (args.IsOk)
                    {
                        Progress = new ProgressViewModel();
                        Progress.ProgressText = "Deleting...";

                        if (_legacySharingServices.IsLegacy(info.Url))
                        {
                            LegacyDelete(info);
                        }
                        else
                        {
                            ShareOperationChannel.Execute(async () =>
                            {
                                await _sharingServices.DeleteShare(_project, info.ShareId, info.IsAnonymous);
                                RemoveShareFromGroups(info);
                                Progress = null;
                            },
                            (int errorCode) =>
                            {
                                Progress = null;
                            },
                            (supportInfo) =>
                            {
                                HyperlinkLoader.OpenMailUrl(
                                SR.ErrorDialog_ReportMail,
                                string.Format("Having trouble deleting my share ('{0}')", info.ShareId),
                                 SR.HelpAbout_GetSupportMailBody(supportInfo));
                            });
                        }
                    }
                });
        }

        /// <summary>
        /// Errors are caught here, logged and shown as a modal offering to mail a delete request.
        /// The finally block clears progress whether the delete succeeded or failed.
        /// </summary>
        private async void LegacyDelete(ShareInfoViewModel info)
        {
            try
            {
                await _legacySharingServices.DeleteShare(_project, info.ShareId);
                RemoveShareFromGroups(info);
            }
            catch (Exception ex)
            {
                _Log.Error(ex, "Delete share '{0}' failed.", info.ShareId);
                _notificationServices.ErrorModal(ServiceError.NetworkError, ErrorSeverity.Severe, ErrorIcon.Warning,
                    "Uh-Oh! We couldn't delete your shared prototype.",
                    "Sorry, we are having difficulty deleting your shared prototype.",
                    "Please check that you are connected to the Internet and try again. If that does not solve the problem, please ask us to delete it and we'll do it for you.",
                    null, null,
                    (errorData) => HyperlinkLoader.OpenMailUrl(SR.ErrorDialog_ReportMail,
                        string.Format("Please delete my prototype ('{0}')", info.ShareId),
                        string.Format("Hi! Could you please delete prototype '{0}' for me?", info.ShareId)),
                    "Ask us to delete it", (data) => { },
                    SR.ErrorDialog_Ok, null, null, "Send us a mail so we can delete it for you.", null, null);
            }
            finally
            {
                Progress = null;
            }
        }

        /// <summary>
        /// The visible index is read before removal, so the selection can move to the share that
        /// takes its place. A group left empty is removed; otherwise its count properties are
        /// raised.
        /// </summary>
        private void RemoveShareFromGroups(ShareInfoViewModel info)
        {
            var group = _shareGroups.FirstOrDefault((g) => g.Shares.Contains(info));
            if (group != null)
            {
                var index = VisibleSharesFlatCollection.IndexOf(info);
                group.Shares.Remove(info);
                if (group.SharesCount <= 0)
                {
                    _shareGroups.Remove(group);
                    RaisePropertyChanged(nameof(ShareGroupsCount));
                    RaisePropertyChanged("VisibleSharesCount");
                }
                else
                {
                    group.RaisePropertyChanged(nameof(group.SharesCount));
                    group.RaisePropertyChanged(nameof(group.VisibleSharesCount));
                }

                UpdateSelectedShareInfo(index);
            }
        }

        /// <summary>
        /// Selects the share now at the removed index, or the one before it if the last share was
        /// removed. For example, removing B from [A,B,C] selects C, and removing C selects B. An
        /// index of -1 from a hidden share, or an empty list, changes nothing.
        /// </summary>
        private void UpdateSelectedShareInfo(int shareIndex)
        {
            var col = VisibleSharesFlatCollection;
            var indexToBeSelected = shareIndex < col.Count ? shareIndex : shareIndex - 1;
            if(indexToBeSelected >= 0)
            {
                var group = _shareGroups.FirstOrDefault((g) => g.Shares.Contains(col[indexToBeSelected]));
                if (group != null)
                {
                    group.SelectedShareInfo = col[indexToBeSelected];
                }
            }
        }

        /// <summary>
        /// After sign-in the reload also fetches remote shares.
        /// </summary>
        private void SignedIn(object sender, EventArgs e)
        {
            LoadShares();
        }

        /// <summary>
        /// After sign-out IsSignedIn is false, so the reload shows local shares only.
        /// </summary>
        private void SignedOut(object sender, EventArgs e)
        {
            LoadShares();
        }
    }
}
