using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Converters;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// View model for a notification dialog. The dialog is closed through the Close command, and
	/// IsClosed shows whether that has happened.
	/// </summary>
	public class NotificationDialogViewModel : ViewModelBase
	{
        private DelegateCommand _onClose;
        private bool _isClosed;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationDialogViewModel"/> class.
        /// </summary>
        public NotificationDialogViewModel()
        {
            _isClosed = false;
            // The command calls the virtual OnClose, so an override changes what closing does.
            _onClose = new DelegateCommand(this.OnClose);
        }

        /// <summary>
        /// Gets the is closed.
        /// </summary>
        /// <value>The is closed.</value>
        public bool IsClosed
        {
            get { return _isClosed; }
            // The setter is private, so only this class can change it. The string must match the
            // property name.
            private set { this.SetValue(ref _isClosed, value, "IsClosed"); }
        }

        #region Close Command
        /// <summary>
        /// Gets or sets the close.
        /// </summary>
        /// <value>The close.</value>
        public DelegateCommand Close
        {
            get { return _onClose; }
            // Giving this a different command stops it from calling OnClose, so IsClosed is no
            // longer set.
            set { this.SetValue(ref _onClose, value, "Close"); }
        }
        /// <summary>
        /// Called when [close].
        /// </summary>
        protected virtual void OnClose()
        {
            // Nothing here sets IsClosed back to false, so it changes only from open to closed.
            IsClosed = true;
        }
        #endregion
    }
}
