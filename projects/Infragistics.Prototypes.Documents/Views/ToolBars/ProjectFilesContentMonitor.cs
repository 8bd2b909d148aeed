/*
 * Tracks which screenpart toolbox items show each screenpart file and listens to that file's
 * PropertyChanged only while at least one item refers to it. When a file's Content property
 * changes, each item registered for that file raises change notifications for its thumbnail and
 * image path properties, so bound images refresh. Each RegisterItem should be matched by one
 * UnregisterItem. Clear detaches every file handler at once.
 */
#region Using directives

using System.Collections.Generic;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Models.Data;

#endregion

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class ProjectFilesContentMonitor
    {
        /// <summary>
        /// Keys are the files that currently have a PropertyChanged subscription. An entry is
        /// removed as soon as its item set becomes empty.
        /// </summary>
        private readonly Dictionary<File, HashSet<ScreenpartToolboxItemViewModel>> _fileToItems;

        public ProjectFilesContentMonitor()
        {
            _fileToItems = new Dictionary<File, HashSet<ScreenpartToolboxItemViewModel>>();
        }

        public void Clear()
        {
            // Handlers are detached while the keys are still present. Unsubscribing does not
            // modify the dictionary, so iterating the keys here is allowed.
            _fileToItems.Keys.ForEach(f => UnregisterFile(f));
            _fileToItems.Clear();
        }

        public void RegisterItem(ScreenpartToolboxItemViewModel item)
        {
            File file = item.ScreenPartFile;
            HashSet<ScreenpartToolboxItemViewModel> items;
            // A handler is attached only for a file's first item. Registering the same item again
            // is a no-op in the HashSet.
            if(!_fileToItems.TryGetValue(file, out items))
            {
                items = new HashSet<ScreenpartToolboxItemViewModel>();
                _fileToItems[file] = items;
                RegisterFile(file);
            }
            items.Add(item);
        }

        public void UnregisterItem(ScreenpartToolboxItemViewModel item)
        {
            File file = item.ScreenPartFile;
            HashSet<ScreenpartToolboxItemViewModel> items;
            // The handler is detached only after the last item for that file is removed.
            // Unregistering an unknown item changes nothing.
            if (_fileToItems.TryGetValue(file, out items) && items.Remove(item))
            {
                if(items.Count == 0)
                {
                    _fileToItems.Remove(file);
                    UnregisterFile(file);
                }
            }
        }

        private void RegisterFile(File file)
        {
            file.PropertyChanged += ScreenPartFilePropertyChanged;
        }

        private void UnregisterFile(File file)
        {
            file.PropertyChanged -= ScreenPartFilePropertyChanged;
        }

        private void ScreenPartFilePropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if(e.Property == File.ContentProperty)
            {
                // The handler is attached only while the file is a key, so this lookup expects the
                // sender to be present.
                HashSet<ScreenpartToolboxItemViewModel> items = _fileToItems[(File)sender];
                items.ForEach(i => i.RaisePropertyChanged(
                    "Thumbnail",
                    "MediumThumbnail",
                    "MediumImagePath",
                    "ImagePath"
                ));
            }
        }
    }
}
