/*
 * A menu view model that holds an observable list of label-and-command entries. Add appends one
 * entry and returns the same instance so calls can be chained, as in new
 * ItemsMenuViewModel().Add("Copy", copy).Add("Paste", paste).
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ItemsMenuViewModel
    {
        public ItemsMenuViewModel()
        {
            Items = new ObservableCollection<ItemViewModel>();
        }

        public ObservableCollection<ItemViewModel> Items { get; private set; }
        
        public ItemsMenuViewModel Add(string label, ICommand command)
        {
            Items.Add(new ItemViewModel(label, command));
            return this;
        }
    }

    public class ItemViewModel
    {
        public ItemViewModel(string label, ICommand command)
        {
            Label = label;
            Command = command;
        }

        public string Label { get; set; }
        public ICommand Command { get; set; }
    }
}
