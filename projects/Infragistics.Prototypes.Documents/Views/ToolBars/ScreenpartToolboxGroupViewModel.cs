/*
 * A view model for one named group in the screen-part toolbox, holding the group's items and
 * supporting in-place renaming. A rename takes two steps. ValidateEditableText asks the parent
 * toolbox to check the proposed name and records whether it failed, and the Header setter applies
 * the name and tells the parent only when that recorded check passed. The item list is a private
 * collection subclass that registers each inserted item with a content monitor and unregisters
 * each removed, replaced or cleared item, so the monitor tracks exactly what the list holds.
 * Lookups and removals match items by their file's content reference, not by instance.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Event when a screen part group got updated
    /// </summary>
    public class ScreenPartGroupsUpdated : CompositePresentationEvent { }

    public class ScreenpartToolboxGroupViewModel : ViewModelBase, IEditableText
    {
        #region Fields

        private string _name;
        private bool _isChecked;
        private bool _isRenaming;
        /// <summary>
        /// Holds the outcome of the most recent validation of a name that differed from the current
        /// one. The Header setter reads it to decide whether a rename is applied.
        /// </summary>
        private bool _hasValidationErrors;
        private readonly ObservableCollection<ScreenpartToolboxItemViewModel> _controls;

        #endregion

        #region Events

        /// <summary>
        /// The accessors are empty, so subscribing or unsubscribing has no effect and no handler is
        /// ever stored.
        /// </summary>
        public event EventHandler<EditableTextValidationFailedEventArgs> EditableTextAlternativeValidationFailed
        {
            add { }
            remove { }
        }

        #endregion


        public ScreenpartToolboxGroupViewModel(string groupName, ScreenpartToolboxViewModel parent, ProjectFilesContentMonitor monitor, bool isUserDefined = true)
        {
            // The monitor goes into the collection, not into a field of this class. Every change
            // to Controls therefore flows through ItemsCollection's overrides.
            _controls = new ItemsCollection(monitor);
            Parent = parent;
            IsUserDefined = isUserDefined;
            Name = groupName;
            IsExpanded = true;
        }

        #region Public Properties

        public ScreenpartToolboxViewModel Parent { get; set; }

        public bool IsExpanded { get; set; }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                this.SetValue(ref _name, value, "Name");
            }
        }

        public bool IsUserDefined { get; set; }

        public bool IsNew { get; set; }

        public ObservableCollection<ScreenpartToolboxItemViewModel> Controls
        {
            get
            {
                return _controls;
            }
        }

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                this.SetValue(ref _isChecked, value, "IsChecked");
            }
        }

        public bool IsRenaming
        {
            get
            {
                return _isRenaming;
            }

            set
            {
                this.SetValue(ref _isRenaming, value, "IsRenaming");
            }
        }
        #endregion

        #region IEditableText Members

        public string Header
        {
            get
            {
                // Shows the name upper-cased, for example "Buttons" appears as "BUTTONS".
                // EditableText returns the unchanged Name.
                return Name.ToUpper();
            }

            set
            {
                // Rename only if new name is different and is valid
                if (!_hasValidationErrors && value != Name && !string.IsNullOrEmpty(value) == true)
                {
                    // The old name is captured before Name is overwritten, so the parent receives
                    // both names and can update anything keyed by the old one.
                    string oldGroupName = Name;
                    Name = value;
                    Parent.GroupRenamed(oldGroupName, Name);
                }
            }
        }

        #endregion

        #region IEditableText Members

        /// <summary>
        /// For binding both EditableTextDisplay and ResizableInplaceTextBox EditableText to a property rather than to the Header.
        /// </summary>
        public string EditableText
        {
            get
            {
                return Name;
            }

            set
            {
                // Going through Header applies the same validation gate. The change notification
                // is raised even when the rename is skipped.
                Header = value;
                RaisePropertyChanged("EditableText");
            }
        }

        public bool IsRenamable
        {
            get { return true; }
        }

        #endregion

        #region Public Methods

        public string ValidateEditableText(string text)
        {
            // The comparison ignores case. A proposal such as "buttons" for a group named
            // "Buttons" returns no message and leaves _hasValidationErrors as it was. Header then
            // compares ordinally, sees a different string, and can apply the case change.
            if (!text.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
            {
                ValidateResult result = Parent.ValidateGroupName(text, true);

                // The flag is stored here because the Header setter receives only the new text and
                // no validation result.
                _hasValidationErrors = !result.IsOk;

                return result.Message;
            }

            return string.Empty;
        }

        public ScreenpartToolboxItemViewModel FindControl(ScreenpartToolboxItemViewModel control)
        {
            // Equality comes from the nested comparer, which matches items whose screen-part files
            // have the same content reference.
            var comparer = new ScreenpartToolboxItemViewModel.Comparer();

            return Controls.FirstOrDefault(c =>
                                        comparer.Equals(control, c));
        }

        public ScreenpartToolboxItemViewModel FindControl(DocRef id)
        {
            return Controls.FirstOrDefault(c =>
                                           ScreenpartToolboxItemViewModel.Comparer.Equals(c, id));
        }

        public void RemoveControl(DocRef docRef)
        {
            // Only the first matching item is removed. The loop stops at once, which also avoids
            // indexing past the shortened list.
            for (int i = 0; i < Controls.Count; i++)
            {
                if (ScreenpartToolboxItemViewModel.Comparer.Equals(Controls[i], docRef))
                {
                    Controls.RemoveAt(i);
                    break;
                }
            }
        }

        public void RemoveControl(ScreenpartToolboxItemViewModel control)
        {
            var comparer = new ScreenpartToolboxItemViewModel.Comparer();

            for (int i = 0; i < Controls.Count; i++)
            {
                if (comparer.Equals(Controls[i], control))
                {
                    Controls.RemoveAt(i);
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Keeps the monitor in step with the list by hooking every insert, remove, replace and
        /// clear.
        /// </summary>
        private class ItemsCollection : ObservableCollection<ScreenpartToolboxItemViewModel>
        {
            private readonly ProjectFilesContentMonitor _monitor;

            public ItemsCollection(ProjectFilesContentMonitor monitor)
            {
                _monitor = monitor;
            }

            protected override void InsertItem(int index, ScreenpartToolboxItemViewModel item)
            {
                base.InsertItem(index, item);
                // The item is registered only after the base insert has succeeded.
                _monitor.RegisterItem(item);
            }

            protected override void RemoveItem(int index)
            {
                // The item is unregistered first, while it can still be read at this index.
                _monitor.UnregisterItem(this[index]);
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, ScreenpartToolboxItemViewModel item)
            {
                // A replacement unregisters the outgoing item before the slot is overwritten, then
                // registers the incoming one.
                _monitor.UnregisterItem(this[index]);
                base.SetItem(index, item);
                _monitor.RegisterItem(item);
            }

            protected override void ClearItems()
            {
                // Each item is unregistered before the base clear, because after the clear the
                // items can no longer be reached.
                this.ForEach(i => _monitor.UnregisterItem(i));
                base.ClearItems();
            }
        }
    }
}
