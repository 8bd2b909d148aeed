/*
 * Declares a host for pages: showing a page or an exception against a primary page, some forms
 * taking a completion callback, and closing a page.
 */
using System;
using System.Windows;

namespace CALTADEX.GUI
{
    public interface IDesktop
    {
        void ShowException(UIElement PrimaryPage, Exception Exception, Action OnComplete);
        void ShowModal(UIElement PrimaryPage, UIElement Page, Action OnComplete);
        void Show(UIElement PrimaryPage, UIElement Page);
        void Show(UIElement PrimaryPage, UIElement Page, Action OnComplete);
        void Close(UIElement Page);
    }
}
