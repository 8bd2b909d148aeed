/*
 * A tab control that keeps one page per tab in PagesGrid and one TabHeader per page in
 * HeadersPanel, with both lists in the same order. Clicking a header shows its page and closing it
 * removes the page. Pages declared as XAML content go straight into Pages, so their headers are
 * only built on Loaded. Headers sit in a horizontal strip or a vertical column, chosen by
 * TabsPlacement or the page count. After any change to pages or selection, the layout, splitter
 * shapes and the visibility of nested secondary Tabs (one per primary page) are recomputed.
 */
namespace CALTADEX.GUI
{
    [System.Windows.Markup.ContentProperty("Pages")]
  public partial class Tabs : System.Windows.Controls.UserControl
  {
    public Tabs()
    {
      InitializeComponent();
      // Loaded is where headers for pages added through the ContentProperty get created, because
      // adding to Pages directly does not create a header.
      this.Loaded += this.Tabs_Loaded;
    }

    #region HeaderText Attached property
    /// <summary>
    /// NewHeader reads this value once, when it builds a header, and the change callback does
    /// nothing. Changing it later leaves an existing header's text as it is until the headers are
    /// rebuilt.
    /// </summary>
    public static readonly System.Windows.DependencyProperty HeaderTextProperty = System.Windows.DependencyProperty.RegisterAttached(
        "HeaderText",
        typeof(string),
        typeof(System.Windows.UIElement), 
        new System.Windows.PropertyMetadata(null, (System.Windows.DependencyObject Obj, System.Windows.DependencyPropertyChangedEventArgs Args) =>
        {
        }));

    /// <summary>
    /// Sets the HeaderText property that is used to designate headers for pages added to the Children collection
    /// </summary>
    /// <param name="element">The element to set HeaderText on.</param>
    /// <param name="value">Sets the HeaderText attached property.</param>
    public static void SetHeaderText(System.Windows.UIElement element, string value)
    {
      element.SetValue(Tabs.HeaderTextProperty, value);
    }

    /// <summary>
    /// Gets the HeaderText property.
    /// </summary>
    /// <param name="element">The element that was passed into the Children collection.</param>
    /// <returns>The HeaderText attached property</returns>
    public static string GetHeaderText(System.Windows.UIElement element)
    {
      return (string)element.GetValue(Tabs.HeaderTextProperty);
    }
    #endregion

    /// <summary>
    /// Maps a primary page to the nested Tabs that holds its secondary pages. AddPage(PrimaryPage,
    /// Page) creates an entry on first use, and RemovePage drops it together with its primary page.
    /// </summary>
    private System.Collections.Generic.Dictionary<System.Windows.UIElement, Tabs> SecondaryTabs = new System.Collections.Generic.Dictionary<System.Windows.UIElement, Tabs>();

    /// <summary>
    /// The header's Tag holds the page, which is how other methods get from a header back to its
    /// page. The click and close handlers capture the page itself, not an index, so they stay
    /// correct after other pages are removed.
    /// </summary>
    private System.Windows.UIElement NewHeader(System.Windows.UIElement Page)
    {
      var Header = new TabHeader()
      {
        Content = GetHeaderText(Page),
        Tag = Page
      };

      Header.OnClick += () => this.ActivatePage(Page);

      Header.OnClose += () => this.RemovePage(Page);

      return Header;
    }

    /// <summary>
    /// The new headers start unselected, so a caller that needs the selection kept must restore it
    /// afterwards, as Tabs_Loaded does.
    /// </summary>
    private void UpdateHeaders()
    {
      this.HeadersPanel.Children.Clear();
      foreach (System.Windows.UIElement Page in this.Pages)
      {
        this.HeadersPanel.Children.Add(NewHeader(Page));
      }
    }

    /// <summary>
    /// Set by the parent on nested instances. It makes SetVertical stretch the headers and splitter
    /// over two rows and keep the horizontal splitter visible.
    /// </summary>
    private bool _IsSecondary = false;
    public bool IsSecondary
    {
      get { return _IsSecondary; }
      set { this._IsSecondary = value; }
    }

    /// <summary>
    /// Pages and HeadersPanel.Children are kept index-aligned, and RemovePage depends on that by
    /// removing the same index from both.
    /// </summary>
    public System.Windows.Controls.UIElementCollection Pages { get { return this.PagesGrid.Children; } }
    public System.Windows.Controls.UIElementCollection LeftItems { get { return this.LeftPanel.Children; } }
    public System.Windows.Controls.UIElementCollection RightItems { get { return this.RightPanel.Children; } }
    public System.Windows.Controls.UIElementCollection DesktopItems { get { return this.DesktopGrid.Children; } }

    public enum HeadersPlacement
    {
      Auto,
      Horizontal,
      Vertical
    }

    /// <summary>
    /// Read only by UpdateHeadersPosition, so changing it has no effect until a page is added or
    /// removed or the control loads.
    /// </summary>
    private HeadersPlacement _TabsPlacement = HeadersPlacement.Auto;
    public HeadersPlacement TabsPlacement
    {
      get { return this._TabsPlacement; }
      set { this._TabsPlacement = value; }
    }

    /// <summary>
    /// Squares the splitter corner that touches the first header while that header is selected, so
    /// the tab and the splitter join. CornerRadius runs top-left, top-right, bottom-right,
    /// bottom-left, so (0,0,0,2) squares only the top-left corner. The horizontal case is skipped
    /// when LeftItems holds anything, because the headers then do not start at the corner. With no
    /// headers, the pages area and the splitter for the current orientation are collapsed.
    /// </summary>
    private void UpdateSplitters()
    {
      if (this.HeadersPanel.Orientation == System.Windows.Controls.Orientation.Vertical)
      {
        if (this.HeadersPanel.Children.Count > 0)
        {
          // Every HeadersPanel child is assumed to be a TabHeader.
          if ((this.HeadersPanel.Children[0] as TabHeader).Selected)
          {
            this.VerticalSplitter.CornerRadius = new System.Windows.CornerRadius(0, 0, 0, 2);
          }
          else
          {
            this.VerticalSplitter.CornerRadius = new System.Windows.CornerRadius(2, 0, 0, 2);
          }
        }
        if (this.IsSecondary)
        {
          this.HorizontalSplitter.CornerRadius = new System.Windows.CornerRadius(0, 2, 0, 0);
        }
      }

      if (this.HeadersPanel.Orientation == System.Windows.Controls.Orientation.Horizontal)
      {
        if (this.LeftItems.Count == 0)
        {
          if (this.HeadersPanel.Children.Count > 0)
          {
            if ((this.HeadersPanel.Children[0] as TabHeader).Selected)
            {
              this.HorizontalSplitter.CornerRadius = new System.Windows.CornerRadius(0, 2, 0, 0);
            }
            else
            {
              this.HorizontalSplitter.CornerRadius = new System.Windows.CornerRadius(2, 2, 0, 0);
            }
          }
        }
      }

      if (this.HeadersPanel.Children.Count == 0)
      {
        this.PagesGrid.Visibility = System.Windows.Visibility.Collapsed;
        if (this.HeadersPanel.Orientation == System.Windows.Controls.Orientation.Vertical)
        {
          this.VerticalSplitter.Visibility = System.Windows.Visibility.Collapsed;
        }
        if (this.HeadersPanel.Orientation == System.Windows.Controls.Orientation.Horizontal)
        {
          this.HorizontalSplitter.Visibility = System.Windows.Visibility.Collapsed;
        }

      }
      else
      {
        this.PagesGrid.Visibility = System.Windows.Visibility.Visible;
        if (this.HeadersPanel.Orientation == System.Windows.Controls.Orientation.Vertical)
        {
          this.VerticalSplitter.Visibility = System.Windows.Visibility.Visible;
        }
        if (this.HeadersPanel.Orientation == System.Windows.Controls.Orientation.Horizontal)
        {
          this.HorizontalSplitter.Visibility = System.Windows.Visibility.Visible;
        }
      }
    }
    /// <summary>
    /// Moves the header panel out of HeaderGrid into LayoutRoot, where it becomes a column to the
    /// left of the pages.
    /// </summary>
    private void SetVertical()
    {
      if (this.HeaderGrid.Children.Contains(this.HeadersPanel))
      {
        this.HeaderGrid.Children.Remove(this.HeadersPanel);
        this.LayoutRoot.Children.Add(this.HeadersPanel);
      }

      this.HeadersPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
      System.Windows.Controls.Grid.SetColumn(this.HeadersPanel, 0);
      System.Windows.Controls.Grid.SetRow(this.HeadersPanel, 2);

      this.VerticalSplitter.Visibility = System.Windows.Visibility.Visible;
      if (this.IsSecondary)
      {
        this.HorizontalSplitter.Visibility = System.Windows.Visibility.Visible;

        // In a secondary instance the header column and the vertical splitter span rows 1 and 2.
        System.Windows.Controls.Grid.SetRow(this.HeadersPanel, 1);
        System.Windows.Controls.Grid.SetRowSpan(this.HeadersPanel, 2);
        System.Windows.Controls.Grid.SetRow(this.VerticalSplitter, 1);
        System.Windows.Controls.Grid.SetRowSpan(this.VerticalSplitter, 2);
      }
      else
      {
        this.HorizontalSplitter.Visibility = System.Windows.Visibility.Collapsed;
      }

      // Restyles every header with the application-level TabHeaderVertical style.
      var _TabHeaderVertical = System.Windows.Application.Current.Resources["TabHeaderVertical"] as System.Windows.Style;
      foreach (var Header in this.HeadersPanel.Children)
      {
        (Header as TabHeader).Style = _TabHeaderVertical;
      }
    }
    /// <summary>
    /// Moves the header panel back into HeaderGrid. Resetting the row span to 1 undoes the two-row
    /// span that SetVertical gives secondary instances.
    /// </summary>
    private void SetHorizontal()
    {
      if (this.LayoutRoot.Children.Contains(this.HeadersPanel))
      {
        this.LayoutRoot.Children.Remove(this.HeadersPanel);
        this.HeaderGrid.Children.Add(this.HeadersPanel);
      }

      this.HeadersPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
      System.Windows.Controls.Grid.SetColumn(this.HeadersPanel, 1);
      System.Windows.Controls.Grid.SetRow(this.HeadersPanel, 0);
      System.Windows.Controls.Grid.SetRowSpan(this.HeadersPanel, 1);

      this.VerticalSplitter.Visibility = System.Windows.Visibility.Collapsed;
      this.HorizontalSplitter.Visibility = System.Windows.Visibility.Visible;

      var _TabHeaderHorizontal = System.Windows.Application.Current.Resources["TabHeaderHorizontal"] as System.Windows.Style;
      foreach (var Header in this.HeadersPanel.Children)
      {
        // The style is assigned only when it differs, so headers that already have it are not
        // restyled.
        if ((Header as TabHeader).Style != _TabHeaderHorizontal)
          (Header as TabHeader).Style = _TabHeaderHorizontal;
      }
    }

    private void UpdateHeadersPosition()
    {
      switch (this.TabsPlacement)
      {
        case HeadersPlacement.Vertical:
          this.SetVertical();
          break;
        case HeadersPlacement.Horizontal:
          this.SetHorizontal();
          break;
        case HeadersPlacement.Auto:
          // Auto puts up to three pages in a horizontal strip; a fourth page switches to a
          // vertical column.
          if ((this.Pages.Count <= 3))
          {
            this.SetHorizontal();
          }
          else
          {
            this.SetVertical();
          }
          break;
      }

      // These run after the orientation is chosen, because which splitter gets shaped and shown
      // depends on it.
      this.UpdateSplitters();
      this.UpdateSecondaryTabsState();
    }

    /// <summary>
    /// Remembers the selected page through its header's Tag, because UpdateHeaders replaces every
    /// header. If no header was selected, none is selected afterwards.
    /// </summary>
    private void Tabs_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
      System.Windows.UIElement SelectedPage = null;
      foreach (var Header in this.HeadersPanel.Children)
      {
        if ((Header as TabHeader).Selected)
          SelectedPage = (Header as TabHeader).Tag as System.Windows.UIElement;
      }
      this.UpdateHeaders();
      foreach (var Header in this.HeadersPanel.Children)
      {
        (Header as TabHeader).Selected = SelectedPage != null && (Header as TabHeader).Tag == SelectedPage;
      }
      this.UpdateHeadersPosition();
    }

    /// <summary>
    /// The new page always becomes the active one.
    /// </summary>
    public void AddPage(System.Windows.UIElement Page)
    {
      // Every page that is a FrameworkElement gets a uniform 4-unit margin.
      if (Page is System.Windows.FrameworkElement)
      {
        (Page as System.Windows.FrameworkElement).Margin = new System.Windows.Thickness(4);
      }
      this.Pages.Add(Page);

      this.HeadersPanel.Children.Add(NewHeader(Page));

      // Activation of the first page is queued on the dispatcher and layout is run again
      // afterwards. Later pages are activated at once.
      if (this.HeadersPanel.Children.Count == 1)
      {
        this.Dispatcher.BeginInvoke(() =>
        {
          this.ActivatePage(Page);
          this.UpdateHeadersPosition();
        });
      }
      else
      {
        this.ActivatePage(Page);
      }

      this.UpdateHeadersPosition();
    }

    /// <summary>
    /// A page not found here is passed on to every secondary Tabs, and their visibility is then
    /// refreshed.
    /// </summary>
    public void RemovePage(System.Windows.UIElement Page)
    {
      var index = this.Pages.IndexOf(Page);
      if (index < 0)
      {
        foreach (var SecondaryTab in SecondaryTabs.Values)
        {
          SecondaryTab.RemovePage(Page);
        }
        this.UpdateSecondaryTabsState();
      }
      else
      {
        this.Pages.RemoveAt(index);
        this.HeadersPanel.Children.RemoveAt(index);

        if (SecondaryTabs.ContainsKey(Page))
        {
          this.SecondaryTabsGrid.Children.Remove(SecondaryTabs[Page]);
          SecondaryTabs.Remove(Page);
        }
        // Picks the page that moved into the removed slot, or the new last page if the removed one
        // was last. With A,B,C, removing C activates B and removing B activates C. Removing the
        // only page activates nothing. A neighbour is activated even when the removed page was not
        // the active one.
        if (index >= this.HeadersPanel.Children.Count)
        {
          if (this.HeadersPanel.Children.Count > 0)
          {
            index = this.HeadersPanel.Children.Count - 1;
          }
        }
        if (index < this.HeadersPanel.Children.Count)
        {
          this.ActivatePage((this.HeadersPanel.Children[index] as TabHeader).Tag as System.Windows.UIElement);
        }
        this.UpdateHeadersPosition();
      }
    }

    /// <summary>
    /// Shows only ActivePage and collapses every other page. Each activation of a NavigationPage is
    /// also passed to NavigationPageHelper.Navigate. Headers are matched by reference through Tag.
    /// If ActivePage is not one of Pages, all pages are collapsed and no header is selected.
    /// </summary>
    public void ActivatePage(System.Windows.UIElement ActivePage)
    {
      foreach (System.Windows.UIElement Page in this.Pages)
      {
        if (Page == ActivePage)
        {
          Page.Visibility = System.Windows.Visibility.Visible;
          if (Page is System.Windows.Navigation.NavigationPage)
          {
            NavigationPageHelper.Navigate((System.Windows.Navigation.NavigationPage)Page);
          }
        }
        else
        {
          Page.Visibility = System.Windows.Visibility.Collapsed;
        }
      }

      foreach (var Header in this.HeadersPanel.Children)
      {
        var _Header = Header as TabHeader;
        if (_Header.Tag == ActivePage)
        {
          _Header.Selected = true;
        }
        else
        {
          _Header.Selected = false;
        }
      }

      this.UpdateSplitters();
      this.UpdateSecondaryTabsState();
    }

    /// <summary>
    /// A secondary Tabs is shown only when its primary page's header is selected and it holds at
    /// least one page. The shared grid is visible only if at least one secondary was shown.
    /// </summary>
    private void UpdateSecondaryTabsState()
    {
      var SecondaryTabCount = 0;
      foreach (var Header in this.HeadersPanel.Children)
      {
        var _Header = Header as TabHeader;
        Tabs _SecondaryTab = null;
        this.SecondaryTabs.TryGetValue(_Header.Tag as System.Windows.UIElement, out _SecondaryTab);
        if (_Header.Selected)
        {
          if (_SecondaryTab != null)
          {
            if (_SecondaryTab.Pages.Count > 0)
            {
              _SecondaryTab.Visibility = System.Windows.Visibility.Visible;
              SecondaryTabCount++;
            }
            else
            {
              _SecondaryTab.Visibility = System.Windows.Visibility.Collapsed;
            }
          }
        }
        else
        {
          if (_SecondaryTab != null)
          {
            _SecondaryTab.Visibility = System.Windows.Visibility.Collapsed;
          }
        }
      }
      this.SecondaryTabsGrid.Visibility = (SecondaryTabCount > 0) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
    }

    /// <summary>
    /// A null PrimaryPage makes this the plain AddPage. Otherwise Page goes into the secondary Tabs
    /// for PrimaryPage, which is created and marked secondary the first time it is needed.
    /// </summary>
    public void AddPage(System.Windows.UIElement PrimaryPage, System.Windows.UIElement Page)
    {
      if (PrimaryPage == null)
      {
        this.AddPage(Page);
      }
      else
      {
        Desktop.SetDesktop(Page, PrimaryPage);
        Tabs _SecondaryTab = null;
        if (!this.SecondaryTabs.TryGetValue(PrimaryPage, out _SecondaryTab))
        {
          _SecondaryTab = new Tabs();
          _SecondaryTab.IsSecondary = true;
          this.SecondaryTabs.Add(PrimaryPage, _SecondaryTab);
          this.SecondaryTabsGrid.Children.Add(_SecondaryTab);
        }
        _SecondaryTab.AddPage(Page);
        this.UpdateSecondaryTabsState();
      }
    }

    /// <summary>
    /// If no secondary Tabs exists yet for PrimaryPage, the call does nothing.
    /// </summary>
    public void ActivatePage(System.Windows.UIElement PrimaryPage, System.Windows.UIElement ActivePage)
    {
      if (PrimaryPage == null)
      {
        this.ActivatePage(ActivePage);
      }
      else
      {
        Tabs _SecondaryTab = null;
        if (this.SecondaryTabs.TryGetValue(PrimaryPage, out _SecondaryTab))
        {
          _SecondaryTab.ActivatePage(ActivePage);
          this.UpdateSecondaryTabsState();
        }
      }
    }

    /// <summary>
    /// In horizontal layout, shifts the header strip so it starts at the left edge of the pages
    /// area. OffsetX is the pages area's X minus the strip's X without its left margin. If the
    /// pages area starts at 30 and the strip at 20, the margin becomes 10 and the corner is
    /// squared. A negative offset is clamped to 0 and leaves a corner radius of 2.
    /// </summary>
    private void PagesGrid_LayoutUpdated(object sender, System.EventArgs e)
    {
      if (this.HeadersPanel.Orientation == System.Windows.Controls.Orientation.Vertical)
        return;
      var HeaderPos = this.HeadersPanel.TransformToVisual(this.LayoutRoot).Transform(new System.Windows.Point(0, 0));
      var OffsetX = this.PagesGrid.TransformToVisual(this.LayoutRoot).Transform(new System.Windows.Point(0, 0)).X - (HeaderPos.X - this.HeadersPanel.Margin.Left);
      var CornerRadius = 2.0;
      if (OffsetX >= 0)
        CornerRadius = 0;
      if (OffsetX < 0)
        OffsetX = 0;
      // Values are written only when they change. Setting them inside LayoutUpdated queues another
      // layout pass, so unconditional writes would keep layout running.
      if (this.HeadersPanel.Margin.Left != OffsetX)
      {
        this.HeadersPanel.Margin = new System.Windows.Thickness(OffsetX, this.HeadersPanel.Margin.Top, this.HeadersPanel.Margin.Right, this.HeadersPanel.Margin.Bottom);
      }
      if (this.HorizontalSplitter.CornerRadius.TopLeft != CornerRadius)
      {
        this.HorizontalSplitter.CornerRadius = new System.Windows.CornerRadius(CornerRadius, this.HorizontalSplitter.CornerRadius.TopRight, this.HorizontalSplitter.CornerRadius.BottomRight, this.HorizontalSplitter.CornerRadius.BottomLeft);
      }
    }
  }
}
