namespace Infragistics.Prototypes.Shell.Shares
{
    using Infragistics.Prototypes.Extensions;

    /// <summary>
    /// ConnectionViewModel
    /// </summary>
    public class ConnectionViewModel : ViewModelBase
    {
        private ConnectionStatus _connectionStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionViewModel" /> class.
        /// </summary>
        /// <param name="showErrorsAsDialogs">if set to <c>true</c> [show errors as dialogs].</param>
        /// <param name="showConnectedStatus">if set to <c>true</c> [show connected status].</param>
        public ConnectionViewModel(bool showErrorsAsDialogs, bool showConnectedStatus)
        {
			// The status starts at Initial, so IsConnecting is false until the status becomes
			// Connecting.
			this.Status = ConnectionStatus.Initial;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connecting.
        /// </summary>
        /// <value><c>true</c> if this instance is connecting; otherwise, <c>false</c>.</value>
        public bool IsConnecting
        {
            get { return this.Status == ConnectionStatus.Connecting; }
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public ConnectionStatus Status
        {
            get
            {
                return this._connectionStatus;
            }

            set
            {
                // IsConnecting is derived from Status, so both change notifications are raised
                // together.
                this.SetValue(ref this._connectionStatus, value, "Status", "IsConnecting");
            }
        }
    }
}
