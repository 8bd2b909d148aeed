/*
 * Shows the contents of one folder of a hierarchical entity store in a data grid, with a command
 * bar on top and a clickable trail of parent folders below it. Setting CurrentFolder runs Update,
 * which works in three steps: it sends a folder request, pre-caches the returned refs for every
 * column path bound under "Ref.", and then, on the dispatcher, swaps the grid items and rebuilds
 * the trail. Setting CurrentElement instead asks the server for the folder that holds a given
 * element. It writes that folder straight to the field so no second load starts, then selects and
 * scrolls to the element's row. Commands and double-clicks either open forms that call Update when
 * they close or, when the hosting page is choosing, hand the picked ref back to that page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Collections.ObjectModel;

using CALTADEX.Data;
using CALTADEX.GUI;
using Infragistics.Controls.Grids;
using DataGrid = System.Windows.Controls.Sdk.DataGrid;
namespace CALTADEX.Storage
{
    public class EntityGrid :FaultableControl
    {
        private Grid LayoutGrid;
        private DataGrid ContentGrid;
        private StackPanel NavigationPanel;
        public class FolderButton : Button { }
        private StackPanel Commands;

        /// <summary>
        /// Wraps a ref as a grid item, so column bindings use paths that begin with "Ref.".
        /// GetPaths strips that prefix to learn which fields to pre-cache.
        /// </summary>
        public class Row
        {
            public CALTADEX.Data.EntityRef Ref { get; set; }
            public Row(EntityRef Ref) 
            {
                this.Ref = Ref;
            }
        }

        private EntityRef _CurrentFolder;
        /// <summary>
        /// Every assignment, even of the same value, runs a full reload through Update. FindElement
        /// writes the backing field instead, to avoid that reload.
        /// </summary>
        public EntityRef CurrentFolder 
        {
            get { return _CurrentFolder; }
            set 
            {
                _CurrentFolder = value; Update();
            }
        }
        private EntityRef _DefaultFolder;
        /// <summary>
        /// Shown on Loaded when the page has no ref to find, and used by FindElement when the
        /// server returns no parents. Setting it alone reloads nothing.
        /// </summary>
        public EntityRef DefaultFolder
        {
            get { return _DefaultFolder; }
            set { _DefaultFolder = value; }
        }

        /// <summary>
        /// Builds an image-plus-text button styled by the CommandButtonStyle application resource
        /// and appends it to the command bar. The order of calls sets the left-to-right order of
        /// the buttons.
        /// </summary>
        private void AddCommand(ImageSource Img, String Text, Action Act)
        {
            var b = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            b.Children.Add(new Image() { Source = Img });
            b.Children.Add(new TextBlock() { Text = Text });
            var Btn = new Button() { Content = b, Style = Application.Current.Resources["CommandButtonStyle"] as Style };

            Btn.Click += delegate { Act(); };
            Commands.Children.Add(Btn);
        }
        void MakeCommands()
        {

            // Clearing first lets this run both in the constructor and again on Loaded without
            // duplicating buttons. FoldersOnly can only be true once the control sits under a
            // Page.
            Commands.Children.Clear();
            // In folder-pick mode there is a single command. It passes the selected ref to the
            // page through DataList, runs the page's choose step and accepts the page. It does
            // nothing when no row is selected.
            if (FoldersOnly)
            {
                ImageSource img = Application.Current.Resources["AddEntity"] as ImageSource;
                String Text = "Выбрать группу";
                Action Act = delegate
                {
                    if (CurrentElement==null) return;
                    var p= this.FindParentOfType<Page>();
                    DataList.SetChoosedRef(p, CurrentElement);
                    DataList.DoChoose(p);
                    AcceptPage.Do(p);
                };

                this.AddCommand(img, Text, Act);

            }
            else
            {
                ImageSource img = Application.Current.Resources["AddEntity"] as ImageSource;
                String Text = "Создать";
                Action Act = delegate
                {
                    // The new ref comes from the current folder's ref, and the cast expects a
                    // HierarchicalEntityRef. The new ref gets a fresh Id and its data, and its
                    // parent is set to the current folder. The grid reloads when the form closes.
                    var New = (HierarchicalEntityRef)CurrentFolder.NewRef();
                    New.Id = Guid.NewGuid();
                    New.CreateData();
                    New.Parent.CopyFrom(CurrentFolder);
                    Forms.OpenForm(New, this, delegate { this.Update(); });
                };

                this.AddCommand(img, Text, Act);
                ImageSource img1 = Application.Current.Resources["AddFolder"] as ImageSource;
                String Text1 = "";
                Action Act1 = delegate
                {
                    var New = (HierarchicalEntityRef)CurrentFolder.NewRef();
                    New.Id = Guid.NewGuid();
                    New.CreateData();
                    // Same as the create command above, except the new entity is marked as a
                    // folder before its form opens.
                    New.IsFolder = true;
                    New.Parent.CopyFrom(CurrentFolder);
                    Forms.OpenForm(New, this, delegate { this.Update(); });
                };

                this.AddCommand(img1, Text1, Act1);

                ImageSource img2 = Application.Current.Resources["EditEntity"] as ImageSource;
                String Text2 = "";
                Action Act2 = delegate
                {
                    // Edits the selected row's own ref in place; with no selection nothing
                    // happens.
                    if (this.CurrentElement == null) return;
                    Forms.OpenForm(CurrentElement, this, delegate { this.Update(); });

                };

                this.AddCommand(img2, Text2, Act2);
                ImageSource img3 = Application.Current.Resources["Cancel"] as ImageSource;
                String Text3 = "";
                Action Act3 = delegate
                {

                    if (this.CurrentElement == null) return;

                    // Only an OK answer goes on to delete. The delete callback's result is posted
                    // to the dispatcher, which either shows the exception or reloads the grid.
                    MessageBoxResult dialogResult = MessageBox.Show("Удалить " + CurrentElement.ToString() + " ?", "Удаление элемента", MessageBoxButton.OKCancel);
                    if (dialogResult != MessageBoxResult.OK)
                        return;
                    StorageCache.Current.Delete(CurrentElement,
                        (Exception) => {
                            this.Dispatcher.BeginInvoke(delegate { if (Exception != null)
                            {
                                Desktop.ShowException(this, Exception, delegate { });
                            }
                            else this.Update(); });
                        });
                };
                this.AddCommand(img3, Text3, Act3);
            
            }
        }

        /// <summary>
        /// Builds the whole layout in code. The command bar is filled here once, and again on
        /// Loaded, because FoldersOnly returns false until a parent Page can be found.
        /// </summary>
        public EntityGrid()
        {
            LayoutGrid = new Grid();
            ContentGrid = new DataGrid();
            NavigationPanel = new StackPanel();
            Commands = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.HorizontalAlignment = HorizontalAlignment.Stretch;
            LayoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
            // The command bar and trail rows size to their content, row 2 is a fixed 4-pixel gap,
            // and the data grid in row 3 takes all the remaining height.
            LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(4, GridUnitType.Pixel) });
            LayoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) }); 

            LayoutGrid.Children.Add(Commands);
            Grid.SetRow(Commands, 0);
            Grid.SetColumn(Commands, 0);
            MakeCommands();

            NavigationPanel.Orientation = Orientation.Horizontal;
            LayoutGrid.Children.Add(NavigationPanel);
            Grid.SetRow(NavigationPanel, 1);
            Grid.SetColumn(NavigationPanel, 0);

            ContentGrid.AutoGenerateColumns = false;
            LayoutGrid.Children.Add(ContentGrid);
            Grid.SetRow(ContentGrid, 3);
            Grid.SetColumn(ContentGrid, 0);

            this.Content = LayoutGrid;

            // The double-click handler is attached to the name cell of each row as it loads and
            // detached as it unloads, so a reused row container does not gather repeated handlers.
            // Both handlers rely on GetNameColumn, which finds the first EntityGridHierarchyColumn
            // in Columns.
            ContentGrid.LoadingRow += delegate(object Sender, DataGridRowEventArgs Args)
            {
                FrameworkElement FE = GetNameColumn().GetCellContent(Args.Row);
                FE.MouseLeftButtonDown += new MouseButtonEventHandler(Row_MouseLeftButtonDown);
            };
            ContentGrid.UnloadingRow += delegate(object Sender, DataGridRowEventArgs Args)
            {
                FrameworkElement FE = GetNameColumn().GetCellContent(Args.Row);
                if (FE != null)
                {
                    FE.MouseLeftButtonDown -= new MouseButtonEventHandler(Row_MouseLeftButtonDown);
                }
            };
            // The page decides the starting state. With no ref to find, DefaultFolder is assigned
            // through the setter, so Update runs. Otherwise the CurrentElement setter runs
            // FindElement to locate and select that ref.
            this.Loaded += delegate(Object Sender, RoutedEventArgs Args)
            {
                MakeCommands();
                var p = this.FindParentOfType<Page>();
                var Rf = DataList.GetRefToFind(p) as EntityRef;
                if (Rf == null)
                {
                    CurrentFolder = DefaultFolder;
                }
                else  CurrentElement = Rf;
            };
        }
        /// <summary>
        /// Returns the first column of type EntityGridHierarchyColumn in column order, or null when
        /// there is none.
        /// </summary>
        private EntityGridHierarchyColumn GetNameColumn()
        {
            EntityGridHierarchyColumn result = null;
            foreach (var Column in Columns)
            {
                if (Column is EntityGridHierarchyColumn)
                {
                    result = Column as EntityGridHierarchyColumn;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// The row is found by walking up from the element that was clicked, and its DataContext
        /// must be a Row. Double-clicking a folder enters it. For any other element, a page without
        /// a choose handler gets a form, while a page that is choosing receives the ref and is
        /// accepted.
        /// </summary>
        private void Row_MouseLeftButtonDown(object Sender, MouseButtonEventArgs Args)
        {
            if (Sender.IsDoubleClick(Args))
            {
                var Row = (Args.OriginalSource as DependencyObject).FindParentOfType<DataGridRow>();
                if (Row == null) return;
                var Obj = Row.DataContext as Row;
                if (Obj == null) return;
                if (Obj.Ref.IsFolder)
                {
                    CurrentFolder = Obj.Ref;

                }
                else
                {
                    var p = this.FindParentOfType<Page>();
                    if (DataList.GetOnChoose( p)==null)
                    {
                        // The form gets a separate ref object filled by CopyFrom, not the instance
                        // held by the grid row.
                        var cp = Obj.Ref.NewRef();
                        cp.CopyFrom(Obj.Ref);
                        Forms.OpenForm(cp, this, delegate { this.Update(); });
                    }
                    else
                    {
                        DataList.SetChoosedRef(p, Obj.Ref);
                        DataList.DoChoose(p);
                        AcceptPage.Do(p);
                    }
                }

            }
        }


        /// <summary>
        /// Exposes the data grid's own column collection, so columns can be declared from outside.
        /// Bound paths that begin with "Ref." also decide what Update pre-caches.
        /// </summary>
        public ObservableCollection<DataGridColumn> Columns
        {
            get { return ContentGrid.Columns; }
        }

        /// <summary>
        /// Rebuilds the trail. It starts with a link whose tag is a new ref from
        /// CurrentFolder.NewRef, followed by one link per parent in list order, each labelled with
        /// its entity's Name. Each link navigates by assigning its tag to CurrentFolder. The Name
        /// lookup casts Parent.Object to Entity, and the parents were pre-cached before this runs.
        /// </summary>
        void UpdateNavigationPanel(List<EntityRef> Parents)
        {
            NavigationPanel.Children.Clear();
            var c = new HyperlinkButton() { Tag = CurrentFolder.NewRef(), Content = "Верхний уровень", Margin = new Thickness(0, 0, 4, 0) };
            c.Click += delegate(Object Sender, RoutedEventArgs Args)
            {
                CurrentFolder = (Sender as HyperlinkButton).Tag as EntityRef;
            };
            NavigationPanel.Children.Add(c);
            foreach (EntityRef Parent in Parents)
            {
                HyperlinkButton hb = new HyperlinkButton() { Tag = Parent, Content = ((Entity)Parent.Object).Name, Margin = new Thickness(0, 0, 4, 0) };
                hb.Click += delegate(Object Sender, RoutedEventArgs Args)
                {
                    CurrentFolder = (Sender as HyperlinkButton).Tag as EntityRef;
                };
                NavigationPanel.Children.Add(hb);
            }
        }

        /// <summary>
        /// Collects the binding path of each bound column that begins with "Ref.", without that
        /// prefix. For example, a column bound to Ref.Name yields Name, while unbound columns and
        /// other paths are skipped.
        /// </summary>
        private List<String> GetPaths()
        {
            List<String> Paths = new List<String>();
            foreach (DataGridColumn Column in ContentGrid.Columns)
            {
                String Path = null;
                if (Column is DataGridBoundColumn)
                {
                    Path = (Column as DataGridBoundColumn).Binding.Path.Path;
                }
                if (Path == null) continue;
                if (!Path.StartsWith("Ref.")) continue;
                Paths.Add(Path.Substring("Ref.".Length));
            }
            return Paths;
        }

        /// <summary>
        /// Returns false whenever the control is not under a Page.
        /// </summary>
        private Boolean FoldersOnly
        {
            get
            {
                var p = this.FindParentOfType<Page>();
                if (p == null) return false;
                return DataList.GetFoldersOnly(p);
            }
        }

        /// <summary>
        /// Returns at once while no storage URL is set. Column paths are read before the
        /// asynchronous work starts. Inside Do, each branch ends in either Fault or Success.
        /// </summary>
        public void Update()
        {

            if (StorageRequest.DefaultUrl == null) return;
            var Paths = GetPaths();
            this.Do(delegate
            {
                    GetFolderRequest Request = new GetFolderRequest()
                    {
                        APIKey = StorageCache.Current.APIKey,
                        Folder = this.CurrentFolder,
                        FoldersOnly = this.FoldersOnly,
                    };
                    Request.Send((Response, Exception) =>
                    {
                        if (Exception != null)
                        {
                            this.Fault(Exception);
                        }
                        else
                        {

                            // The pre-cache list holds the parents, then the current folder itself
                            // unless it is empty, then the folder's elements. For example, two
                            // parents, a non-empty folder and five elements give eight refs. Only
                            // the elements become grid rows.
                            List< EntityRef> Content = new List<EntityRef>(Response.Parents.Count + Response.Elements.Count);
                            Content.AddRange(Response.Parents);
                            if (!this.CurrentFolder.IsEmpty)
                            {
                                Content.Add(CurrentFolder);
                            }
                            Content.AddRange(Response.Elements);
                            StorageCache.Current.PreCache(Content, Paths, LayoutGrid, PreCacheException =>
                            {
                                if (PreCacheException != null)
                                {
                                    this.Fault(PreCacheException);
                                }
                                else
                                {
                                    List<Row> DataSource = new List<Row>(Content.Count);
                                    foreach (EntityRef Element in Response.Elements)
                                    {
                                        DataSource.Add(new Row(Element));
                                    }

                                    // Grid and trail changes run on the dispatcher. A non-empty
                                    // requested folder is appended to the parents, so the trail
                                    // ends with the folder being viewed, and an empty folder adds
                                    // no extra link.
                                    ContentGrid.Dispatcher.BeginInvoke(delegate
                                    {
                                        ContentGrid.ItemsSource = DataSource;
                                        if (!Request.Folder.IsEmpty )
                                        {
                                            Response.Parents.Add(Request.Folder);

                                        }
                                        UpdateNavigationPanel(Response.Parents);

                                       Success();
                                    });
                                }
                            });
                            


                        }
                    });
            });
            
        }

        /// <summary>
        /// Reading gives the selected row's ref, or null when nothing is selected. Writing does not
        /// select anything directly: it starts a server lookup through FindElement, and the
        /// selection changes only after the reply arrives.
        /// </summary>
        public EntityRef CurrentElement
        {
            get
            {
                if (ContentGrid.SelectedItem == null) return null;
                else
                    return (ContentGrid.SelectedItem as Row).Ref;
            }
            set
            {
                FindElement(value);
            }
        }

        /// <summary>
        /// Reloads the grid with the folder that contains Element. Unlike Update, this does not go
        /// through the CurrentFolder setter.
        /// </summary>
        private void FindElement(EntityRef Element)
        {
            if (StorageRequest.DefaultUrl == null) return;
            var Paths = GetPaths();
            this.Do(delegate
            {
                GetFolderByElementRequest Request = new GetFolderByElementRequest()
                {
                    APIKey = StorageCache.Current.APIKey,
                    Element = Element,
                    FoldersOnly = this.FoldersOnly,
                };
                Request.Send((Response, Exception) =>
                {
                    if (Exception != null)
                    {
                        this.Fault(Exception);
                    }
                    else
                    {

                        // Unlike Update, nothing is added to the pre-cache list here. The returned
                        // parents are expected to already end with the containing folder.
                        List<EntityRef> Content = new List<EntityRef>(Response.Parents.Count + Response.Elements.Count);
                        Content.AddRange(Response.Parents);
                        Content.AddRange(Response.Elements);
                        StorageCache.Current.PreCache(Content, Paths, LayoutGrid, PreCacheException =>
                        {
                            if (PreCacheException != null)
                            {
                                this.Fault(PreCacheException);
                            }
                            else
                            {
                                List<Row> DataSource = new List<Row>(Content.Count);
                                Row ElementRow = null;
                                // The row to select is matched by Id, not by reference. If several
                                // elements share that Id, the last one in the loop wins.
                                foreach (EntityRef Elmnt in Response.Elements)
                                {
                                    DataSource.Add(new Row(Elmnt));
                                    if (Elmnt.Id == Element.Id)
                                        ElementRow = DataSource[DataSource.Count - 1];
                                }
                                ContentGrid.Dispatcher.BeginInvoke(delegate
                                {
                                    ContentGrid.ItemsSource = DataSource;
                                    // The last parent becomes the current folder, or DefaultFolder
                                    // when there are none. Writing _CurrentFolder directly avoids
                                    // a second reload through the setter.
                                    if (Response.Parents.Count > 0)
                                    {
                                        EntityRef obj = Response.Parents[Response.Parents.Count - 1];
                                        this._CurrentFolder = obj;
                                    }
                                    else
                                    {
                                        this._CurrentFolder = DefaultFolder;
                                    }
                                    UpdateNavigationPanel(Response.Parents);
                                    // When no returned element matched Element's Id, the list
                                    // still loads but nothing is selected or scrolled.
                                    if (ElementRow != null)
                                    {
                                        ContentGrid.SelectedItem = ElementRow;
                                        ScrollIntoCurrentElement();
                                    }

                                    Success();
                                });
                            }
                        });
                        


                    }
                });


            });
            
        }

        /// <summary>
        /// Scrolls the grid to the selected row in the current column on a later dispatcher pass.
        /// If ScrollIntoView throws, the same call is queued again, so it keeps retrying until the
        /// call completes.
        /// </summary>
        void ScrollIntoCurrentElement()
        {
            ContentGrid.Dispatcher.BeginInvoke(delegate {
                try
                {
                    ContentGrid.ScrollIntoView(ContentGrid.SelectedItem, ContentGrid.CurrentColumn);
                }
                catch
                {
                    ScrollIntoCurrentElement();
                }
            });
        }
    }
}
