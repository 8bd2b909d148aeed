/*
 * Draws a rubber-band selection box while the mouse is held and dragged, and keeps the document
 * selection in step with the box. The first hold-move event of a drag captures the adorner-layer
 * transform, activates the adorner and either clears the selection or snapshots it. Each later
 * move recomputes which elements qualify and applies only the difference from the previous move.
 * Release applies one last update, raises the end event, switches back to the main tool and clears
 * all per-drag state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Tasks
{
    public class MouseSelectionTask : BaseTask, IInteractiveOperation
    {
        #region Private Members

        private readonly MouseSelectionAdornerProvider _adornerProvider;
        private readonly HashSet<DataObject> _originalSelectedObjects;

        private readonly DesignerServices _services;

        private HashSet<DataObject> _newlySelectedObjects;
        private HashSet<DataObject> _newlyUnselectedObjects;
        private Tools.MouseSelectionTool _mouseSelectionTool;
        private Matrix _transformation;
        private bool _isActive;

        #endregion Private Members

        /// <summary>
        /// Registers itself with the interactive-operations service so other tasks can see a drag
        /// selection in progress, and binds both release gestures to the same handler.
        /// </summary>
        public MouseSelectionTask(DesignerServices services, MouseSelectionAdornerProvider adornerProvider)
        {
            _services = services;
            _services.InteractiveOperationsServices.Register(this);
            _adornerProvider = adornerProvider;

            _originalSelectedObjects = new HashSet<DataObject>();

            SubscribeAndActivate(HoldMoveInput, OnHoldAndMove, false);
            SubscribeAndActivate(ReleaseInput, OnHoldRelease, false);
            SubscribeAndActivate(LeftButtonUpInput, OnHoldRelease, false);
        }

        #region Public Properties

        /// <summary>
        /// True when Shift is not held: an element must then lie fully inside the box. With Shift
        /// held, every selectable model that the box query returns qualifies.
        /// </summary>
        public bool WrapToSelect
        {
            get { return (Keyboard.Modifiers & ModifierKeys.Shift) == 0; }
        }

        /// <summary>
        /// Because this is always true, elements that were already selected when the drag began are
        /// never unselected by the box.
        /// </summary>
        public bool IncreaseSelectionOnly
        {
            get { return true; }
        }

        #endregion Public Properties

        
        #region Static methods

        /// <summary>
        /// Null-tolerant concatenation: a null side counts as empty. It does not remove duplicates.
        /// </summary>
        private static IEnumerable<T> Union<T>(IEnumerable<T> set1, IEnumerable<T> set2)
        {
            if (set1 == null)
            {
                if (set2 == null)
                {
                    return DataPool.Empty<T>();
                }

                return set2;
            }

            if (set2 == null)
            {
                return set1;
            }

            return UnionSafe(set1, set2);
        }

        /// <summary>
        /// A null source gives null, which Union treats as empty. A null except set returns the
        /// source unchanged.
        /// </summary>
        private static IEnumerable<T> Except<T>(HashSet<T> source, HashSet<T> except)
        {
            if (source == null)
            {
                return null;
            }

            if (except == null)
            {
                return source;
            }

            return ExceptSafe(source, except);
        }

        #endregion Static methods

        #region Private static methods

        private static IEnumerable<T> UnionSafe<T>(IEnumerable<T> set1, IEnumerable<T> set2)
        {
            foreach (T t in set1)
            {
                yield return t;
            }

            foreach (T t in set2)
            {
                yield return t;
            }
        }

        private static IEnumerable<T> ExceptSafe<T>(HashSet<T> source, HashSet<T> except)
        {
            foreach (T element in source)
            {
                if (!except.Contains(element))
                {
                    yield return element;
                }
            }
        }

        #endregion Private static methods


        
        #region Event Handlers

        /// <summary>
        /// The cast to MouseSelectionTool throws if another tool is active when the first move
        /// arrives.
        /// </summary>
        private void OnHoldAndMove(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            var gesture = (Designers.Input.GestureData)e.Parameter;
            var input = (Designers.Input.MouseGesture)gesture.InputGesture;

            // Runs once per drag. _isActive stays true until OnHoldRelease, so later moves skip
            // straight to the update below.
            if (!_isActive)
            {
                _transformation = _services.LayerServices.InputToAdornerLayerTransformation;
                _mouseSelectionTool = (Tools.MouseSelectionTool)_services.ToolServices.ActiveTool;

                _isActive = true;

                // The box is anchored at the point where the tool was activated, not at the first
                // move, so it covers the full drag.
                _adornerProvider.MouseSelectionAdorner.Activate(_transformation.Transform(_mouseSelectionTool.MousePositionWhenActivated));

                if (!_mouseSelectionTool.KeepCurrentSelection)
                {
                    _services.SelectionServices.UnselectAll();
                }
                else
                {
                    // The snapshot lets UpdateSelection skip these elements, so the box neither
                    // re-adds them nor reports them as new.
                    foreach (DataObject selectedObject in _services.SelectionServices.Selection)
                    {
                        _originalSelectedObjects.Add(selectedObject);
                    }
                }

                if (OperationBegan != null) OperationBegan(this, EventArgs.Empty);
            }

            _adornerProvider.MouseSelectionAdorner.UpdatePosition(_transformation.Transform(input.MousePosition));
            UpdateSelection(_adornerProvider.MouseSelectionAdorner.GetTranslatedDimensions(_mouseSelectionTool.GesturePosition));
        }

        private void OnHoldRelease(object sender, Designers.Tools.ExecutedToolEventArgs e)
        {
            if (_isActive)
            {
                UpdateSelection(_adornerProvider.MouseSelectionAdorner.GetTranslatedDimensions(_mouseSelectionTool.GesturePosition));
                _isActive = false;

                if (OperationEnded != null) OperationEnded(this, EventArgs.Empty);
            }

            // Runs even when no drag happened. Nulling the diff sets means the elements selected
            // by the box stay selected, and the next drag starts from an empty history.
            _services.ToolServices.ActivateTool(_services.MainTool);
            _originalSelectedObjects.Clear();
            _newlySelectedObjects = null;
            _newlyUnselectedObjects = null;
        }

        #endregion Event Handlers

        #region Private/Internal Methods

        /// <summary>
        /// Collects the elements that qualify now, then diffs them against the previous call. If
        /// the last call found {A, B} and this one finds {B, C}, A is unselected and C is selected,
        /// and B is left alone.
        /// </summary>
        private void UpdateSelection(Rect rect)
        {
            HashSet<DataObject> newlySelectedObjects = null;
            HashSet<DataObject> newlyUnselectedObjects = null;

            var boundsThatSceneElements = new List<Rect>();

            GeneralTransform toRootTransform = _services.LayerServices.ModelViewToElementTransformation(Application.Current.RootVisual);


            foreach (DataObject element in _services.ModelViewServices.GetModelsIn(rect, _services.IsSelectableBySelectionBox))
            {
                // Iteration stops at the root model; any models after it in the query result are
                // ignored.
                if (element == _services.ModelRoot)
                    break;

                bool blocksSelectionBehind = _services.ControlDesignServices.GetMetadata(element).BlocksSelectionBehind;

                Rect elementBounds = Rect.Empty;

                // Bounds are only needed for the containment test or the blocking test. Otherwise
                // they stay Rect.Empty and the blocking check trivially passes while no blockers
                // are recorded.
                if (WrapToSelect || blocksSelectionBehind || boundsThatSceneElements.Count > 0)
                {
                    elementBounds = toRootTransform.TransformBounds(_services.Tree.GetBounds(element));
                }

                bool wrapInSelection = !WrapToSelect || rect.Contains(elementBounds);
                if (wrapInSelection)
                {
                    if (!IsCoveredByBlockingBehindElement(elementBounds, boundsThatSceneElements))
                    {
                        if (!_originalSelectedObjects.Contains(element))
                        {
                            if (newlySelectedObjects == null)
                            {
                                newlySelectedObjects = new HashSet<DataObject>();
                            }
                            newlySelectedObjects.Add(element);
                        }
                        else if (!IncreaseSelectionOnly)
                        {
                            if (newlyUnselectedObjects == null)
                            {
                                newlyUnselectedObjects = new HashSet<DataObject>();
                            }
                            newlyUnselectedObjects.Add(element);
                        }
                    }
                }

                // A blocker is itself tested before its bounds are recorded, so it can be
                // selected. Only elements found after it, and lying fully inside its bounds, are
                // excluded.
                if (blocksSelectionBehind)
                {
                    boundsThatSceneElements.Add(elementBounds);
                }
            }

            // unselect the newly and currently selected elements that are not in the set anymore, they need to be removed. 
            // newlySelectedObjects that are not on newSelectedObjects, will be removed from the selection
            _services.SelectionServices.Unselect(Union(Except(_newlySelectedObjects, newlySelectedObjects), Except(newlyUnselectedObjects, _newlyUnselectedObjects)));

            // selected the new elements found by mouse move that did not exist in newlySelectedObjects, they are the freshly entered elements and need to be added.
            _services.SelectionServices.Select(Union(Except(newlySelectedObjects, _newlySelectedObjects), Except(_newlyUnselectedObjects, newlyUnselectedObjects)));

            _newlySelectedObjects = newlySelectedObjects;
            _newlyUnselectedObjects = newlyUnselectedObjects;
        }

        /// <summary>
        /// An element is covered only if one blocker's bounds wholly contain it. Partial overlap
        /// with one or more blockers does not count.
        /// </summary>
        private bool IsCoveredByBlockingBehindElement(Rect element, List<Rect> elementsThatBlockSelectionBehind)
        {
            for (int i = 0; i < elementsThatBlockSelectionBehind.Count; i++)
            {
                Rect elementBounds = elementsThatBlockSelectionBehind[i];

                if (elementBounds.Contains(element))
                {
                    return true;
                }
            }

            return false;
        }

        public event EventHandler OperationBegan;

        public event EventHandler OperationEnded;
        #endregion Private/Internal Methods
    }
}
