/*
 * Saves selection snapshots onto a stack and restores them in last-in, first-out order. Each
 * snapshot stores ObjectReference strings for the selected ViewElements, the control of the
 * container being edited and the sub-selection. Restoring resolves each reference through
 * SceneEditorServices.Get and quietly skips any that no longer resolve. Restore first reselects,
 * then reactivates the sub-selected cell, and finally re-enters the saved container edit.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Represents the service used to store and restore the current selection.
    /// </summary>
    public class SelectionStore
    {
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Each SaveSelection call pushes one entry and each RestoreSelection call pops one, so
        /// calls pair up like brackets.
        /// </summary>
        private readonly Stack<SelectionState> _savedSelections;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionStore"/> class.
        /// </summary>
        /// <param name="services">The parent services.</param>
        public SelectionStore(ViewDesignerServices services)
        {
            _services = services;
            _savedSelections = new Stack<SelectionState>();
        }

        #endregion

        /// <summary>
        /// Saves the current selection state.
        /// </summary>
        /// <param name="clear">If set to <see langword="true"/>, the current selection gets cleared after the selection is saved.</param>
        public void SaveSelection(bool clear = false)
        {
            SelectionState state = default(SelectionState);
            // Selected items that are not ViewElements are dropped from the snapshot.
            state.Selection = _services.SelectionServices.Selection.OfType<ViewElement>().Select(ObjectReference.Build).ToArray();
            if (_services.ContainerEditServices.CurrentContainer != null)
            {
                Control editedContainer = _services.ContainerEditServices.CurrentContainer.Control;
                if (editedContainer != null)
                {
                    state.EditedContainer = ObjectReference.Build(editedContainer);
                }
            }

            var subSelection = _services.SelectionServices.SubSelection as ViewElement;
            if (subSelection != null)
            {
                state.SubSelection = ObjectReference.Build(subSelection);
            }

            // The selection is cleared only after the snapshot has been captured.
            if (clear)
            {
                _services.SelectionServices.UnselectAll();
            }

            _savedSelections.Push(state);
        }

        /// <summary>
        /// Restores the last selection state previously saved.
        /// </summary>
        public void RestoreSelection()
        {
            // A restore with nothing saved does nothing.
            if (_savedSelections.Count == 0)
            {
                return;
            }

            SelectionState state = _savedSelections.Pop();
            // References that no longer resolve are filtered out; if none resolve, SelectOnly
            // receives an empty sequence.
            _services.SelectionServices.SelectOnly(state.Selection.Select(id => _services.SceneEditorServices.Get(id)).Where(e => e != null));
            if (state.SubSelection != null)
            {
                var subSelection = _services.SceneEditorServices.Get(state.SubSelection);
                if (subSelection != null)
                {
                    _services.ControlDesignServices.ActivateCell(subSelection, false);
                }
            }

            // The container edit is restored last, after the selection and the sub-selection.
            if (state.EditedContainer != null)
            {
                var editedContainer = _services.SceneEditorServices.Get(state.EditedContainer);
                if (editedContainer != null)
                {
                    _services.ContainerEditServices.EditContainer(editedContainer);
                }
            }
        }

        /// <summary>
        /// A field stays null when nothing of that kind was present at save time; RestoreSelection
        /// checks both single references for null.
        /// </summary>
        private struct SelectionState
        {
            public string[] Selection;
            public string EditedContainer;
            public string SubSelection;
        }
    }
}
