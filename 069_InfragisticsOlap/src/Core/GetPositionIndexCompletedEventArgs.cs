using System.ComponentModel;

namespace Infragistics.Olap.Core
{
    /// <summary>
    /// Returns the position index result in async mode.
    /// </summary>
    public class GetPositionIndexCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="positionIndex">The position index.</param>
        /// <param name="error">The error.</param>
        /// <param name="cancelled">If true the operation was cancelled.</param>
        /// <param name="userState">The user state.</param>
        public GetPositionIndexCompletedEventArgs(int positionIndex, System.Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            this.PositionIndex = positionIndex;
        }

        /// <summary>
        /// The position index.
        /// </summary>
        public int PositionIndex
        {
            get;
            private set;
        }
    }
}
