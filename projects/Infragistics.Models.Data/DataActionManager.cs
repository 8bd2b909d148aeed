/*
 * Holds a static, process-wide list of action listeners and passes begin and end notifications to
 * each registered listener, in the order they were registered.
 */
namespace Infragistics.Models.Data
{
    using System.Collections.Generic;

    public static class DataActionManager
    {
        private static readonly List<IDataActionListener> _Listeners = new List<IDataActionListener>();

        public static bool HasListeners
        {
            get { return _Listeners.Count > 0; }
        }

        /// <summary>
        /// Registers an action listener with the system.
        /// </summary>
        public static void RegisterListener(IDataActionListener listener)
        {
            // Duplicates are not checked, so a listener registered twice is notified twice per
            // call.
            _Listeners.Add(listener);
        }


        /// <summary>
        /// Unregisters an action listener from the system.
        /// </summary>
        public static void UnregisterListener(IDataActionListener listener)
        {
            // Only the first matching entry is removed, so a listener added twice stays registered
            // once; removing an unknown listener does nothing.
            _Listeners.Remove(listener);
        }

        internal static void NotifyBeginInvoke(DataObject obj, DataAction action, object[] args)
        {
            // The count is read again on every pass, so a listener added during notification is
            // also called in the same pass.
            for (int i = 0; i < _Listeners.Count; i++)
                _Listeners[i].BeginInvoke(obj, action, args);
        }

        internal static void NotifyEndInvoke(DataObject obj, DataAction action, object[] args)
        {
            for (int i = 0; i < _Listeners.Count; i++)
                _Listeners[i].EndInvoke(obj, action, args);
        }
    }
}
