/*
 * Fills a tab control from the control's text, then selects the tab named by the selectedIndex
 * property. When the border style is none, it also removes the border and makes the background
 * transparent. Tabs are added before the selection step because the index is checked against the
 * tab count.
 */
using System.Globalization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;


namespace Infragistics.Prototypes.Formats.Balsamiq
{
    class TabBarConverter : BalsamiqControlConverter
    {
        public override void ConvertAndAssign(Infragistics.Prototypes.Model.Views.Control targetObject, BalsamiqControlProperties properties)
        {
            var tab = targetObject as Tabs;
            AddTabs(tab, properties.ControlType, properties.Text);
            SetSelectedIndex(tab, properties["selectedIndex"]);

            if (properties["borderStyle"] == "none")
            {
                tab.BorderThickness = 0;
                tab.Background = Colors.Transparent;
            }
        }

        private void AddTabs(Tabs tab, string controlType, string tabTexts)
        {
            // TabBar controls list their tabs separated by commas, and any other control type uses
            // one tab per line. Each header is trimmed and stripped of markup.
            char tabSeparator = controlType == "com.balsamiq.mockups::TabBar" ? ',' : '\n';
            foreach (var tabText in tabTexts.Split(tabSeparator))
            {
                tab.Items.Add(new TabItem { Header = new MarkupRemover().RemoveAll(tabText.Trim()) });
            }
        }

        private void SetSelectedIndex(Tabs tab, string selectedIndex)
        {
            // Parsed with the invariant culture, and a non-numeric value throws. A negative index,
            // or one at or beyond the tab count, leaves no tab selected.
            int selectedIndexInt = int.Parse(selectedIndex, CultureInfo.InvariantCulture);
            if (selectedIndexInt >= 0 && selectedIndexInt < tab.Items.Count)
            {
                tab.SelectItem(tab.Items[selectedIndexInt]);
            }
        }
    }
}
