/*
 * Presents a locally recorded share (a ShareInfo) in the shares list by mapping its data onto the
 * ShareInfoViewModel members. Most values are read straight through, while the start point, the
 * share kind and the local timestamp are derived on each read. Claimability and anonymity are the
 * only state held here and start from the legacy flag and true.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Shares;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Share;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.Shares
{
    public class LocalShareInfoViewModel : ShareInfoViewModel
    {
        private readonly ShareInfo _info;
        private bool _isClaimable;
        private bool _isAnonymous;

        public LocalShareInfoViewModel(
            IShareInfoViewModelParent parentViewModel,
            ShareInfo info,
            bool isLegacyShare,
            ISharingServices sharingServices)
            : base(parentViewModel, isLegacyShare, sharingServices)
        {
            _info = info;
            // Legacy shares can never be claimed; every other local share starts out claimable.
            _isClaimable = !IsLegacyShare;
            _isAnonymous = true;
        }
        public override bool IsAnonymous { get { return _isAnonymous; } set { SetValue(ref _isAnonymous, value, "IsAnonymous"); } }
        /// <summary>
        /// Local shares carry no tags, so a new empty array is returned on each read.
        /// </summary>
        public override string[] Tags { get { return new string[]{}; } }
        
        public override bool IsClaimable
        {
            get { return _isClaimable; }
            // IsClaimEnabled is computed in the base from IsClaimable, so it is raised along with
            // it.
            set { SetValue(ref _isClaimable, value, "IsClaimable", "IsClaimEnabled"); }
        }

        public override DocRef StartPoint
        {
            get 
            { 
                // The first shared document's path is the start point; with no shared documents
                // this yields null.
                var sharedDocuments = _info.SharedDocuments.Select(d => d.Path);
                return sharedDocuments.FirstOrDefault();
            }
        }

        public override bool IsLibrary
        {
            get  { return ShareKind == ShareKind.ScreenpartLibrary; }
        }

        public override string SharePassword
        {
            get { return _info.SharePassword; }
        }

        public override string ShareId 
        {
            get { return _info.ShareId; } 
        }

        public override ShareKind ShareKind
        {
            get
            {
                // Legacy shares and shares with no documents are always treated as prototypes.
                if (IsLegacyShare || StartPoint == null)
                {
                    return ShareKind.Prototype;
                }

                // The kind follows the start document's extension, e.g. a Source ending in
                // ".screenpart" gives ScreenpartLibrary and "home.proto" gives Prototype; the
                // match is case-sensitive.
                return StartPoint.Source.EndsWith(".screenpart") ?
                    ShareKind.ScreenpartLibrary :
                    ShareKind.Prototype;
            }
        }

        public override string Url
        {
            get { return _info.ShareUrl; }
        }

        public override string Title 
        {
            get { return _info.Title; }
        }

        public override DateTime SharedOn 
        {
            get 
            {
                // ToLocalTime treats a value of Unspecified kind as UTC, so the stored time is
                // shown in the user's zone.
                var sharedOnUtc = _info.LastSharedOn;
                return sharedOnUtc.ToLocalTime();
            }
        }
    }
}
