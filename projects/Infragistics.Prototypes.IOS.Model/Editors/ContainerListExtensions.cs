/*
 * Adds item-management operations to ContainerList as extension methods. Each call is forwarded
 * unchanged to one ContainerListControlEditor shared by every call, so the editor itself does all
 * the work.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Model.Editors
{
    public static class ContainerListExtensions
    {
        /// <summary>
        /// Created once when the type initializes and reused for every ContainerList.
        /// </summary>
        private static readonly ContainerListControlEditor _Editor = new ContainerListControlEditor();

        /// <summary>
        /// isSelected defaults to false, so only callers that pass true mark the new item as
        /// selected.
        /// </summary>
        public static void AddItem(this ContainerList control, string text, bool isSelected = false)
        {
            _Editor.AddItemAndHeader(control, text, isSelected);
        }

        public static void RemoveItemAt(this ContainerList control, int index)
        {
            _Editor.RemoveItemAt(control, index);
        }

        /// <summary>
        /// Forwards to InsertContainerForHeader, placing a container with the given content for
        /// item at index.
        /// </summary>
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
            return _Editor.GetHeaderFor(control,item);
        }

        public static void SelectItem(this ContainerList control, ButtonBarItem item)
        {
            _Editor.SelectItem(control,item);
        }
    }
}
