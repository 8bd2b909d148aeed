/*
 * Code-behind for a toolbox user control that holds a tab control. It can switch the selected tab
 * to the screen parts item on request, and once the control is loaded it fills in the
 * multiselection tip with the platform's modifier key.
 */
using Infragistics.Prototypes.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ViewDesignerToolboxContentWithScreenParts : UserControl
    {
        public ViewDesignerToolboxContentWithScreenParts()
        {
            this.InitializeComponent();
            this.Loaded += OnLoad;
        }

        /// <summary>
        /// Plain auto-property with no change notification, and nothing in this class reads it.
        /// </summary>
        public object InnerDataContext { get; set; }

        public void SelectScreenParts()
        {
            this.TabControl.SelectedItem = this.ScreenPartsItem;
        }
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // The key name passed into the localized tip text is "⌘" when EnvironmentHelper
            // reports a Mac and "CTRL" otherwise.
            this.MultiselectionTip.Text = SR.ToolboxScreenpartCategoriesTipDescriptionBottom(EnvironmentHelper.IsMac ? "⌘" : "CTRL");
        }
    }
}
