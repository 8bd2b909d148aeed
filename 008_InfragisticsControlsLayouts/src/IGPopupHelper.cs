namespace Infragistics.Controls.Layouts
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Windows.Media;
    using Infragistics;

    internal static class IGPopupHelper
    {
        /// <summary>
        /// This marks the popups opened here, so closing a window closes only these popups and
        /// leaves others that are open in it.
        /// </summary>
        private static readonly DependencyProperty IsOurPopupProperty =
            DependencyProperty.RegisterAttached("IsOurPopupProperty", typeof(bool), typeof(IGPopupHelper), new PropertyMetadata(KnownBoxes.FalseBox));

        internal static void OpenPopup(Popup p, UIElement windowAssociatedElement)
        {
            if (null != windowAssociatedElement)
            {
                // In design mode the popup is never opened.
                if (DesignerProperties.GetIsInDesignMode((DependencyObject)windowAssociatedElement))
                    return;

                // reassociate the popup with the window of the element that invoked it since the window 
                // is used as the popup's placement target when running out of the browser.
                if (!p.IsOpen && Application.Current.IsRunningOutOfBrowser)
                {
                    Window parentWindow = Window.GetWindow(windowAssociatedElement);
                    if (null != parentWindow)
                    {
                        // we need to close our popups when a non-modal window closes if we
                        // want to mimic the behavior of XamMenu
                        parentWindow.Closing -= new System.EventHandler<ClosingEventArgs>(OnWindowWithPopupClosing);
                        // Removing the handler before adding it keeps exactly one subscription per
                        // window, however many popups are opened in it.
                        parentWindow.Closing += new System.EventHandler<ClosingEventArgs>(OnWindowWithPopupClosing);

                        p.SetValue(IsOurPopupProperty, KnownBoxes.TrueBox);
                        p.SetWindow(parentWindow);
                    }
                }
            }

            // The popup is opened whether or not a window was found or an element was supplied.
            p.IsOpen = true;
        }

        internal static void ClosePopup(Popup popup)
        {
            if (popup.IsOpen)
                popup.IsOpen = false;
        }

        private static void OnWindowWithPopupClosing(object sender, ClosingEventArgs e)
        {
            // If another handler cancelled the close, the window stays open and so do its popups.
            if (e.Cancel)
                return; // we're being cancelled so don't close our popup

            Window window = sender as Window;

            // if this is the main window probably not so safe to close it
            if (Application.Current.MainWindow == window)
                return;

            // The open popups are copied first because closing them changes the set of open
            // popups.
            List<Popup> openPopups = new List<Popup>(VisualTreeHelper.GetOpenPopups(window));

            for (int i = 0, count = openPopups.Count; i < count; i++)
            {
                Popup popup = openPopups[i];

                // Popups opened without this helper keep their state.
                if (false != (bool)popup.GetValue(IsOurPopupProperty))
                    popup.IsOpen = false;
            }
        }

    }
}
