/*
 * Backs a toolbar menu whose entries each pair a text label with an ICommand. ItemsMenuViewModel
 * keeps the entries in an ObservableCollection, so bound views see each addition.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ItemsMenu : UserControl
    {
        public ItemsMenu()
        {
            this.InitializeComponent();
        }
    }

    public class ItemsMenuViewModel
    {
        public ItemsMenuViewModel()
        {
            this.Items = new ObservableCollection<ItemViewModel>();
        }

        public ObservableCollection<ItemViewModel> Items { get; private set; }

        /// <summary>
        /// Returns the same instance so calls chain: vm.Add("Open", a).Add("Close", b) yields two
        /// items in that order.
        /// </summary>
        public ItemsMenuViewModel Add(string label, ICommand command)
        {
            this.Items.Add(new ItemViewModel(label, command));
            return this;
        }
    }

    public class ItemViewModel
    {
        public ItemViewModel(string label, ICommand command)
        {
            this.Label = label;
            this.Command = command;
        }

        public string Label { get; set; }
        public ICommand Command { get; set; }
    }
}
