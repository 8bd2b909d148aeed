/*
 * Fills a tab control from Balsamiq properties: tab headers come from the text, an index selects
 * one tab, and a borderStyle of "none" makes the control borderless and transparent.
 */
using System;
using Infragistics.Prototypes.Model.Views.Controls;
using Control = Infragistics.Prototypes.Model.Views.Control;
using Tabs = Infragistics.Prototypes.Model.Views.Controls.Tabs;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class TabBarConverter : BalsamiqControlConverter
    {
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            var tab = targetObject as Tabs;

            AddTabs(tab, properties.ControlType, properties.Text);
            SetSelectedIndex(tab, properties["selectedIndex"]);

            // Any other border style leaves the border and background as they were.
            if (properties["borderStyle"] == "none")
            {
                tab.BorderThickness = 0;
                tab.Background = System.Windows.Media.Colors.Transparent;
            }
        }

        private void AddTabs(Tabs tab, string controlType, string tabTexts)
        {
            // Only the "com.balsamiq.mockups::TabBar" type lists its tabs separated by commas. Any
            // other control type puts one tab on each line.
            var separator = controlType == "com.balsamiq.mockups::TabBar" ? ',' : '\n';

            foreach (var item in tabTexts.Split(separator))
            {
                // Each header is trimmed before markup is removed, so the spaces around commas in
                // "Home, Profile" do not reach the headers.
                tab.Items.Add(new Model.Views.Controls.TabItem() { Header = new MarkupRemover().RemoveAll(item.Trim()) });
            }
        }

        private void SetSelectedIndex(Tabs tab, string selectedIndex)
        {
            // "selectedIndex" must parse as an integer. A negative value, or one at or beyond the
            // tab count, selects nothing.
            var selectedItemIndex = int.Parse(selectedIndex, System.Globalization.CultureInfo.InvariantCulture);
            if (selectedItemIndex >= 0 && selectedItemIndex < tab.Items.Count)
            {
                tab.SelectItem(tab.Items[selectedItemIndex]);
            }
        }
    }
}
