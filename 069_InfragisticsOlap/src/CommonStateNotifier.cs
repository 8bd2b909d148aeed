using System;

namespace Infragistics.Olap
{
    public class CommonStateNotifierEventArgs<TState> : EventArgs
    {
        public CommonStateNotifierEventArgs(TState state)
        {
            this.State = state;
        }

        public TState State { get; private set; }
    }

    /// <summary>
    /// Shares one state value among listeners. Changing State raises nothing by itself; listeners
    /// are told only when Notify is called.
    /// </summary>
    public class CommonStateNotifier<TState>
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonStateNotifier&lt;TState&gt;"/> class.
        /// </summary>
        public CommonStateNotifier()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonStateNotifier&lt;TState&gt;"/> class.
        /// </summary>
        /// <param name="state">The initial state of the instance.</param>
        public CommonStateNotifier(TState state)
        {
            this.State = state;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Notifies all listeners about changed common state.
        /// </summary>
        public void Notify(object sender)
        {
            if (this.OnNotify != null)
                this.OnNotify(sender, new CommonStateNotifierEventArgs<TState>(this.State));
        }

        /// <summary>
        /// Occurs when the common state change was notified.
        /// </summary>
        public event EventHandler<CommonStateNotifierEventArgs<TState>> OnNotify;
        #endregion

        #region Properties

        public TState State { get; set; }

        #endregion

    }

}
