/*
 * Items control that splits its items into one large first item, a block of side items and an
 * overflow list, which its template shows through two visual states. Whenever the items change,
 * the three groups are recomputed from the current item positions, capped at MaxItems.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Shell.Controls
{
  /// <summary>
  /// Control that represents a visual preview of images in a ScreenpartLibrary.
  /// </summary>
  [TemplateVisualState(GroupName = "ShowStates", Name = "ShowFirst")]
  [TemplateVisualState(GroupName = "ShowStates", Name = "ShowAll")]
  public class ScreenpartLibraryImagesPreview : ItemsControl
  {
    /// <summary>
    /// Identifies the BigImageColumns dependency property.
    /// </summary>
    public static readonly DependencyProperty BigImageColumnsProperty = DependencyProperty.Register("BigImageColumns", typeof (int), typeof (ScreenpartLibraryImagesPreview), new PropertyMetadata(2));

    /// <summary>
    /// Identifies the MaxItems dependency property.
    /// </summary>
    public static readonly DependencyProperty MaxItemsProperty = DependencyProperty.Register("MaxItems", typeof (int), typeof (ScreenpartLibraryImagesPreview), new PropertyMetadata(13));

    /// <summary>
    /// ShareUri and the three item groups below have private setters, so from outside they can only
    /// be read.
    /// </summary>
    public static readonly DependencyProperty ShareUriProperty = DependencyProperty.Register("ShareUri", typeof (string), typeof (ScreenpartLibraryImagesPreview), null);

    public static readonly DependencyProperty FirstItemProperty = DependencyProperty.Register("FirstItem", typeof (object), typeof (ScreenpartLibraryImagesPreview), null);

    public static readonly DependencyProperty SideItemsProperty = DependencyProperty.Register("SideItems", typeof (IEnumerable<object>), typeof (ScreenpartLibraryImagesPreview), null);

    public static readonly DependencyProperty MoreItemsProperty = DependencyProperty.Register("MoreItems", typeof (IEnumerable<object>), typeof (ScreenpartLibraryImagesPreview), null);

    public int BigImageColumns
    {
      get { return (int) GetValue(BigImageColumnsProperty); }
      set { SetValue(BigImageColumnsProperty, value); }
    }

    public object FirstItem
    {
      get { return GetValue(FirstItemProperty); }
      private set { SetValue(FirstItemProperty, value); }
    }

    public IEnumerable<object> SideItems
    {
      get { return (IEnumerable<object>) GetValue(SideItemsProperty); }
      private set { SetValue(SideItemsProperty, value); }
    }

    public IEnumerable<object> MoreItems
    {
      get { return (IEnumerable<object>) GetValue(MoreItemsProperty); }
      private set { SetValue(MoreItemsProperty, value); }
    }

    public string ShareUri
    {
      get { return (string) GetValue(ShareUriProperty); }
      private set { SetValue(ShareUriProperty, value); }
    }

    public int MaxItems
    {
      get { return (int) GetValue(MaxItemsProperty); }
      private set { SetValue(MaxItemsProperty, value); }
    }

    /// <summary>
    /// With the defaults (2 columns, 13 max) and 20 items, the list is cut to 13. FirstItem is
    /// index 0, SideItems are indices 1 to 4 (2×2), and MoreItems are indices 5 to 12.
    /// </summary>
    protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      base.OnItemsChanged(e);
      IEnumerable<object> items = Items.Cast<object>();
      if (Items.Count > MaxItems)
      {
        items = items.Take(MaxItems);
      }
      FirstItem = items.FirstOrDefault();
      // Positions come from IndexOf on the full Items list, so an object that appears twice is
      // always placed by its first position.
      SideItems = items.Where(it => Items.IndexOf(it) > 0 && Items.IndexOf(it) <= (BigImageColumns * BigImageColumns));
      MoreItems = items.Where(it => Items.IndexOf(it) > (BigImageColumns * BigImageColumns));
    }
  }
}
