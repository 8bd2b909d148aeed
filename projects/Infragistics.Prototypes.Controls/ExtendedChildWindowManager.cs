/*
 * Keeps a process-wide list of loaded ExtendedChildWindow instances in load order, created lazily
 * under a lock the first time Instance is read. When a window is removed, focus moves to the most
 * recently added window still in the list, if there is one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Controls
{
    public sealed class ExtendedChildWindowManager
    {
        private List<ExtendedChildWindow> _activeDialogs;

        private ExtendedChildWindowManager()
        {
            _activeDialogs = new List<ExtendedChildWindow>();
        }

        private static readonly object _Padlock = new object();

        private static ExtendedChildWindowManager _Instance;


        public static ExtendedChildWindowManager Instance
        {
            get
            {
                lock (_Padlock)
                {
                    if (_Instance == null)
                    {
                        _Instance = new ExtendedChildWindowManager();
                    }
                }

                return _Instance;
            }
        }

        public void AddDialog(ExtendedChildWindow dialog)
        {
            _activeDialogs.Add(dialog);
        }

        public void RemoveDialog(ExtendedChildWindow dialog)
        {
            // Removing a window that is not in the list changes nothing, but the last remaining
            // window is still focused.
            _activeDialogs.Remove(dialog);
            FocusLastDialog();
        }

        private void FocusLastDialog()
        {
            var lastDialog = _activeDialogs.LastOrDefault();
            if (lastDialog != null)
            {
                lastDialog.Focus();
            }
        }
    }
}
