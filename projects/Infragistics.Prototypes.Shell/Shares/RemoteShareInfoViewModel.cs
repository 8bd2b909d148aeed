/*
 * Presents a share fetched from the share server (an IRemoteShare) in the shares list. Values come
 * directly from the remote record, while the landing URL and per-design thumbnail URLs are built
 * from the share server configuration using the share's Id. Such shares are never legacy,
 * anonymous or claimable, so those setters ignore what they are given. Thumbnails for individual
 * designs are fetched through the sharing services with the share password.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Services.Share;

namespace Infragistics.Prototypes.Shell.Shares
{
    public class RemoteShareInfoViewModel : ShareInfoViewModel
    {
        private readonly IRemoteShare _remoteInfo;
        private UserAvatarViewModel _userInfo;

        private ISharingServices _services; 

        public RemoteShareInfoViewModel(IShareInfoViewModelParent parentViewModel, IRemoteShare remoteInfo, ISharingServices services)
            : base(parentViewModel, false, services)
        {
            _remoteInfo = remoteInfo;
            _services = services;
        }
        public override string Description { get { return _remoteInfo.Description; } }
        /// <summary>
        /// Remote shares always belong to a signed-in owner, so anonymity is fixed at false and
        /// assignments are ignored.
        /// </summary>
        public override bool IsAnonymous { get { return false; } set { } }
        public int DesignCount { get { return _remoteInfo.DesignCount; } }
        
        public UserAvatarViewModel UserInfo
        {
            get { return _userInfo; }
            set { SetValue(ref _userInfo, value, "UserInfo"); }
        }

        public string OwnerUsername { get { return _remoteInfo.OwnerUsername; } }
        public override string[] Tags { get { return _remoteInfo.Tags; } }
        /// <summary>
        /// Remote shares are already owned and cannot be claimed; the empty setter keeps the base
        /// contract satisfied.
        /// </summary>
        public override bool IsClaimable { get { return false; } set {  } }
        public override bool IsLibrary
        {
            get { return _remoteInfo.Kind == ShareKind.ScreenpartLibrary; }
        }

        public override string SharePassword
        {
            get { return _remoteInfo.Password; }
        }
        public override string ShareId { get { return _remoteInfo.Id; } }
        public override ShareKind ShareKind { get { return _remoteInfo.Kind; } }

        public override string Url
        {
            get { return AppConfig.ShareServerConfig.GetShareLandingUrl(_remoteInfo.Id).ToString(); }
        }

        public override string Title { get { return _remoteInfo.Title; } }
        public override DateTime SharedOn { get { return _remoteInfo.LastSharedOn; } }
        /// <summary>
        /// No local document backs a remote share, so there is no start point.
        /// </summary>
        public override DocRef StartPoint { get { return null; } }

        /// <summary>
        /// Fetches the thumbnail for one design, passing the share password so protected shares can
        /// be read; each call starts a new request.
        /// </summary>
        public Task<Stream> GetThumbStream(int designIndex) 
        { 
            return _services.GetShareResource(GetThumbUrl(designIndex), SharePassword); 
        }

        public Uri GetThumbUrl(int index)
        {
            // The cachebuster value is the last-shared time in ticks, so sharing again changes the
            // URL and a cached image of the old thumbnail is not reused.
            return AppConfig.ShareServerConfig
                .GetPrototypeThumbUrl(ShareId, index)
                .AddQueryParameter("cachebuster", SharedOn.Ticks.ToString());
        }
    }
}
