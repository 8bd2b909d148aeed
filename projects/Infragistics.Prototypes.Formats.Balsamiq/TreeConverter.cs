/*
 * Builds a tree's items from Balsamiq text, one line per item. GetTreeItem splits each line into
 * an indent (the column where an icon symbol is found), the symbol and the text. AddTreeItems
 * turns rising and falling indents into nesting using two parallel stacks: item collections, and
 * the indents of the parents that own them. Each symbol is mapped through IconList to an icon
 * catalog entry, and icons are coloured from "foreground". The tree's background and foreground
 * come from "color" and "foreground".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Balsamiq File Name: "com.balsamiq.mockups::Tree"
    /// </summary>
    internal class TreeConverter : BalsamiqControlConverter
    {
        private Tree _tree;
        /// <summary>
        /// Both fields are set in ConvertAndAssign before AddTreeItems, which reads them.
        /// </summary>
        private BalsamiqControlProperties _properties;

        /// <summary>
        /// Built anew on each access. Order matters: at a given column, GetTreeItem takes the first
        /// key in this list that matches, so "[-]" is tried before "-". "_" means no icon.
        /// </summary>
        private List<KeyValuePair<string, string>> IconList
        {
            get
            {
                List<KeyValuePair<string, string>> iconList = new List<KeyValuePair<string, string>>();

                iconList.Add(new KeyValuePair<string, string>("f", "Folder"));
                iconList.Add(new KeyValuePair<string, string>("F", "Folder Open"));
                iconList.Add(new KeyValuePair<string, string>("[+]", "Squared Plus"));
                iconList.Add(new KeyValuePair<string, string>("[-]", "Squared Minus"));
                iconList.Add(new KeyValuePair<string, string>("[x]", "Check"));
                iconList.Add(new KeyValuePair<string, string>("[-]", "Squared Minus"));
                iconList.Add(new KeyValuePair<string, string>("[ ]", "Square"));
                iconList.Add(new KeyValuePair<string, string>(">", "Right Fill Triangle"));
                iconList.Add(new KeyValuePair<string, string>("v", "Down Fill Triangle"));
                iconList.Add(new KeyValuePair<string, string>("-", "Document"));
                iconList.Add(new KeyValuePair<string, string>("_", "None"));

                return iconList;
            }
        }

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            Tree tree = targetObject as Tree;

            _tree = tree;
            _properties = properties;

            AddTreeItems();

            // Colours are applied after the items are added.
            new BalsamiqColorConverter().ConvertAndAssign(tree, Tree.BackgroundProperty, "color", properties["color"]);
            new BalsamiqColorConverter().ConvertAndAssign(tree, Tree.ForegroundProperty, "foreground", properties["foreground"]);
        }

        private void AddTreeItems()
        {
            Stack<DataCollection<TreeItem>> treeItemsStack = new Stack<DataCollection<TreeItem>>();
            TreeItem parentTreeItem = null;
            treeItemsStack.Push(_tree.Items);
            Stack<int> parentIndentStack = new Stack<int>();
            int currentIndentLevel = 0;

            foreach (Tuple<int, string, string> treeItem in GetTreeItems().Select(GetTreeItem))
            {
                // Symbols always come from IconList or the "-" fallback, so First finds a match.
                IconCatalogEntry catalogEntry = treeItem.Item2 == "_" ? null : IconCatalog.GetDictionaryInstance()[IconList.First(x => x.Key == treeItem.Item2).Value];

                TreeItem catalogTreeItem = new TreeItem()
                {
                    Text = treeItem.Item3.StartsWith(" ") ? treeItem.Item3.Substring(1) : treeItem.Item3,
                    Icon = catalogEntry == null ? null : new Icon() { CatalogId = catalogEntry.Name }
                };

                if (catalogTreeItem.Icon != null)
                {
                    new BalsamiqColorConverter().ConvertAndAssign(catalogTreeItem.Icon, Icon.ColorProperty, "color", _properties["foreground"]);    
                }

                // Trace of "f A", " - B", "- C": A goes to the root. B is deeper (1 > 0), so A's
                // children and indent 0 are pushed, and B goes under A. C is at 0, so the entry
                // with indent 0 is popped and C goes back to the root.
                if (currentIndentLevel < treeItem.Item1)
                {
                    // With no previous item (an indented first line), the item stays at the
                    // current level.
                    if (parentTreeItem != null)
                    {
                        treeItemsStack.Push(parentTreeItem.Children);
                        parentIndentStack.Push(currentIndentLevel);
                    }
                }
                else if (currentIndentLevel > treeItem.Item1)
                    while (parentIndentStack.Count > 0 && parentIndentStack.Peek() >= treeItem.Item1)
                    {
                        parentIndentStack.Pop();
                        treeItemsStack.Pop();
                    }

                treeItemsStack.Peek().Add(catalogTreeItem);

                parentTreeItem = catalogTreeItem;
                currentIndentLevel = treeItem.Item1;
            }
        }

        IEnumerable<string> GetTreeItems()
        {
            return _properties.GetSplitText('\n');
        }

        /// <summary>
        /// Scans columns from the left, skipping whitespace, and at each column tries every symbol
        /// in IconList order. A symbol only matches if at least one character follows it. The first
        /// non-whitespace column without a match ends the scan. For example, "  f Docs" gives (2,
        /// "f", " Docs").
        /// </summary>
        Tuple<int, string, string> GetTreeItem(string item)
        {
            for (int i = 0; i < item.Length; i++)
            {
                foreach (string symbol in IconList.Select(x => x.Key))
                {
                    if (i + symbol.Length < item.Length)
                    {
                        if (item.Substring(i, symbol.Length) == symbol)
                            return new Tuple<int, string, string>(i, symbol, item.Substring(i + symbol.Length));
                    }
                }
                if (!char.IsWhiteSpace(item[i]))
                    break;
            }

            // Without a symbol, the line gets indent 0 and the "-" icon, and its first character
            // is dropped; "Hello" gives "ello".
            return new Tuple<int, string, string>(0, "-", item.Substring(1));
        }
    }
}
