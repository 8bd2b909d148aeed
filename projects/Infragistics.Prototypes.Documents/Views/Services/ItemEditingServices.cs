/*
 * Follows the designer's sub-selection, keeping the sub-selected item and its parent container
 * once Register has subscribed to SubSelectionChanged; nothing updates before that call.
 */
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ItemEditingServices
    {
        private readonly ViewDesignerServices _services;
        private IContainer _parent;
        private IItem _selectedItem;

        public ItemEditingServices(ViewDesignerServices services)
        {
            _services = services;
        }


        public IContainer SelectionItemsControl
        {
            get { return _parent; }
        }

        public int SelectedIndex
        {
            get
            {
                // Returns -1 when there is no sub-selected item. Otherwise the index is looked up
                // on every read, so it follows later reordering of the parent's children.
                if (_parent == null || _selectedItem == null)
                {
                    return -1;
                }
                return _parent.Children.IndexOf(_selectedItem);
            }
        }

        public void Register()
        {
            _services.SelectionServices.SubSelectionChanged += OnSubSelectionChanged;
        }

        private void OnSubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
        {
            // A new sub-selection that is not an IItem clears both the item and the parent.
            _selectedItem = e.NewSubSelection as IItem;
            if (_selectedItem != null)
            {
                _parent = _selectedItem.ParentContainer;
            }
            else
            {
                _parent = null;
            }
        }
    }
}
