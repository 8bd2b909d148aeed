/*
 * Base for local and remote share entries in the shares list. Subclasses supply the raw share data
 * through the abstract members; this class derives the thumbnail location and its cache-busting
 * URL, claim availability, text matching for filtering and link copying. Visibility and highlight
 * text are set by ShareGroupViewModel.Filter.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services.Share;
using Infragistics.UX.Logging;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace Infragistics.Prototypes.Shell.Shares
{
    public abstract class ShareInfoViewModel : ViewModelBase
    {
        private readonly IShareInfoViewModelParent _parent;
        private readonly bool _isLegacyShare;
        private bool _isVisible ;
        private string _highlightedText; 

        private ISharingServices _sharingServices;

        public abstract string[] Tags { get; }
        public abstract bool IsAnonymous { get; set; }
        public abstract bool IsLibrary { get; }
        public abstract bool IsClaimable { get; set; }
        public abstract DocRef StartPoint { get; }
        public abstract string SharePassword { get; }
        public abstract string ShareId { get; }
        public abstract ShareKind ShareKind { get; }
        public abstract string Url { get; }
        public abstract string Title { get; }
        public abstract DateTime SharedOn { get; }

        public ShareInfoViewModel(
            IShareInfoViewModelParent parentViewModel,
            bool isLegacyShare,
            ISharingServices sharingServices)
        {
            _isLegacyShare = isLegacyShare;
            _parent = parentViewModel;
            _sharingServices = sharingServices;
        }

        public IShareInfoViewModelParent Parent { get { return _parent; } }
        public virtual string Description { get { return string.Empty; } }
        public bool IsLegacyShare { get { return _isLegacyShare; } }
        /// <summary>
        /// Claiming needs both a signed-in user and a claimable share; this is read on demand and
        /// refreshed when IsClaimable raises it.
        /// </summary>
        public bool IsClaimEnabled { get { return _sharingServices.IsSignedIn && IsClaimable; } }
        
        public Uri ThumbUrl
        {
            get
            {
                // The last-shared ticks are appended so a re-shared item gets a new URL rather
                // than a cached image.
                return BaseThumbLocation.AddQueryParameter("cachebuster", SharedOn.Ticks.ToString());
            }
        }

        private Uri BaseThumbLocation
        {
            get
            {
                if (_isLegacyShare)
                {
                    // Legacy shares keep their thumbnail at a fixed "/thumbs/thumb.png" path under
                    // the share URL.
                    return new Uri(Url).Combine("/thumbs/thumb.png");
                }
                else
                {
                    // Any kind other than Prototype is sent to the screenpart library thumbnail
                    // URL.
                    return ShareKind != ShareKind.Prototype ?
                        AppConfig.ShareServerConfig.GetScreenpartLibraryThumbUrl(ShareId) :
                        AppConfig.ShareServerConfig.GetPrototypeThumbUrl(ShareId); ;
                }
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetValue(ref _isVisible, value, "IsVisible"); }
        }

        public string HighlightedText
        {
            get { return _highlightedText; }
            set { SetValue(ref _highlightedText, value, "HighlightedText"); }
        }

        public DelegateCommand CopyLink { get { return new DelegateCommand(OnCopyLink); } }
        /// <summary>
        /// Each read starts a new request for ThumbUrl with the share password.
        /// </summary>
        public Task<Stream> ThumbStream { get { return _sharingServices.GetShareResource(ThumbUrl, SharePassword); } }

        public bool Match(string text)
        {
            // Blank text matches everything; otherwise it is a case-insensitive substring test on
            // Title or ShareId, e.g. "demo" matches the title "Sales Demo".
            return string.IsNullOrWhiteSpace(text) ||
                Title.Contains(text, StringComparison.CurrentCultureIgnoreCase) ||
                ShareId.Contains(text, StringComparison.CurrentCultureIgnoreCase);
        }

        private void OnCopyLink()
        {
            Clipboard.SetText(Url);
        }

        private static readonly ILog _Log = global::Infragistics.UX.Logging.Log.GetLogger(typeof(ShareInfoViewModel));
    }
}
