// Stands in for Silverlight's System.Windows.Controls.HyperlinkButton (a button that navigates to a URI).
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Navigation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Controls")]

namespace System.Windows.Controls
{
    public class HyperlinkButton : ButtonBase
    {
        public static readonly DependencyProperty NavigateUriProperty =
            DependencyProperty.Register("NavigateUri", typeof(Uri), typeof(HyperlinkButton), new PropertyMetadata(null));

        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.Register("TargetName", typeof(string), typeof(HyperlinkButton), new PropertyMetadata(null));

        public Uri NavigateUri
        {
            get { return (Uri)GetValue(NavigateUriProperty); }
            set { SetValue(NavigateUriProperty, value); }
        }

        public string TargetName
        {
            get { return (string)GetValue(TargetNameProperty); }
            set { SetValue(TargetNameProperty, value); }
        }

        /// <summary>Raises Click, then opens an absolute NavigateUri in the system's browser (as Silverlight opened it in
        /// the browser) or navigates the enclosing frame to a relative one.</summary>
        protected override void OnClick()
        {
            base.OnClick();
            var uri = NavigateUri;
            if (uri == null) return;
            if (uri.IsAbsoluteUri)
            {
                Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                return;
            }
            var navigation = NavigationService.GetNavigationService(this);
            if (navigation != null) navigation.Navigate(uri);
        }
    }
}
