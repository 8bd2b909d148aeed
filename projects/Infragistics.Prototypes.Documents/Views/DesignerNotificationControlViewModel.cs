/*
 * Keeps the designer's notices in one observable list and is the single path for adding and
 * removing them. AddNotice and RemoveNotice also attach and detach the NoticeRemoved handler for
 * notices that implement IRemoveAwareNotice, so such a notice can remove itself. The dismiss
 * command removes every notice through RemoveNotice. PopUpVisible drives the text of the show/hide
 * link.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;

#endregion

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// Holds the designer's notices. The list raises its own changes, so a bound list shows each
    /// notice added or removed; every change also raises "IsNoticesVisible" for bindings to refresh.
    /// </summary>
    public class DesignerNotificationControlViewModel : ViewModelBase
    {
        #region Private Members

        private bool _popUpVisible;
        private bool _isFloatingNotification;
        private readonly ObservableCollection<ViewModelBase> _notices = new ObservableCollection<ViewModelBase>();

        #endregion // Private Members

        #region Constructor

        public DesignerNotificationControlViewModel()
        {
            // The command takes no parameter and clears every notice.
            DismissNotices = new DelegateCommand(OnDismissNotices);
        }

        #endregion // Constructor

        #region Properties

        #region General Properties

        public bool IsNoticesVisible
        {
            // True as soon as one notice is held, e.g. one added notice gives true and removing it
            // gives false again.
            get { return _notices != null && _notices.Any(); }
        }

        public bool IsFloatingNotification
        {
            get { return _isFloatingNotification; }
            set { SetValue(ref _isFloatingNotification, value, "IsFloatingNotification"); }
        }

        public bool PopUpVisible
        {
            get { return _popUpVisible; }
            // Both names are raised because ShowHideLinkTitle has no field of its own and is
            // computed from PopUpVisible.
            set { SetValue(ref _popUpVisible, value, "PopUpVisible", "ShowHideLinkTitle"); }
        }

        public string ShowHideLinkTitle
        {
            // Example: with PopUpVisible true the link reads "Hide", with false it reads "Show
            // Me".
            get
            {
                if (PopUpVisible)
                {
                    return "Hide";
                }
                return "Show Me";
            }
        }

        public ObservableCollection<ViewModelBase> Notices
        {
            get { return _notices; }
        }

        #endregion // General Properties

        #region Commands

        public DelegateCommand DismissNotices { get; set; }

        #endregion // Commands

        #endregion // Properties

        #region Methods

        public void AddNotice(ViewModelBase notice)
        {
            _notices.Add(notice);

            // Adding the same notice twice subscribes the handler twice, and each RemoveNotice
            // call removes one entry and one subscription.
            IRemoveAwareNotice remAware = notice as IRemoveAwareNotice;
            if (remAware != null)
            {
                remAware.NoticeRemoved += OnNoticeRemoved;
            }

            RaisePropertyChanged("Notices", "IsNoticesVisible");
        }

        public bool RemoveNotice(ViewModelBase notice)
        {
            // The handler is detached and change events are raised only when the notice was
            // actually in the list. A missing notice returns false with no side effects.
            if (_notices.Remove(notice))
            {
                IRemoveAwareNotice remAware = notice as IRemoveAwareNotice;
                if (remAware != null)
                {
                    remAware.NoticeRemoved -= OnNoticeRemoved;
                }

                RaisePropertyChanged("Notices", "IsNoticesVisible");
                return true;
            }

            return false;
        }

        private void OnDismissNotices()
        {
            // A copy is enumerated because RemoveNotice changes _notices, and changing an
            // ObservableCollection while enumerating it throws.
            List<ViewModelBase> notices = _notices.ToList();
            notices.ForEach(n => RemoveNotice(n));
        }

        private void OnNoticeRemoved(object sender, EventArgs e)
        {
            // The sender is cast to DesignerNoticeViewModel and passed to RemoveNotice, which also
            // detaches this handler from it.
            RemoveNotice((DesignerNoticeViewModel)sender);
        }

        #endregion // Methods
    }
}
