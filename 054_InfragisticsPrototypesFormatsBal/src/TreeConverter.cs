/*
 * Builds a tree from Balsamiq's newline-separated text, where the marker on each line picks an
 * icon and its column sets the depth. GetTreeItem parses each line into (column, marker, text).
 * AddTreeItems turns column changes into nesting through a stack of child collections and colors
 * each icon with "foreground". After the items are added, the tree's background and foreground are
 * set from "color" and "foreground".
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
  internal class TreeConverter : BalsamiqControlConverter
  {
    #region Private Properties
    /// <summary>
    /// Rebuilt on every access. Keys are tried in list order, so "[-]" is matched before the single
    /// "-", and a repeated key resolves to its first entry through First.
    /// </summary>
    private List<KeyValuePair<string, string>> IconList
    {
      get
      {
        var iconList = new List<KeyValuePair<string, string>>();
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
    #endregion

    #region Private Fields
    private Tree _tree;
    private BalsamiqControlProperties _properties;
    #endregion

    #region Public Methods
    public override void ConvertAndAssign(Model.Views.Control targetObject, BalsamiqControlProperties properties)
    {
      var tree = targetObject as Tree;

      this._tree = tree;
      this._properties = properties;

      this.AddTreeItems();
      new BalsamiqColorConverter().ConvertAndAssign(tree, Tree.BackgroundProperty, "color", properties["color"]);
      new BalsamiqColorConverter().ConvertAndAssign(tree, Tree.ForegroundProperty, "foreground", properties["foreground"]);
    }
    #endregion

    #region Private Methods
    private void AddTreeItems()
    {
      var stack = new Stack<DataCollection<TreeItem>>();
      TreeItem treeItem = null;
      stack.Push(this._tree.Items);
      var parentLevels = new Stack<int>();

      var current = 0;

      foreach (var xx in this.GetTreeItems().Select(this.GetTreeItem))
      {
        // The "_" marker means no icon; any other marker's name is looked up in the icon catalog.
        var iconEntry = xx.Item2 == "_" ? null : IconCatalog.GetDictionaryInstance()[this.IconList.First(x => x.Key == xx.Item2).Value];

        // One leading space after the marker is dropped from the text.
        var item = new TreeItem
        {
          Text = xx.Item3.StartsWith(" ") ? xx.Item3.Substring(1) : xx.Item3,
          Icon = iconEntry == null ? null : new Icon {CatalogId = iconEntry.Name}
        };

        if (item.Icon != null)
        {
          new BalsamiqColorConverter().ConvertAndAssign(item.Icon, Icon.ColorProperty, "color",
            this._properties["foreground"]);
        }

        // Any deeper marker column nests one level under the previous item, and a shallower column
        // pops every level whose parent sits at that column or deeper. With no previous item the
        // entry stays at the root.
        if (current < xx.Item1)
        {
          // A jump of several columns still nests only one level, under the previous item.
          if (treeItem != null)
          {
            stack.Push(treeItem.Children);
            parentLevels.Push(current);
          }
        }
        else if (current > xx.Item1)
        {
          // Example: lines at columns 0, 1, 0 put A at the root and B under A, pushing level 0. C
          // then pops level 0 and goes back to the root.
          while (parentLevels.Count > 0 && parentLevels.Peek() >= xx.Item1)
          {
            parentLevels.Pop();
            stack.Pop();
          }
        }
        // An equal column adds the item as a sibling in the current collection.
        stack.Peek().Add(item);
        treeItem = item;
        current = xx.Item1;
      }
    }

    private IEnumerable<string> GetTreeItems()
    {
      return this._properties.GetSplitText('\n');
    }

    private Tuple<int, string, string> GetTreeItem(string item)
    {
      // Columns are scanned left to right up to the first non-space character, and the marker must be followed by at least one
      // character. Example: "  f Docs" gives (2, "f", " Docs").
      for (var i = 0; i < item.Length; i++)
      {
        foreach (var j in this.IconList.Select(x => x.Key))
        {
          // Matching is case-sensitive and letter markers count too, so "vendor" is read as marker
          // "v" with text "endor".
          if (i + j.Length < item.Length && item.Substring(i, j.Length) == j)
          {
            return new Tuple<int, string, string>(i, j, item.Substring(i + j.Length));
          }
        }
        if (!char.IsWhiteSpace(item[i]))
        {
          break;
        }
      }
      // A line without a marker gets the document marker at column 0 and loses its first
      // character: "Docs" gives (0, "-", "ocs"), and an empty line makes Substring(1) throw.
      return new Tuple<int, string, string>(0, "-", item.Substring(1));
    }
    #endregion
  }
}
