/*
 * Keeps a list control's header items and its container items paired as tabs and their pages. Each
 * pair shares an item key, a fresh GUID string set on the header and copied to its container.
 * Every lookup between the two sides compares these keys, so any code that builds pairs must set
 * both keys the same way. The static extension class forwards each call to one shared, field-free
 * editor, so calls through it keep no state between them.
 */
using System;
using Infragistics.Models.Data;
using System.Linq;

namespace Infragistics.Prototypes.IOS.Model.Editors
{
    public class ContainerListControlEditor
    {    
        /// <summary>
        /// The header is created and added before its key is set. The container then copies that
        /// key, so the two are linked before the container joins Items.
        /// </summary>
        public void AddItemAndHeader(ContainerList control, string text, bool isSelected = false)
        {
            var itemHeader = AddHeaderItem(control.Header, text, isSelected);
            itemHeader.SetItemKey(Guid.NewGuid().ToString());

            var containerItem = CreateContainerListItem(text, isSelected);
            containerItem.SetItemKey(itemHeader.GetItemKey());
            control.Items.Add(containerItem);
        }

        /// <summary>
        /// The index counts positions in Header, not Items; the container is found by key, so the
        /// two collections need not share the same order. The container is removed first, while its
        /// header can still be used for the lookup.
        /// </summary>
        public void RemoveItemAt(ContainerList control, int index)
        {
            var header = control.Header.ElementAt(index);
            var container = GetContainerFor(control, header);

            control.Items.Remove(container);
            control.Header.Remove(header);
        }

        /// <summary>
        /// A new key overwrites any key the header already had, so a container linked by the old
        /// key can no longer be found from this header.
        /// </summary>
        public void InsertContainerForHeader(ContainerList control, DataObject header, string text, bool isSelected, int index)
        {
            header.SetItemKey(Guid.NewGuid().ToString());

            var containerItem = CreateContainerListItem(text, isSelected);
            containerItem.SetItemKey(header.GetItemKey());
            control.Items.Insert(index, containerItem);
        }

        public void InsertContainerInIndex(ContainerList control, ContainerListItem item, int index)
        {
            control.Items.Insert(index, item);
        }

        public void RemoveContainerFor(ContainerList control, DataObject header)
        {
            control.Items.Remove(GetContainerFor(control, header));
        }

        /// <summary>
        /// Returns the first container whose key equals the header's key, or null when none
        /// matches. Unlike GetHeaderFor, it does not check whether Header is null.
        /// </summary>
        public ContainerListItem GetContainerFor(ContainerList control, DataObject header)
        {
            return control.Items.FirstOrDefault(it => it.GetItemKey() == header.GetItemKey());
        }

        public ButtonBarItem GetHeaderFor(ContainerList control, DataObject containerItem)
        {
            if (control.Header == null)
            {
                return null;
            }

            return control.Header.FindItem(it => it.GetItemKey() == containerItem.GetItemKey());
        }

        /// <summary>
        /// The header is selected first, then the container matched to it by key.
        /// </summary>
        public void SelectItem(ContainerList control, ButtonBarItem header)
        {
            control.Header.SelectItem(header);
            control.SelectItem(GetContainerFor(control, header));
        }

        public ButtonBarItem AddHeaderItem(IButtonBar headerControl, string content, bool isSelected)
        {
            var itemHeader = headerControl.CreateItem(content, isSelected);
            headerControl.AddItem(itemHeader);

            return itemHeader;
        }

        private static ContainerListItem CreateContainerListItem(string headerText, bool isSelected)
        {
            return new ContainerListItem
            {
                IsSelected = isSelected,
                Text = SR.Content(headerText)
            };
        }
    }

    public static class ContainerListExtensions
    {
        
        /// <summary>
        /// A single editor serves every call; it holds no fields, so sharing it carries no data
        /// from one call to the next.
        /// </summary>
        private static readonly ContainerListControlEditor _Editor = new ContainerListControlEditor();
        
        public static void AddItem(this ContainerList control, string text, bool isSelected = false)
        {
            _Editor.AddItemAndHeader(control, text, isSelected);
        }

        public static void RemoveItemAt(this ContainerList control, int index)
        {
            _Editor.RemoveItemAt(control, index);
        }

        public static void InsertContainerForItem(this ContainerList control, DataObject item, string content, bool isSelected, int index)
        {
            _Editor.InsertContainerForHeader(control, item, content, isSelected, index);
        }

        public static void InsertContainerInIndex(this ContainerList control, ContainerListItem item, int index)
        {
            _Editor.InsertContainerInIndex(control, item, index);
        }

        public static void RemoveContainerFor(this ContainerList control, DataObject header)
        {
            _Editor.RemoveContainerFor(control, header);
        }
        
        public static ContainerListItem GetContainerFor(this ContainerList control, ButtonBarItem item)
        {
            return _Editor.GetContainerFor(control, item);
        }

        public static ButtonBarItem GetHeaderFor(this ContainerList control, DataObject item)
        {
            return _Editor.GetHeaderFor(control, item);
        }

        public static void SelectItem(this ContainerList control, ButtonBarItem item)
        {
            _Editor.SelectItem(control, item);
        }
    }
}
