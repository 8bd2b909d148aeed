/*
 * Hosts a caller-supplied element in a child window sized around it and exposes the window through
 * the promotion dialog interface. The static factory builds the window, measures and adds the
 * content, and returns it unopened; callers then show it through the interface. When the window
 * opens it takes keyboard focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.Promotion
{
    public partial class PromotionDialog : ExtendedChildWindow, IPromotionDialog
    {
        public PromotionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the window and loads the content in one step, so the window already has its final
        /// size before anyone shows it.
        /// </summary>
        public static PromotionDialog CreateDialog(FrameworkElement content)
        {
            PromotionDialog dialog = new PromotionDialog();
            dialog.SetContent(content);
            return dialog;
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            // Runs after the base opening logic so the window is already open when it takes focus.
            Focus();
        }

        void SetContent(FrameworkElement content)
        {
            // Measuring with unbounded space yields the content's natural size, which is read from
            // DesiredSize just below.
            content.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // Adds a 20-unit margin to each dimension; for example, content measuring 300 by 200
            // gives a 320 by 220 window.
            Width = content.DesiredSize.Width + 20;
            Height = content.DesiredSize.Height + 20;
            LayoutRoot.Children.Add(content);
        }

        #region IPromotionDialog Members
        void IPromotionDialog.Show()
        {
            Show();
        }
        #endregion
    }
}
