using Infragistics.Models.Data;
using System;
using System.Linq;

namespace Infragistics.Prototypes.IOS.Model.Editors
{
    /// <summary>
    /// Represents an editor for the <see cref="ContainerList"/> control.
    /// </summary>
    public class ContainerListControlEditor
    {
        /// <summary>
        /// Adds a header item and its content container.
        /// </summary>
        public void AddItemAndHeader(ContainerList control, string text, bool isSelected = false)
        {
            var item = this.AddHeaderItem(control.Header, text, isSelected);
            // A fresh GUID key on the header is the only link to its content container, because
            // GetContainerFor and GetHeaderFor match on it.
            ContainerListControl.SetItemKey(item, Guid.NewGuid().ToString());
            var containerItem = CreateContainerListItem(text, isSelected);
            // Copies the header's key, so the key must be set on the header before this line.
            ContainerListControl.SetItemKey(containerItem, ContainerListControl.GetItemKey(item));
            // Appended at the end of Items; pairing rests on the shared key, not on position.
            control.Items.Add(containerItem);
        }

        /// <summary>
        /// Removes the header item at <paramref name="index"/> and its content container.
        /// </summary>
        public void RemoveItemAt(ContainerList control, int index)
        {
            // ElementAt throws when index is outside the header items.
            var header = control.Header.ElementAt(index);
            var item = this.GetContainerFor(control, header);
            control.Items.Remove(item);
            control.Header.Remove(header);
        }

        /// <summary>
        /// Inserts the <see cref="ContainerListItem"/> that corresponds to the specified header.
        /// </summary>
        public void InsertContainerForHeader(ContainerList control, DataObject header, string text, bool isSelected, int index)
        {
            // Overwrites any existing key on the header, so a container paired under the old key
            // no longer matches it.
            ContainerListControl.SetItemKey(header, Guid.NewGuid().ToString());
            var newItem = CreateContainerListItem(text, isSelected);
            ContainerListControl.SetItemKey(newItem, ContainerListControl.GetItemKey(header));
            control.Items.Insert(index, newItem);
        }

        /// <summary>
        /// Inserts a new <see cref="ContainerListItem"/>.
        /// </summary>
        public void InsertContainerInIndex(ContainerList control, ContainerListItem item, int index)
        {
            // Sets no key; the item is paired only if it already carries its header's key.
            control.Items.Insert(index, item);
        }

        /// <summary>
        /// Removes the corresponding <see cref="ContainerListItem"/> for specified header.
        /// </summary>
        public void RemoveContainerFor(ContainerList control, DataObject header)
        {
            control.Items.Remove(GetContainerFor(control, header));
        }

        /// <summary>
        /// Gets the corresponding <see cref="ContainerListItem"/> for the header.
        /// </summary>
        public ContainerListItem GetContainerFor(ContainerList control, DataObject header)
        {
            // Returns null when no item shares the key; with duplicate keys the first item wins.
            return control.Items.FirstOrDefault(it => ContainerListControl.GetItemKey(it) == ContainerListControl.GetItemKey(header));
        }

        /// <summary>
        /// Gets the corresponding <see cref="ButtonBarItem"/> in the header.
        /// </summary>
        public ButtonBarItem GetHeaderFor(ContainerList control, DataObject containerItem)
        {
            if (control.Header == null)
            {
                // Without a header control there is nothing to pair with.
                return null;
            }
            return control.Header.FindItem(it => ContainerListControl.GetItemKey(it) == ContainerListControl.GetItemKey(containerItem));
        }

        /// <summary>
        /// Selects a header and its map content container.
        /// </summary>
        public void SelectItem(ContainerList control, ButtonBarItem header)
        {
            control.Header.SelectItem(header);
            control.SelectItem(this.GetContainerFor(control, header));
        }

        /// <summary>
        /// Adds a new <see cref="ButtonBarItem"/> that is part of specified <see cref="IButtonBar"/>.
        /// </summary>
        public ButtonBarItem AddHeaderItem(IButtonBar headerControl, string content, bool isSelected)
        {
            var headerItem = headerControl.CreateItem(content, isSelected);
            headerControl.AddItem(headerItem);
            return headerItem;
        }

        private static ContainerListItem CreateContainerListItem(string headerText, bool isSelected)
        {
            return new ContainerListItem()
            {
                IsSelected = isSelected,
                Text = SR.Content(headerText)
            };
        }
    }
}
