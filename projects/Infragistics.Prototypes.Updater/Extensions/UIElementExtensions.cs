/*
 * Helpers for reaching the UI thread of the running deployment through
 * Deployment.Current.Dispatcher. The RunOnUi overloads run the action at once when there is no
 * dispatcher, or when the caller is already on the UI thread. Otherwise they queue it with
 * BeginInvoke, which returns before the action runs.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;

namespace Infragistics.Prototypes.Updater.Extensions
{
    public static class UIElementExtensions
    {
        /// <summary>
        /// Null until first read, then holds the design-tool flag for the rest of the run.
        /// </summary>
        private static bool? _IsInDesignMode;

        public static bool IsUiThreadAvailable
        {
            get
            {
                return Dispatcher != null;
            }
        }

        public static UIElement RootVisual
        {
            get
            {
                return Application.Current.RootVisual;
            }
        }

        public static bool IsInDesignMode
        {
            get
            {
                if (!_IsInDesignMode.HasValue)
                {
                    _IsInDesignMode = DesignerProperties.IsInDesignTool;
                }
                return _IsInDesignMode.Value;

            }
        }

        public static Dispatcher Dispatcher
        {
            get
            {
                return Deployment.Current.Dispatcher;
            }
        }

        /// <summary>
        /// Setting queueOnNextCycle to true forces BeginInvoke even on the UI thread. For example,
        /// a call from a click handler then runs only after that handler returns. Callers must not
        /// rely on the action having run when RunOnUi returns.
        /// </summary>
        public static void RunOnUi(Action action, bool queueOnNextCycle = false)
        {
            if (IsUiThreadAvailable == false || (Dispatcher.CheckAccess() && queueOnNextCycle == false))
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action);
            }
        }


        public static void RunOnUi<TArg1>(Action<TArg1> action, TArg1 arg1, bool queueOnNextCycle = false)
        {
            if (IsUiThreadAvailable == false || (Dispatcher.CheckAccess() && queueOnNextCycle == false))
            {
                action(arg1);
            }
            else
            {
                Dispatcher.BeginInvoke(action, arg1);
            }
        }


        public static void RunOnUi<TArg1,TArg2>(Action<TArg1,TArg2> action, TArg1 arg1, TArg2 arg2, bool queueOnNextCycle = false)
        {
            if (IsUiThreadAvailable == false || (Dispatcher.CheckAccess() && queueOnNextCycle == false))
            {
                action(arg1,arg2);
            }
            else
            {
                Dispatcher.BeginInvoke(action, arg1, arg2);
            }
        }
    }
}
