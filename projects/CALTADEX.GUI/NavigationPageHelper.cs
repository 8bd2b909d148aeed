/*
 * Lets a page carry a callback, stored as an attached property, to run when it is navigated to.
 * Navigate runs that callback for a page and then for the chain of modal pages stacked on it.
 */
using System.Windows.Controls;
using System.Windows;
using System;

namespace CALTADEX.GUI
{
    public static class NavigationPageHelper
    {
        /// <summary>
        /// Attached property registered with Page as its owner, defaulting to null.
        /// </summary>
        public static readonly DependencyProperty OnNavigatedTo = DependencyProperty.RegisterAttached(
            "OnNavigatedTo",
            typeof(Action),
            typeof(Page), 
            new PropertyMetadata(null, null));

        public static void SetOnNavigatedTo(this Page Page, Action OnNavigated)
        {
            Page.SetValue(OnNavigatedTo, OnNavigated);
        }

        public static void Navigate(this Page Page)
        {
            // The page's own callback runs first; a page without one is skipped.
            Action OnNavigated = Page.GetValue(OnNavigatedTo) as Action;
            if (OnNavigated != null)
            {
                OnNavigated();
            }

            // Recurses into the modal page stored through ShowModalOnPageHelper.ModalPage, so
            // nested modal pages are notified from the outermost inward.
            Page ModalPage = Page.GetValue(ShowModalOnPageHelper.ModalPage) as Page;
            if (ModalPage != null)
            {
                Navigate(ModalPage);
            }
        }

    }
}
