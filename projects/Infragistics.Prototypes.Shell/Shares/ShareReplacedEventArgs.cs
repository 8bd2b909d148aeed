/*
 * Carries the result of replacing a share to event handlers: the new share URL, whether the
 * replacement succeeded and whether the share was a legacy one. All three values are fixed at
 * construction.
 */
using System;

namespace Infragistics.Prototypes.Shell.Shares
{
    public class ShareReplacedEventArgs : EventArgs
    {
        private readonly string _newShareUrl;
        private readonly bool _isLegacyShare;
        private readonly bool _succeeded;

        public ShareReplacedEventArgs(string newShareUrl, bool succeeded, bool isLegacyShare)
        {
            _newShareUrl = newShareUrl;
            _succeeded = succeeded;
            _isLegacyShare = isLegacyShare;
        }

        public string NewShareUrl { get { return _newShareUrl; } }
        public bool Succeeded { get { return _succeeded; } }
        public bool IsLegacyShare { get { return _isLegacyShare; } }
    }
}
