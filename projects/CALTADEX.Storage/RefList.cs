/*
 * Builds, in code, a list editor for references: a row of command buttons above a DataGrid that
 * shows each item's PublicName. The List dependency property feeds the grid. The add command opens
 * a chooser for a new instance of the list's element type and appends it if it is not already
 * present. The delete command asks for confirmation and removes the selected EntityRef. After each
 * change the grid's ItemsSource is reset to force a reload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Windows.Media;
using CALTADEX.Data;
using CALTADEX.GUI;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Collections;

namespace CALTADEX.Storage
{
  public class RefList: UserControl
  {
    #region List

    /// <summary>
    /// A new value that is not an IList reaches the grid as null. When List is bound, the header of
    /// column 0, the PublicName column added by the constructor, becomes the text GetDescription
    /// returns for that binding.
    /// </summary>
    public static readonly DependencyProperty ListProperty = DependencyProperty.Register("List", typeof(IList), typeof(RefList), new PropertyMetadata(null, (Obj, Args) => 
      {
        (Obj as RefList).ContentGrid.ItemsSource = Args.NewValue as IList;
        BindingExpression BindingExpression = (Obj as RefList).GetBindingExpression(ListProperty);
        if (BindingExpression != null)
        {
          (Obj as RefList).ContentGrid.Columns[0].Header = BindingExpression.GetDescription();
        }
      }));

    #endregion



    #region Construct and destruct

    private Grid LayoutGrid = new Grid();
    private DataGrid ContentGrid = new DataGrid();

    private StackPanel Commands = new StackPanel() { Orientation = Orientation.Horizontal };

    private void AddCommand(ImageSource Img, string Text, Action Act)
    {
      var ButtonContent = new StackPanel()
      {
        Orientation = Orientation.Horizontal
      };

      ButtonContent.Children.Add(new Image()
      {
        Source = Img
      });

      ButtonContent.Children.Add(new TextBlock()
      {
        Text = Text
      });

      var Button = new Button()
      {
        Content = ButtonContent,
        Style = System.Windows.Application.Current.Resources["CommandButtonStyle"] as Style
      };

      Button.Click += (Sender, Args) =>
      {
        Act();
      };

      Commands.Children.Add(Button);
    }

    public RefList()
      : base()
    {
      VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
      HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

      LayoutGrid.ColumnDefinitions.Add(new ColumnDefinition() { });
      // Three rows: auto height for the commands, a 4-pixel gap, and the rest for the grid.
      LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
      LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(4, GridUnitType.Pixel) });
      LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

      LayoutGrid.Children.Add(Commands);
      Grid.SetRow(Commands, 0);
      Grid.SetColumn(Commands, 0);

      MakeCommands(); // После присваивания Grid.Row

      // Only columns added explicitly, here or through Columns, are shown.
      ContentGrid.AutoGenerateColumns = false;

      LayoutGrid.Children.Add(ContentGrid);
      Grid.SetRow(ContentGrid, 2);
      Grid.SetColumn(ContentGrid, 0);

      Content = LayoutGrid;

      // Read-only name column with star width, so it fills the space other columns leave.
      ContentGrid.Columns.Add(new DataGridTextColumn() { Binding = new Binding("PublicName"), IsReadOnly = true, Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
    }

    /// <summary>
    /// Takes the first generic argument of the list's runtime type, for example EntityRef for a
    /// List&lt;EntityRef&gt;. A non-generic list yields no arguments, and the index then throws.
    /// </summary>
    private Type GetListType()
    {
      return ContentGrid.ItemsSource.GetType().GetGenericArguments()[0];
    }

    private void MakeCommands()
    {
      // Clearing first keeps a repeated call from duplicating the buttons.
      Commands.Children.Clear();

      AddCommand(System.Windows.Application.Current.Resources["AddEntity"] as ImageSource, "Добавить", () =>
      {
        // The element type must be a DataRef with a public parameterless constructor for
        // CreateInstance and the cast to succeed.
        var DR = (DataRef)Activator.CreateInstance(GetListType());
        Storage.Forms.Choose(DR, this, () =>
        {
          // The chosen reference is added only if the list's own equality check does not find it
          // already.
          if (List.IndexOf(DR) < 0)
          {
            List.Add(DR);
            // Setting ItemsSource to null and back forces the grid to reload the items, so the
            // grid shows the change even when the list raises no
            // notifications.
            IList L = List;
            ContentGrid.ItemsSource = null;
            ContentGrid.ItemsSource = L;
          } // if
        });
      });

      // Delete button: the image only, with empty text.
      AddCommand(System.Windows.Application.Current.Resources["Cancel"] as ImageSource, "", () =>
      {
        // Does nothing when no row is selected.
        if (CurrentElement != null)
        {
          MessageBoxResult R = MessageBox.Show("Удалить " + CurrentElement + " ?", "Удаление элемента", MessageBoxButton.OKCancel);
          if (R == MessageBoxResult.OK)
          {
            List.Remove(CurrentElement);
            IList L = List;
            ContentGrid.ItemsSource = null;
            ContentGrid.ItemsSource = L;
          }
        }
      });
    }
    #endregion

    /// <summary>
    /// Exposes the grid's column collection so callers can add columns next to PublicName.
    /// </summary>
    public ObservableCollection<DataGridColumn> Columns { get { return ContentGrid.Columns; } }

    /// <summary>
    /// Returns null without a selection; a selected item that is not an EntityRef makes the cast
    /// throw.
    /// </summary>
    public EntityRef CurrentElement
    {
      get
      {
        if (ContentGrid.SelectedItem == null) return null;
        return (EntityRef)ContentGrid.SelectedItem;
      }
    }

    public IList List
    {
      get { return (IList)GetValue(ListProperty); }
      set { SetValue(ListProperty, value); }
    }
  }
}
