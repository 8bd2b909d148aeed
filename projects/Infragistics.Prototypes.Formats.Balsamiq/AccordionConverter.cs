/*
 * Turns an accordion's text into shapes, a label per section and a list of the selected section's
 * rows, inside the target Group. ConvertAndAssign stores the group, its bounds, the properties and
 * the parsed "selectedIndex" in fields that the helper methods share. It then calls LoadItems,
 * AddRectangle and AddLines in that order. LoadItems must run first because every later step reads
 * _accordionItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;

using If = Infragistics;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using System.Windows.Media;
using System.Windows;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class AccordionConverter : BalsamiqControlConverter
    {
        private const int SectionHeight = 28;
        private const int LinesThickness = 1;
        private const int NestedListBoxMargin = 10;
        private const int TextMarginInSection = 5;

        private Group _group;
        private Bounds _groupBounds;
        private BalsamiqControlProperties _properties;
        private int _selectedIndex;
        private List<BalsamiqAccordionItem> _accordionItems = new List<BalsamiqAccordionItem>();

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            // The target must be a Group; any other control type leaves _group null, and the next
            // line then throws.
            _group = targetObject as Group;
            _groupBounds = _group.GetBounds();
            _properties = properties;
            // The index counts raw text rows, nested rows included, not sections.
            _selectedIndex = int.Parse(_properties["selectedIndex"]);
            LoadItems();

            AddRectangle();
            AddLines();
        }

        private void AddRectangle()
        {
            var rectangle = new Rectangle()
            {
                Thickness = new Thickness(LinesThickness)
            };
            rectangle.SetBounds(Bounds.Create(0, 0, _groupBounds.Width, _groupBounds.Height));
            _group.Children.Add(rectangle);
        }

        private void AddLines()
        {
            // Sections up to and including the selected one stack down from the top; later ones
            // stack up from the bottom, leaving room for the panel. With no selection, every
            // section stacks from the top.
            BalsamiqAccordionItem selectedItem = _accordionItems.FirstOrDefault(i => i.IsSelected);
            foreach (BalsamiqAccordionItem item in _accordionItems)
            {
                AddAccordionItem(item, selectedItem == null || item.Index <= selectedItem.Index);
            }

            AddSelectedItemPanel();
        }

        private void AddSelectedItemPanel()
        {
            BalsamiqAccordionItem selectedItem = _accordionItems.FirstOrDefault(i => i.IsSelected);
            if (selectedItem != null)
            {
                var itemsListBox = new ListBox();
                itemsListBox.BorderThickness = new Thickness(0);
                foreach (BalsamiqAccordionItem innerItemModel in selectedItem.Items)
                {
                    var item = new Item();
                    item.Text = new MarkupRemover().RemoveAll(innerItemModel.Text.Substring(1).Trim());
                    itemsListBox.Items.Add(item);

                    if (innerItemModel.IsSelected)
                    {
                        itemsListBox.SelectItem(item);
                    }
                }

                if (itemsListBox.Items.Count > 0)
                {
                    // Example with a 200x200 group, 4 sections and section 1 selected: top =
                    // 28*2+1 = 57, width = 200-10-2 = 188, height = 200-4*28-1 = 87.
                    Bounds panelBounds = Bounds.Create(11, (SectionHeight * (selectedItem.Index + 1)) + LinesThickness, _groupBounds.Width - NestedListBoxMargin - (LinesThickness * 2), _groupBounds.Height - (_accordionItems.Count * SectionHeight) - LinesThickness);
                    itemsListBox.SetBounds(panelBounds);
                    _group.Children.Add(itemsListBox);
                }
            }
        }

        private void AddAccordionItem(BalsamiqAccordionItem item, bool beforeSelected)
        {
            // Example: height 200, 4 sections, section 3 after the selection gives 200-(4-3)*28 =
            // 172; section 1 before it gives 28.
            var yMargin = beforeSelected ? (SectionHeight * item.Index) : _groupBounds.Height - ((_accordionItems.Count - item.Index) * SectionHeight);
            var separator = new Line() { Thickness = LinesThickness };
            // Top-stacked sections get their separator under the header, bottom-stacked ones above
            // it.
            separator.SetBounds(Bounds.Create(0, yMargin + (beforeSelected ? SectionHeight : 0), _groupBounds.Width, LinesThickness));
            separator.StartPoint = new Model.Views.Controls.Shapes.Point() { X = 0 };
            separator.Segments.Add(new Segment() { EndPoint = new Model.Views.Controls.Shapes.Point { X = _groupBounds.Width } });
            _group.Children.Add(separator);

            if (item.IsSelected)
            {
                Rectangle rectangle = new Rectangle() { Background = Color.FromArgb(255, 149, 188, 242), Thickness = new Thickness(0) };
                // The highlight is inset one pixel so the outline and separator stay visible.
                rectangle.SetBounds(Bounds.Create(1, yMargin + 1, _groupBounds.Width - 2, SectionHeight - LinesThickness));
                _group.Children.Add(rectangle);
            }

            var label = new Label() { Text = new MarkupRemover().RemoveAll(item.Text) };
            label.SetBounds(Bounds.CreateAutoSize(TextMarginInSection, yMargin + LinesThickness + TextMarginInSection, 0, 0));
            _group.Children.Add(label);
        }

        private void LoadItems()
        {
            var currentItem = new BalsamiqAccordionItem();
            _accordionItems = new List<BalsamiqAccordionItem>();
            // Rows starting with "-" nest under the last top-level row; any other row opens a new
            // section whose Index is its position among sections.
            var text = _properties.GetSplitText('\n');
            for (int i = 0; i < text.Length; i++)
            {
                string row = text[i];
                if (row.StartsWith("-"))
                {
                    // A selected nested row also marks its parent section selected, so the panel
                    // shows that section.
                    if (_selectedIndex == i)
                    {
                        currentItem.IsSelected = true;
                    }

                    currentItem.Items.Add(new BalsamiqAccordionItem { Text = row, IsSelected = _selectedIndex == i, });
                    // When the first row is nested, a placeholder section is added and that row is
                    // dropped. Later nested rows then join the placeholder.
                    if (_accordionItems.Count == 0)
                    {
                        currentItem.Text = "ERROR: the 1st row must be top-level";
                        currentItem.Items.RemoveAt(0);
                        _accordionItems.Add(currentItem);
                    }
                }
                else
                {
                    currentItem = new BalsamiqAccordionItem { Text = row, IsSelected = _selectedIndex == i, Index = _accordionItems.Count };
                    _accordionItems.Add(currentItem);
                }
            }
        }

        /// <summary>
        /// Used both for sections and their nested rows; only sections get an Index.
        /// </summary>
        public class BalsamiqAccordionItem
        {
            public BalsamiqAccordionItem()
            {
                this.Items = new List<BalsamiqAccordionItem>();
            }

            public string Text { get; set; }
            public bool IsSelected { get; set; }
            public int Index { get; set; }
            public List<BalsamiqAccordionItem> Items { get; set; }
        }
    }
}
