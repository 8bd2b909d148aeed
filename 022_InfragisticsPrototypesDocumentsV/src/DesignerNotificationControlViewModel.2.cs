/*
 * Holds the designer notices and the pop-up state behind the notifications control. AddNotice
 * subscribes to each notice's NoticeRemoved event, so a notice that removes itself drops out of
 * the list through RemoveNotice, which unsubscribes again. Notices is a plain List that is never
 * replaced, so views learn of changes only from the "Notices" and "IsNoticesVisible" notifications
 * raised on each add and each successful remove. DismissNotices removes every notice at once.
 */
using Infragistics.Controls.Primitives;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views
{
    public class DesignerNotificationControlViewModel : ViewModelBase
    {
        #region Members

        bool _popUpVisible;
        bool _isFloatingNotification;
        /// <summary>
        /// This is readonly and created at construction, so Notices always returns this same
        /// instance.
        /// </summary>
        readonly List<DesignerNoticeViewModel> _notices = new List<DesignerNoticeViewModel>();

        #endregion // Members

        #region Constructors

        public DesignerNotificationControlViewModel()
        {
            this.DismissNotices = new DelegateCommand(this.OnDismissNotices);
        }

        #endregion // Constructors

        #region Properties

        public bool IsNoticesVisible
        {
            get
            {
                return _notices != null && _notices.Any();
            }
        }

        public bool IsFloatingNotification
        {
            get
            {
                return _isFloatingNotification;
            }
            set
            {
                this.SetValue(ref _isFloatingNotification, value, "IsFloatingNotification");
            }
        }

        public bool PopUpVisible
        {
            get
            {
                return _popUpVisible;
            }
            set
            {
                // ShowHideLinkTitle is derived from PopUpVisible. It is raised only when SetValue
                // returns true, so setting an unchanged value sends no notifications.
                if (this.SetValue(ref _popUpVisible, value, "PopUpVisible"))
                    base.RaisePropertyChanged("ShowHideLinkTitle");
            }
        }

        public string ShowHideLinkTitle
        {
            get
            {
                if (this.PopUpVisible)
                    return "Hide";

                return "Show Me";
            }
        }

        public List<DesignerNoticeViewModel> Notices
        {
            get { return _notices; }
        }

        #region DismissNotices

        DelegateCommand _dismissNotices;
        /// <summary>
        /// The setter raises no change notification. The constructor sets the value once, so
        /// bindings read it only at that point.
        /// </summary>
        public DelegateCommand DismissNotices
        {
            get { return _dismissNotices; }
            set
            {
                if (_dismissNotices != value)
                {
                    _dismissNotices = value;
                }
            }
        }

        #endregion // DismissNotices

        #endregion // Properties

        #region Methods

        /// <summary>
        /// There is no duplicate check. Adding the same notice twice stores it twice and subscribes
        /// the handler twice.
        /// </summary>
        public void AddNotice(DesignerNoticeViewModel notice)
        {
            _notices.Add(notice);
            notice.NoticeRemoved += OnNoticeRemoved;
            this.RaisePropertyChanged("Notices", "IsNoticesVisible");
        }

        /// <summary>
        /// List.Remove drops only the first occurrence. It returns false when the notice is absent,
        /// and then nothing is unsubscribed or raised.
        /// </summary>
        public bool RemoveNotice(DesignerNoticeViewModel notice)
        {
            if (_notices.Remove(notice))
            {
                notice.NoticeRemoved -= OnNoticeRemoved;
                this.RaisePropertyChanged("Notices", "IsNoticesVisible");
                return true;
            }

            return false;
        }
        #endregion // Methods

        #region Commands

        void OnDismissNotices()
        {
            // we need to make a new copy of the list since removing the item will
            // update the collection
            var notices = _notices.ToList();
            // Each RemoveNotice call detaches its handler. With three notices, this makes three
            // removals and three pairs of notifications, and no notice events reach this view
            // model afterwards.
            notices.ForEach(n => this.RemoveNotice(n));
        }

        #endregion // Commands

        #region Event Handlers

        /// <summary>
        /// The sender must be a DesignerNoticeViewModel. If it was already removed, RemoveNotice
        /// returns false and nothing happens.
        /// </summary>
        void OnNoticeRemoved(object sender, EventArgs e)
        {
            this.RemoveNotice((DesignerNoticeViewModel)sender);
        }

        #endregion // Event Handlers
    }
}
