/*
 * A table editor around the ContentGrid grid control. It exposes the grid's items source and
 * columns, plus a content slot at the top right. Insert or the add button appends a new item with
 * a fresh Guid. Delete or the delete button removes the active item. After each list change,
 * Update rebinds the grid so it re-reads the list, and follow-up scrolling and editing are posted
 * to the dispatcher to run after that rebind.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;

using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public partial class TablePart : UserControl
    {
        #region Public properties
        public IEnumerable ItemsSource
        {
            get
            {
                return (ContentGrid.ItemsSource);
            }
            set
            {
                ContentGrid.ItemsSource = value;
            }
        }
        public ColumnBaseCollection Columns
        {
            get
            {
                return (ContentGrid.Columns);
            }
        }
        public object TopRightContent
        {
            get
            {
                return (TopRightContentControl.Content);
            }
            set
            {
                TopRightContentControl.Content = value;
            }
        }
        #endregion

        public TablePart()
        {
            InitializeComponent();
        }

        private object CreateNewLine()
        {
            // Requires ItemsSource to be a generic list whose first type argument derives from
            // GuidDataObj and has a parameterless constructor. For example, List<Customer> yields
            // a new Customer with a new Id appended at the end.
            GuidDataObj NewItem=Activator.CreateInstance(ItemsSource.GetType().GetGenericArguments()[0]) as GuidDataObj;
            NewItem.Id=Guid.NewGuid();
            (ItemsSource as IList).Add(NewItem);
            return (NewItem);
        }
        private void AddNewLine()
        {
            object NewLine = CreateNewLine();
            // Rebinding comes first so the grid contains the new item before it is made active.
            Update();
            ContentGrid.ActiveItem = NewLine;
            
            // Scrolling and entering edit mode are posted so they run after the grid has rebuilt
            // its rows from the rebound source.
            Dispatcher.BeginInvoke(delegate()
            {
                ContentGrid.ScrollCellIntoView(ContentGrid.ActiveCell);
                ContentGrid.EnterEditMode();
            }
            );
        }
        private void DeleteCurrentLine()
        {
            if (ContentGrid.ActiveItem==null) return;
            // The index is taken before removal, so the item that moves into that slot becomes
            // active. Deleting index 2 of 5 activates the former index 3. Deleting the last item
            // (index 4 of 5, leaving 4) fails the range check, so the grid is only rebound.
            int LastSelectedIndex = (ItemsSource as IList).IndexOf(ContentGrid.ActiveItem);
            (ItemsSource as IList).Remove(ContentGrid.ActiveItem);
            if (LastSelectedIndex >= 0 && LastSelectedIndex < (ItemsSource as IList).Count)
            {
                Update();
                ContentGrid.ActiveItem = (ItemsSource as IList)[LastSelectedIndex];
                Dispatcher.BeginInvoke(delegate()
                {
                    ContentGrid.ScrollCellIntoView(ContentGrid.ActiveCell);
                });
            }
            else {
                Update();
            }
        }
        /// <summary>
        /// Clearing and reassigning the same source makes the grid rebuild from the list's current
        /// contents.
        /// </summary>
        public void Update()
        {
            IEnumerable Source = ItemsSource;
            ItemsSource = null;
            ItemsSource = Source;
        }


        private void ContentGrid_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Insert:
                    AddNewLine();
                    break;
                case Key.Delete:
                    DeleteCurrentLine();
                    break;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Enables cell-level editing, and editing via the Enter key, once the grid is loaded.
            ContentGrid.EditingSettings.AllowEditing = EditingType.Cell;
            ContentGrid.EditingSettings.IsEnterKeyEditingEnabled = true;
        }

        private void AddLineButton_Click(object sender, EventArgs e)
        {
            AddNewLine();
        }
        private void DeleteLineButton_Click(object sender, EventArgs e)
        {
            DeleteCurrentLine();
        }
    }
}
