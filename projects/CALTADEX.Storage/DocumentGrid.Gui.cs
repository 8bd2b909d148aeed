/*
 * Shows the documents of one kind in a XamGrid, with a command bar above it for creating, editing
 * and deleting them and an optional custom menu. Loading goes through Update, which requests the
 * documents from storage and precaches the paths shown by "Ref." columns. It then binds the result
 * on the UI thread and can make one document active. Setting Kind or CurrentDocument, closing an
 * opened form and a successful delete all lead back to Update. Double-clicking a row either opens
 * a copy in a form or, when the host page is choosing, returns the row as the choice and accepts
 * the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics;
using Infragistics.Controls.Grids;
using CALTADEX;
using CALTADEX.Data;
using CALTADEX.GUI;
namespace CALTADEX.Storage
{
    public class DocumentGrid: FaultableControl
    {
        Grid LayoutGrid;
        XamGrid ContentGrid;
        StackPanel Commands; 
             
        #region Kind
        DocumentRef _Kind;
        public DocumentRef Kind
        {
            get { return _Kind; }
            // Setting Kind reloads at once, even when the value is unchanged.
            set
            {
                _Kind = value;
                Update();
            }
        }
        #endregion
        #region CustomMenu
        UIElement _CustomMenu;
        public UIElement CustomMenu
        {
            get { return _CustomMenu; }
            set
            {
                // The previous element is removed before the new one is added, so the panel holds
                // at most one custom menu.
                if (value == _CustomMenu) return;
                if (_CustomMenu != null)
                {
                    Commands.Children.Remove(_CustomMenu);
                }
                if (value != null)
                {
                    Commands.Children.Add(value);
                
                }
                _CustomMenu = value;
            }
        }
        #endregion
        /// <summary>
        /// Each button shows Img beside Text and runs Act on click; an empty Text gives an
        /// icon-only button. The style comes from the "CommandButtonStyle" application resource and
        /// is null when that resource is missing.
        /// </summary>
        void AddCommand(ImageSource Img, string Text, Action Act)
        {
            var sp = new StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                Children = 
                {
                    new Image{Source = Img},
                    new TextBlock{Text = Text}
                }
            };
            var b = new Button
            {
                Content = sp,
                Style = Application.Current.Resources["CommandButtonStyle"] as Style
            };
            b.Click+= delegate{Act();};
            Commands.Children.Add(b);
        }
        void MakeCommands()
        {
            // The custom menu is detached through the setter before Clear and reassigned at the
            // end. Assigning the same element back without first setting null would hit the
            // setter's equality check and never re-add it after Clear. Reassigning last keeps it
            // after the three standard buttons.
            var Cur = CustomMenu;
            CustomMenu = null;
            Commands.Children.Clear();
            
            AddCommand(Application.Current.Resources["AddEntity"] as ImageSource, "Создать", () =>
            {
                CreateNewDocument();
            });
            AddCommand(Application.Current.Resources["EditEntity"] as ImageSource, "", () =>
            {
                // Edit and delete act on the row of the active cell and do nothing when no cell is
                // active.
                if (CurrentDocument == null) return;
                Forms.OpenForm(CurrentDocument, this, ()=>{Update();});
            });
            AddCommand(Application.Current.Resources["Cancel"] as ImageSource, "", () =>
            {
                if (CurrentDocument == null) return;
                if (MessageBox.Show("Удалить " + CurrentDocument.ToString() + " ?", "Удаление документа", MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
            
                // The delete callback is moved onto the UI thread before it shows the error or
                // reloads the list.
                StorageCache.Current.Delete(CurrentDocument, Exception => Dispatcher.BeginInvoke(()=>
                {
                    if (Exception != null) Desktop.ShowException(this, Exception, () => {});
                    else Update();
                }));
            });
            CustomMenu = Cur;
        }
        
        public class FolderButton: Button
        {

        }

        public DocumentGrid()
        {
            LayoutGrid = new Grid();
            ContentGrid = new XamGrid();
            Commands= new StackPanel{ Orientation = Orientation.Horizontal };
          
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            LayoutGrid.ColumnDefinitions.Add(new ColumnDefinition());
            // Rows from top to bottom: the command bar (auto), an empty auto row, a 4-pixel gap,
            // and the grid filling the remaining height.
            LayoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });
            LayoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });
            LayoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4, GridUnitType.Pixel) });
            LayoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            LayoutGrid.Children.Add(Commands); Grid.SetRow(Commands, 0); Grid.SetColumn(Commands, 0);

            ContentGrid.AutoGenerateColumns = false;
            ContentGrid.SortingSettings.AllowSorting = true; 
            ContentGrid.FilteringSettings.AllowFiltering = FilterUIType.FilterRowTop;
            ContentGrid.GroupBySettings.AllowGroupByArea = GroupByAreaLocation.Top;
            ContentGrid.GroupBySettings.GroupByOperation = GroupByOperation.MergeCells;

            ContentGrid.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.Bottom;
            ContentGrid.SummaryRowSettings.SummaryScope = SummaryScope.ColumnLayout;
            ContentGrid.SummaryRowSettings.SummaryExecution = SummaryExecution.AfterFilteringAndPaging;

            ContentGrid.SelectionSettings.RowSelection = SelectionType.Single;
            ContentGrid.SelectionSettings.CellClickAction = CellSelectionAction.SelectCell;

            LayoutGrid.Children.Add(ContentGrid); Grid.SetRow(ContentGrid, 3); Grid.SetColumn(ContentGrid, 0);
            Content = LayoutGrid;

            // Only data rows react; header, filter, group-by and summary rows are ignored. Without
            // a choose handler on the page, a new ref copied from the row opens in a form, so the
            // bound row object is not the one being edited, and the list reloads on close.
            // Otherwise the row becomes the page's chosen ref, the choose action runs and the page
            // is accepted.
            ContentGrid.CellDoubleClicked += (Sender, Args) =>
            {
                if (Args.Cell.Row.RowType != RowType.DataRow) return;
                var ch = Args.Cell.Row.Data as DataRef;
                if (ch == null) return;
                var p = this.FindParentOfType<Page>();
                if (DataList.GetOnChoose(p) == null)
                {
                    var New = ch.NewRef();
                    New.CopyFrom(ch);
                    Forms.OpenForm(New, this, ()=>{Update();});
                }
                else
                {
                    DataList.SetChoosedRef(p, ch);
                    DataList.DoChoose(p);
                    AcceptPage.Do(p);
                }
            };
            ContentGrid.InitializeRow += delegate(object Sender, InitializeRowEventArgs Args)
            {
                if (OnLoadingRow != null)
                {
                    OnLoadingRow(this, Args);
                }
            };

            // The command bar is built once the control is loaded. If the page names a document to
            // find, assigning CurrentDocument loads the list and then makes that document active.
            Loaded += delegate
            {
                MakeCommands();
                var p = this.FindParentOfType<Page>();
                var dr = DataList.GetRefToFind(p) as DocumentRef;
                if (dr != null)
                {
                    this.CurrentDocument = dr;
                }
            };
        }
        public event EventHandler<InitializeRowEventArgs> OnLoadingRow;
        public ColumnBaseCollection Columns {get { return ContentGrid.Columns; }}
        
        /// <summary>
        /// Only column keys starting with "Ref." give a path, with the prefix cut off. For example,
        /// "Ref.Contractor.Name" yields "Contractor.Name", while "Number" or a column with no key
        /// is skipped.
        /// </summary>
        List<string> GetPaths()
        {
            var l = new List<string>();
            foreach (var Col in ContentGrid.Columns)
            {
                string Key = null;
                Key = Col.Key;            
                if (Key == null) continue;
                if (!Key.StartsWith("Ref.")) continue;
                l.Add(Key.Substring("Ref.".Length));
            }
            return l;
        }
        public void Update()
        {
            Update(null);
        }
        /// <summary>
        /// Loads the list; with a document given, its row is then made active and scrolled into
        /// view. Rows are matched by Id, as the response brings its own refs.
        /// </summary>
        void Update(DocumentRef Document)
        {
            // Without a default storage URL nothing is requested and the grid keeps its current
            // rows.
            if (StorageRequest.DefaultUrl == null) return;
            // Paths are read from the columns here, before any of the asynchronous steps run.
            var Paths = GetPaths();
            Do(() =>
            {
                // Documents are requested up to the current moment.
                var R = new GetDocumentsRequest
                {
                    APIKey = StorageCache.Current.APIKey,
                    Kind = this.Kind,
                    PeriodTo = DateTime.Now,
                };
                R.Send((Response, Exception) =>
                {
                    if (Exception != null) Fault(Exception);
                    else
                    {
                        var Set = new List<DocumentRef>(Response.Refs.Count);
                        Set.AddRange(Response.Refs);
                        // Binding waits for PreCache over every returned ref and the column paths;
                        // an error there goes to Fault and the grid is not rebound.
                        StorageCache.Current.PreCache(Set, Paths, LayoutGrid, PreCacheException =>
                        {
                            if (PreCacheException != null) Fault(PreCacheException);
                            else
                            {
                                // The list is a List<T> with T the runtime type of Kind, e.g.
                                // List<InvoiceRef> for an InvoiceRef kind. Each returned ref must
                                // be of that type, or IList.Add throws.
                                var OriginalList = Activator.CreateInstance(typeof (List<>).MakeGenericType(this.Kind.GetType())) as IList;
                                foreach (var i in Response.Refs) OriginalList.Add(i);
                                // ItemsSource and the active item are set through the dispatcher,
                                // so they are assigned on the UI thread whatever thread the
                                // callback came on.
                                Dispatcher.BeginInvoke(() =>
                                {
                                    ContentGrid.ItemsSource = OriginalList;
                                    // With no Document given nothing is made active. The loop does
                                    // not stop at a match, so with duplicate Ids the last one
                                    // stays active.
                                    foreach (DocumentRef d in OriginalList)
                                        if (Document != null && d.Id == Document.Id)
                                        {
                                            ContentGrid.ActiveItem = d;
                                            // Scrolling is queued again so it runs after the grid
                                            // has taken in the new active item.
                                            Dispatcher.BeginInvoke(() => ContentGrid.ScrollCellIntoView(ContentGrid.ActiveCell));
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
        /// Null until the first load completes.
        /// </summary>
        public IEnumerable Rows { get { return ContentGrid.ItemsSource; } }
        public DocumentRef CurrentDocument 
        {
            // Null when no cell is active or when the active row's data is not a DocumentRef.
            get{return ContentGrid.ActiveCell == null ? null : ContentGrid.ActiveCell.Row.Data as DocumentRef;} 
            // Setting reloads the whole list from storage and then activates the row with the same
            // Id; null just reloads.
            set{Update(value);}
        }
        void CreateNewDocument()
        {
            // The new document gets a fresh Guid and the current time as its date before its form
            // opens. The callback passed to OpenForm reloads the list.
            var ch = (DocumentRef)Kind.NewRef();
            ch.Id = Guid.NewGuid();
            ch.CreateData();
            (ch.Object as Document).Date = DateTime.Now;
            Forms.OpenForm(ch, this, ()=>{Update();});
        }
        void СнятьФильтры()
        {
            Update();
        }
        /// <summary>
        /// Same choice as the constructor's double-click handler: open a copy of the row in a form,
        /// or return the row as the page's choice and accept the page.
        /// </summary>
        void ContentGrid_CellClicked(object Sender, CellClickedEventArgs Args)
        {
            if (Args.Cell.Row.RowType != RowType.DataRow) return;
            var ch = Args.Cell.Row.Data as DataRef;
            if (ch == null) return;
            var p = this.FindParentOfType<Page>();
            if (DataList.GetOnChoose(p) == null)
            {
                var New = ch.NewRef();
                New.CopyFrom(ch);
                Forms.OpenForm(New, this, ()=>{Update(); });
            }
            else
            {
                DataList.SetChoosedRef(p, ch);
                DataList.DoChoose(p);
                AcceptPage.Do(p);
            }
        }
        void ContentGrid_InitializeRow(object Sender, InitializeRowEventArgs Args)
        {
            // Passes each row initialization to OnLoadingRow subscribers, if there are any.
            if (OnLoadingRow != null)
            {
                OnLoadingRow(this, Args);
            }
        }
        void LayoutGrid_Loaded(object Sender, RoutedEventArgs Args)
        {
            // Same steps as the constructor's Loaded handler: rebuild the commands, then load and
            // activate the page's document to find, if there is one.
            MakeCommands();
            var p = this.FindParentOfType<Page>();
            var dr = DataList.GetRefToFind(p) as DocumentRef;
            if (dr != null)
            {
                this.CurrentDocument = dr;
            }
        }
    }
}
