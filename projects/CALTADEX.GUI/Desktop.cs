/*
 * Routes page display through the visual tree. The extension methods climb from a starting element
 * to the nearest IDesktop and pass along the nearest ancestor marked UseSecondary as the AfterPage
 * argument. The Desktop property links an element to another element, and both searches jump into
 * that element's tree, which lets content such as popups reach the desktop they came from. Close
 * stores the desktop in LastDesktop so that FindDesktop can still resolve it once the page has
 * left the tree. AttachAutoHidePopupsHandler closes open popups on outside clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Collections.Generic;
using System.Collections;

namespace CALTADEX.GUI
{
	public interface IDesktop
	{
		void Close(UIElement Page);
        void Show(UIElement AfterPage, UIElement Page);
        void Show(UIElement AfterPage, UIElement Page, Action OnComplete);
        void ShowOnTop(UIElement AfterPage, UIElement Page);
        void ShowModal(UIElement AfterPage, UIElement Page, Action OnComplete);
        void ShowException(UIElement AfterPage, Exception Exception, Action OnComplete);
	}

	public static class Desktop
	{
		/// <summary>
		/// An element set to true becomes the AfterPage that FindSecondaryDesktopPage returns for
		/// everything below it.
		/// </summary>
		public static readonly DependencyProperty UseSecondaryProperty =
			DependencyProperty.RegisterAttached("UseSecondary", typeof(bool), typeof(UIElement), new PropertyMetadata(false, (Obj, Args) =>
			{
			}));

		public static void SetUseSecondary(UIElement element, bool value)
		{
			element.SetValue(UseSecondaryProperty, value);
		}

		public static bool GetUseSecondary(UIElement element)
		{
			return (bool)element.GetValue(UseSecondaryProperty);
		}

		/// <summary>
		/// Close reads this property from the page itself, so it must be set on any page that is
		/// closed.
		/// </summary>
		public static readonly DependencyProperty CurrentDesktopProperty =
			DependencyProperty.RegisterAttached("CurrentDesktop", typeof(IDesktop), typeof(UIElement), new PropertyMetadata(null, (Obj, Args) =>
			{
			}));

		public static void SetCurrentDesktop(UIElement element, IDesktop value)
		{
			element.SetValue(CurrentDesktopProperty, value);
		}

		public static IDesktop GetCurrentDesktop(UIElement element)
		{
			return (IDesktop)element.GetValue(CurrentDesktopProperty);
		}

        public static double TrackThickness = 4;

        public static void ShowException(this FrameworkElement CurrentLocation, Exception Exception, Action OnComplete)
        {
            // Without a location or a desktop, the exception text goes to a MessageBox, and
            // OnComplete runs right after the box is dismissed.
            if (CurrentLocation == null)
            {
                MessageBox.Show(Exception.ToString());
                if (OnComplete != null)
                    OnComplete();
                return;
            }

            // This search checks ancestors only. It ignores both the element itself and Desktop
            // links, unlike the FindDesktop used by the other Show methods.
            IDesktop Desktop = CurrentLocation.FindParentOfType<IDesktop>();
            if (Desktop == null)
            {
                MessageBox.Show(Exception.ToString());
                if (OnComplete != null)
                    OnComplete();
                return;
            }

            Desktop.ShowException(FindSecondaryDesktopPage(CurrentLocation), Exception, OnComplete);
        }

        public static void ShowException(this FrameworkElement CurrentLocation, Exception Exception)
        {
            ShowException(CurrentLocation, Exception, null);
        }

        public static void ShowModal(this FrameworkElement CurrentLocation, Page Page, Action OnComplete)
        {
            FindDesktop(CurrentLocation).ShowModal(FindSecondaryDesktopPage(CurrentLocation), Page, OnComplete);
        }

        public static void Show(this FrameworkElement CurrentLocation, Page Page)
        {
            FindDesktop(CurrentLocation).Show(FindSecondaryDesktopPage(CurrentLocation), Page);
        }

        public static void ShowOnTop(this FrameworkElement CurrentLocation, Page Page)
        {
            // Passes null as AfterPage instead of the secondary page found for the other Show
            // calls.
            FindDesktop(CurrentLocation).Show(null, Page);
        }

        public static void Show(this FrameworkElement CurrentLocation, Page Page, Action OnComplete)
        {
            FindDesktop(CurrentLocation).Show(FindSecondaryDesktopPage(CurrentLocation), Page, OnComplete);
        }

		public static void Close(this UIElement Page)
		{
			// The found desktop is saved on the page before closing. If the page is later shown
			// from outside any desktop tree, FindDesktop falls back to this value. The desktop
			// that actually closes the page is taken from CurrentDesktop.
			Page.SetLastDesktop(Page.FindDesktop());
		    GetCurrentDesktop(Page).Close(Page);
		}

		public static void SetLastDesktop(this UIElement Elem, IDesktop Desktop)
		{
			Elem.SetValue(LastDesktopProperty, Desktop);
		}

		public static IDesktop GetLastDesktop(this UIElement Elem)
		{
			return Elem.GetValue(LastDesktopProperty) as IDesktop;
		}

		/// <summary>
		/// Registered with Register instead of RegisterAttached, but set on arbitrary UIElements
		/// through the helpers above.
		/// </summary>
		public static readonly DependencyProperty LastDesktopProperty =
			DependencyProperty.Register("LastDesktop", typeof(IDesktop), typeof(UIElement), new PropertyMetadata(null, (Obj, Args) =>
			{
			}));

		public static void SetDesktop(this UIElement Elem, UIElement Desktop)
		{
			Elem.SetValue(DesktopProperty, Desktop);
		}

		public static UIElement GetDesktop(this UIElement Elem)
		{
			return Elem.GetValue(DesktopProperty) as UIElement;
		}

		public static readonly DependencyProperty DesktopProperty =
			DependencyProperty.Register("Desktop", typeof(UIElement), typeof(UIElement), new PropertyMetadata(null, (Obj, Args) =>
			{
			}));

		public static IDesktop FindDesktop(this UIElement Elem)
		{
			// The element itself is tested first. When an element carries a Desktop link, the
			// search restarts from the linked element instead of continuing to climb.
			for (UIElement Current = Elem; Current != null; Current = VisualTreeHelper.GetParent(Current) as UIElement)
			{
				if (Current is IDesktop)
					return Current as IDesktop;
                if (Current.GetDesktop() != null)
                    return Current.GetDesktop().FindDesktop();
			}
            // Used only when the climb finds neither an IDesktop nor a Desktop link.
            return GetLastDesktop(Elem);
		}

        public static UIElement FindSecondaryDesktopPage(this UIElement Elem)
        {
            // Same climb and link-following as FindDesktop. It returns null when no element is
            // marked UseSecondary.
            for (UIElement Current = Elem; Current != null; Current = VisualTreeHelper.GetParent(Current) as UIElement)
            {
                if (GetUseSecondary(Current))
                    return Current;
                if (Current.GetDesktop() != null)
                    return FindSecondaryDesktopPage(Current.GetDesktop());
            }
            return null;
        }

        public static void AttachAutoHidePopupsHandler()
        {
            // The final true argument makes the handler run even for clicks that other handlers
            // have already marked handled.
            Application.Current.RootVisual.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler((Sender, Args) =>
            {
                IEnumerable<UIElement> Hits = VisualTreeHelper.FindElementsInHostCoordinates(Args.GetPosition(Application.Current.RootVisual), Application.Current.RootVisual);

                foreach (Popup Popup in VisualTreeHelper.GetOpenPopups())
                {
                    UIElement Desktop = Popup.Child.GetDesktop();

                    bool hit = false;
                    // A popup stays open when the click hit its child or its linked Desktop
                    // element. Any other click closes it.
                    foreach (UIElement Hit in Hits)
                        if (Hit == Popup.Child || Hit == Desktop)
                            hit = true;

                    if (!hit)
                    {
                        Popup.IsOpen = false;
                    }
                }
            }), true);
        }
	}
}
