/*
 * Exposes whether PDF export is available, so the share menu item's template can show or hide that
 * option. The flag is read from Features once, in the constructor, and changes afterwards only if
 * SupportsPdf is set directly.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Controls
{
    public class ShareContextMenuItemContent : Control
    {
        public static readonly DependencyProperty SupportsPdfProperty =
            DependencyProperty.Register(
                "SupportsPdf", typeof (bool), typeof (ShareContextMenuItemContent), new PropertyMetadata(false));

        public ShareContextMenuItemContent()
        {
            DefaultStyleKey = typeof(ShareContextMenuItemContent);

            SupportsPdf = Features.SupportsPdfExporting();
        }

        public bool SupportsPdf
        {
            get { return (bool)GetValue(SupportsPdfProperty); }
            set { SetValue(SupportsPdfProperty, value); }
        }
    }
}
