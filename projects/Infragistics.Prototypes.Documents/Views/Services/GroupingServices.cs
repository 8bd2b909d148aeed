/*
 * Tracks which group the designer is editing and wraps the group editor's commands with matching
 * selection changes. EnterEdit and ExitEdit set or clear the edited group and raise
 * CurrentEditingGroupChanged. Group nodes added to or removed from the tree are collected and
 * checked later, either when an undo transaction ends or in a deferred UI callback. If the edited
 * group ended up removed, the container edit is ended. Mouse operations expand selected groups
 * into their children and record those groups as resized in the current key frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public sealed class GroupingServices
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Group additions and removals seen in the tree since the last processing; emptied each
        /// time ProcessAddedRemovedGroups does its work.
        /// </summary>
        private readonly DifferenceSet<Group> _addedRemovedGroups;
        private Group _currentEditingGroup;

        /// <summary>
        /// Set while a deferred UI callback is pending, so a burst of tree events schedules only
        /// one callback.
        /// </summary>
        private bool _processAddedRemovedGroupsQueued = false;

        public GroupingServices(ViewDesignerServices services)
        {
            _services = services;
            _addedRemovedGroups = new DifferenceSet<Group>();

            // Group nodes entering or leaving the tree are recorded, and the end of each undo
            // transaction forces them to be processed.
            _services.TreeServices.NodeAdded += TreeServicesNodeAdded;
            _services.TreeServices.NodeRemoved += TreeServicesNodeRemoved;

            _services.UndoRedoServices.Ended += TransactionEnded;
        }


        public Group CurrentEditingGroup { get { return _currentEditingGroup; } }

        public bool IsEditingGroup { get { return CurrentEditingGroup == _services.GetRootContainer().Control; } }

        private GroupEditor Editor { get { return _services.SceneEditorServices.GroupEditor; } }
        private ViewEditor ViewEditor { get { return _services.SceneEditorServices.ViewEditor; } }

        /// <summary>
        /// Stops the group edit: ends the operation in progress, clears the selection and leaves the container.
        /// </summary>
        public void ExitGroupEdit()
        {
            if (_services.InteractiveOperationsServices.OperationInProgress)
                _services.InteractiveOperationHelper.EndOperation();
            _services.SelectionServices.UnselectAll();
            _services.ContainerEditServices.EndEditCurrentContainer(ControlContentsEditServices.ContainerEditSource.UserInteractive);
        }

        public void EditGroup(Group group)
        {
            DataContract.NotNull(group, "group");

            // Asking to edit the group already being edited does nothing.
            if (CurrentEditingGroup == group)
            {
                return;
            }

            _services.ContainerEditServices.EditContainer(group);
        }


        public bool CanBeAddedToGroup(Group group, Control model)
        {
            return Editor.CanBeAddedToGroup(group, model);
        }

        public bool GroupEnabled(IEnumerable<Control> selection)
        {
            // Grouping is disabled whenever responsive mode is on, whatever the editor reports.
            return Editor.GroupEnabled(selection)
                && !_services.ResponsiveServices.IsResponsiveEnabled;
        }

        public bool RemoveFromGroupEnabled(Group group, IEnumerable<Control> selection)
        {
            return Editor.RemoveFromGroupEnabled(group, selection);
        }

        public bool UnGroupEnabled(IEnumerable<Control> selection)
        {
            return Editor.UnGroupEnabled(selection);
        }

        public Group Group(IEnumerable<Control> elementsToGroup)
        {
            // The editor may return null, and the selection is then left untouched.
            Group newGroup = Editor.Group(elementsToGroup, null);

            if (newGroup != null)
            {
                _services.SelectionServices.SelectOnly(newGroup);
            }

            return newGroup;
        }

        public void Ungroup(IEnumerable<Control> elements)
        {
            IEnumerable<ViewElement> addedElements = Editor.Ungroup(elements);

            // Only released elements that pass IsSelectable with all four flags false are
            // selected; if none pass, the selection is cleared rather than left as it was.
            addedElements = addedElements.Where(control =>
                _services.IsSelectable(control, false, false, false, false));

            if (addedElements.Any())
            {
                _services.SelectionServices.SelectOnly(addedElements);
            }
            else
            {
                _services.SelectionServices.UnselectAll();
            }
        }

        /// <summary>
        /// Returns the closest <see cref="Group"/> that contains the element, or null if there is none.
        /// </summary>
        public Group GroupAncestorForElement(ViewElement element)
        {
            if (element.ParentElement == null)
            {
                return null;
            }

            // Walks up ParentElement until a Group is found or the root is reached. Example: for a
            // button in a panel in a group, the panel is not a Group, so the call recurses on the
            // panel and returns its parent group.
            return element.ParentElement as Group ?? GroupAncestorForElement(element.ParentElement);
        }

        public void AddGroupElementsForMouseOperation(
            ICollection<DataObject> elements, out IList<Group> resizedGroups)
        {
            // Flattens groups in place: each pass removes one Group, records it and adds its
            // children, until no Group is left, so nested groups expand too. Example: {G1 holding
            // G2 and A} ends as A plus G2's children, with resizedGroups [G1, G2]. The collection
            // must be mutable.
            resizedGroups = new List<Group>();
            while (elements.OfType<Group>().Count() > 0)
            {
                Group group = elements.OfType<Group>().First();
                resizedGroups.Add(group);
                elements.Remove(group);

                foreach (Control control in group.Children)
                {
                    elements.Add(control);
                }
            }
        }

        public void MarkGroupsAsResized(IList<Group> elements)
        {
            if (elements == null || elements.Count == 0)
            {
                return;
            }

            // Groups created in the current key frame are skipped.
            IList<string> groupsIds =
                elements.Where(element => !_services.SceneEditorServices.WasAddedInCurrentKeyFrame(element))
                    .Select(g => g.Id).ToList();
            DataCollection<string> sceneResizedGroups = _services.SceneEditorServices.CurrentKeyFrame.ResizedGroups;

            // The Contains test runs lazily as each id is reached, after earlier adds, so an id
            // already present or repeated in the input is stored once.
            foreach (string resizedGroup in groupsIds.Where(resizedGroup => !sceneResizedGroups.Contains(resizedGroup)))
            {
                sceneResizedGroups.Add(resizedGroup);
            }
        }

        public void AddToCurrentGroup(Control element, int? index = null, bool adjustBounds = true)
        {
            // The element must not already be a direct child of the edited group.
            DataContract.Assert(!(element.ParentControl == CurrentEditingGroup));

            Editor.AddToGroup(CurrentEditingGroup, element, index, adjustBounds);
        }

        public void RemoveElementFromCurrentGroup(Control control)
        {
            DataContract.RequiresState(CurrentEditingGroup != null, "CurrentEditingGroup != null");

            if (!CurrentEditingGroup.IsAncestorOf(control))
            {
                return;
            }

            Model.Views.IContainer parent = CurrentEditingGroup.ParentContainer;
            // The control moves to the group's parent container at the group's own index, and the
            // moved controls are then unselected.
            int index = parent.Children.IndexOf(CurrentEditingGroup);

            IEnumerable<Control> moved = ViewEditor.MoveToContainter(new[] { control }, parent, index, true);
            _services.SelectionServices.Unselect(moved);
        }

        internal void EnterEdit(GroupEditorRootContainer container)
        {
            _currentEditingGroup = container.Group;

            NotifyCurrentEditingGroupChanged();
        }

        internal void ExitEdit(GroupEditorRootContainer container)
        {
            DataContract.Assert(container.Group == CurrentEditingGroup);

            Group group = container.Group;

            // Selected elements inside the group are unselected before it is cleared; ToList
            // finishes the query over Selection before Unselect runs.
            _services.SelectionServices.Unselect(
                    _services.SelectionServices.Selection.OfType<ViewElement>()
                        .Where(group.IsAncestorOf)
                        .ToList());

            _currentEditingGroup = null;
            NotifyCurrentEditingGroupChanged();
        }

        public event EventHandler<EventArgs> CurrentEditingGroupChanged;

        private void NotifyCurrentEditingGroupChanged()
        {
            if (CurrentEditingGroupChanged != null)
            {
                // The sender is the new edited group, null after ExitEdit, and the args are null,
                // so handlers must read the group from sender.
                CurrentEditingGroupChanged(CurrentEditingGroup, null);
            }
        }


        private void TransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            // Forced, so it runs even with nothing queued and clears the flag, which makes a
            // pending callback do nothing.
            ProcessAddedRemovedGroups(true);
        }

        private void QueueProcessAddedRemovedGroups()
        {
            if (_processAddedRemovedGroupsQueued)
            {
                return;
            }
            _processAddedRemovedGroupsQueued = true;


            // The callback checks IsDisposed because it runs later, after the services may have
            // been disposed.
            UIElementExtensions.RunOnUi(() =>
                {
                    if (_services.IsDisposed == false)
                    {
                        ProcessAddedRemovedGroups(false);
                    }
                }, true);
        }

        private void ProcessAddedRemovedGroups(bool force)
        {
            if (force || _processAddedRemovedGroupsQueued)
            {
                _processAddedRemovedGroupsQueued = false;

                // The edited group counts as removed only if it is in Removed and not in Added. A
                // group removed and re-added in one batch therefore keeps its edit session.
                bool removed =
                    _addedRemovedGroups.Removed.Contains(CurrentEditingGroup)
                    && !_addedRemovedGroups.Added.Contains(CurrentEditingGroup);

                _addedRemovedGroups.Clear();

                if (removed)
                {
                    _services.ContainerEditServices.EndEditCurrentContainer(ControlContentsEditServices.ContainerEditSource.Other);
                }
            }
        }

        private void TreeServicesNodeAdded(object sender, NodeEventArgs e)
        {
            // Only nodes whose model is a Group are tracked, and each one schedules a deferred
            // check.
            var group = e.Node.Model as Group;
            if (group != null)
            {
                _addedRemovedGroups.Add(group);
                QueueProcessAddedRemovedGroups();
            }
        }

        private void TreeServicesNodeRemoved(object sender, NodeEventArgs e)
        {
            var group = e.Node.Model as Group;
            if (group != null)
            {
                _addedRemovedGroups.Remove(group);
                QueueProcessAddedRemovedGroups();
            }
        }
    }
}
