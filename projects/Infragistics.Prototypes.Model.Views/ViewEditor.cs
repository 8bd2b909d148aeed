/*
 * Wraps a SceneEditor: it exposes the editor's views and visual context, forwards its undo
 * manager's transaction events, and moves controls into a container. MoveToContainter collects the
 * movable controls with their component parts, can reposition them into the target's coordinates,
 * and then reparents each one. A control from another scope is replaced by a copy made through a
 * CopyPasteEditor. CopyOptions carries the settings for such copies.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.UX.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Transactions;

namespace Infragistics.Prototypes.Model.Views
{
    public class ViewEditor
    {
        private static readonly ILog _Log = Infragistics.UX.Logging.Log.GetLogger(typeof(ViewEditor));
        private readonly SceneEditor _editor;
        private readonly CopyPasteEditor _copyPasteEditor;

        public ViewEditor(SceneEditor editor)
        {

            _editor = editor;
            _copyPasteEditor = new CopyPasteEditor(editor, null, null);
        }

        public View SceneView => _editor.SceneView;

        public View View => _editor.View;

        public IVisualContext ViewContext => _editor.ViewContext;

        /// <summary>
        /// An index of -1 appends. A control already in the target is skipped in that case, and for
        /// a control from elsewhere the index is derived from z-order: the count of earlier inserts
        /// when the control is below the target, otherwise target.Count. Once an index is in use,
        /// it advances after each insert so the moved controls keep their order.
        /// </summary>
        public IEnumerable<Control> MoveToContainter(IEnumerable<Control> items, IContainer target, int index = -1, bool translate = true,
            IContainer defaultParent = null, Func<string, string> idGenerator = null)
        {
            var viewContext = _editor.ViewContext;
            var targetBounds = viewContext.GetBounds(target.Control, null);
            // Components are added next to their owning control, and Distinct makes sure a control
            // reached both directly and as a component is moved once.
            var all = ViewElementTreeHelper.InOrderTraversal(items)
                .Where(c => c.CanMoveTo(target.Owner))
                .SelectMany(s => CompositeControlEditor.GetControlComponents(s).Prefix(s)).Distinct().ToList();

            // No repositioning happens when translate is off or the target has empty bounds.
            if (translate && !targetBounds.IsEmpty)
            {
                var toTargetTransform = viewContext.GetTransform(_editor.SceneView.Content, target.Control);
                // Groups by current parent container. A group with no parent is translated only
                // when defaultParent is given.
                foreach (var group in all.GroupBy(c => c.ParentContainer))
                {
                    var defaultGroupParent = group.Key ?? defaultParent;
                    if (defaultGroupParent == null)
                        continue;

                    try
                    {
                        foreach (var c in group)
                        {
                            var g = viewContext.GetBounds(c, null);
                            if (!g.IsEmpty)
                            {
                                // The top-left corner of the control's bounds is mapped from scene
                                // content coordinates into the target container's coordinates.
                                var p = toTargetTransform.Transform(new Point(g.X, g.Y));
                                viewContext.SetPosition(c, p.ToPosition());
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed transform is logged and the rest of the group is not
                        // repositioned, but the move itself continues.
                        _Log.Error(e, "Translate to container transform failed");
                    }
                }
            }

            var scope = ObjectReference.GetScope(target.Owner);
            ObjectReference.GetId(scope);
            var count = 0;

            if (_editor.IsUndoSupported)
            {
                var transaction = _editor.DataUndoManager.ActiveTransaction;
            }

            CopyOptions copyOptions = null;
            var result = new List<Control>();
            foreach (var item in all)
            {
                var newControl = item;
                if (item.ParentContainer != null)
                {
                    if (item.ParentContainer.Control == target.Control)
                    {
                        if (index == -1)
                            continue;

                        var oldIndex = item.ParentContainer.IndexOf(item);
                        if (oldIndex == index)
                            continue;

                        // Removing the control from its old slot shifts later positions down by
                        // one. Moving from 1 to 3 therefore inserts at 2.
                        if (oldIndex < index)
                            index--;
                    }
                    else if (index == -1)
                    {
                        index = ViewElementTreeHelper.CompareZOrder(item, target.Owner) < 0 ? count++ : target.Count;
                    }

                    var itemScope = ObjectReference.GetScope(item);
                    if (itemScope != scope)
                    {
                        // Created once and shared by all copies in this call: all interactions are
                        // copied, without translation or image sources, and with fresh ids from
                        // ViewElement.NewId unless idGenerator is given.
                        if (copyOptions == null)
                            copyOptions = new CopyOptions
                            {
                                Interactions = CopyInteractions.All,
                                TranslateOnCopy = CopyOptions.Translate.None,
                                CopyImageSource = false,
                                IdGenerator = idGenerator ?? (id => ViewElement.NewId()),
                                CloneContext = new CloneContext(true),
                                ExtendSelection = false
                            };

                        newControl = _copyPasteEditor.Copy(new[] { item }, copyOptions).Single();
                    }

                    // The original is detached even when a copy was made, so the copy takes its
                    // place in the target.
                    if (item.ParentContainer != null)
                        item.ParentContainer.Remove(item);
                }

                if (index != -1)
                {
                    target.Children.Insert(index, newControl);
                    index++;
                }
                else
                {
                    target.Children.Add(newControl);
                }

                result.Add(newControl);
            }

            return result;
        }

        /// <summary>
        /// These events attach handlers directly to the editor's DataUndoManager, so no handler
        /// list is kept here.
        /// </summary>
        public event EventHandler<UndoableTransactionEventArgs> BeforeStart
        {
            add => _editor.DataUndoManager.BeforeStart += value;
            remove => _editor.DataUndoManager.BeforeStart -= value;
        }

        public event EventHandler<UndoableTransactionEventArgs> Started
        {
            add { _editor.DataUndoManager.Started += value; }
            remove { _editor.DataUndoManager.Started -= value; }
        }

        public event EventHandler<UndoableTransactionEndedEventArgs> Ended
        {
            add { _editor.DataUndoManager.Ended += value; }
            remove { _editor.DataUndoManager.Ended -= value; }
        }
    }

    public class CopyOptions
    {
        /// <summary>
        /// Defaults: no interactions, no translation, no image sources and no id generator.
        /// </summary>
        public CopyOptions()
            : this(CopyInteractions.None, Translate.None, false, null)
        {
        }

        /// <summary>
        /// Both constructors set ExtendSelection to true and leave CloneContext null.
        /// </summary>
        public CopyOptions(CopyInteractions interactions, Translate translateOnCopy, bool copyImageSource, Func<string, string> idGenerator)
        {
            Interactions = interactions;
            TranslateOnCopy = translateOnCopy;
            CopyImageSource = copyImageSource;
            IdGenerator = idGenerator;
            ExtendSelection = true;
        }

        public CopyInteractions Interactions { get; set; }
        public Translate TranslateOnCopy { get; set; }
        public bool CopyImageSource { get; set; }
        public Func<string, string> IdGenerator { get; set; }
        public CloneContext CloneContext { get; set; }
        public bool ExtendSelection { get; set; }

        public enum Translate
        {
            Absolute,
            Zero,
            None
        }
    }
}
