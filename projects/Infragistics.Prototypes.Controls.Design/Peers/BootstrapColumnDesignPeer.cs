/*
 * Acts as the design-time peer for one column (cell) of a row: it supplies the column's
 * property-panel entries and toolbar actions, forwards resizing to a child peer, and handles
 * dragging controls into the column. The first DragOver of a drag opens a drawing canvas and
 * snapshots each dragged control's parent, index, opacity and auto-height. Each DraggingOver
 * hit-tests the pointer to a direct child and a left or right half, draws insertion cursors and
 * starts a 200 ms timer when that target changes. When the timer fires, the controls are moved
 * into place as a live preview and faded in. Drop either keeps that previewed placement or inserts
 * at the last hovered spot, while DragOut disposes the canvas and puts the snapshotted controls
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Controls.Bootstrap;
using Infragistics.Prototypes.Controls.Design.Controls;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Editors;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Services;
using System.Windows;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls.Design.Services;
using ImageSize = Infragistics.Prototypes.Model.Views.Controls.Bootstrap.ImageSize;
using BootstrapContainer = Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapContainer;
using ColorEditor = Infragistics.Prototypes.Controls.Design.Editors.ColorEditor;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class BootstrapColumnDesignPeer : IElementsAndLayersPeer, IContainerManager, IDesignPeer, IPropertyEditorPeer, IContainerPropertyEditorPeer, IResizePeer
    {
        #region Fields

        /// <summary>
        /// Wait before a live preview is made; DraggingOver starts the timer again whenever the
        /// hovered child or its side changes, so briefly crossing children doesn't rearrange them.
        /// </summary>
        private const int PreviewDelay = 200; // milliseconds

        /// <summary>
        /// Shared ease-in curve for the preview fade: a quadratic ease-in squares its input, so
        /// halfway through the fade a control shows only a quarter of its original opacity.
        /// </summary>
        private static readonly EasingFunctionBase _OpacityEasing = new QuadraticEase
        {
            EasingMode = EasingMode.EaseIn
        };

        private readonly Column _column;
        private readonly IDesignManagerHelper _helper;
        private readonly SceneEditor _sceneEditor;
        private readonly CopyPasteEditor _copyPasteEditor;
        /// <summary>
        /// Provides the base list of child properties that GetChildEditableProperties extends with
        /// margin and horizontal alignment.
        /// </summary>
        private readonly IContainerPropertyEditorPeer _containerPropertyEditorPeer;
        /// <summary>
        /// Resizes this column as a child of its grandparent control; every IResizePeer member here
        /// just forwards to it.
        /// </summary>
        private readonly BootstrapContainerChildDesignPeer _bootstrapChildPeer;
        private readonly BootstrapBoxEditor _editor;

        /// <summary>
        /// Last hit-tested target (a direct child, the column itself, or null) and its side; Drop
        /// and Insert reuse them to pick the insertion index, and DragOut resets them.
        /// </summary>
        private Control _lastHoveredControl;
        private ControlArea _lastHoveredArea;
        /// <summary>
        /// Non-null from the first DragOver until DragOut, so it also marks that the one-time drag
        /// setup has already run.
        /// </summary>
        private IEditorCanvas _dropZoneCanvas;

        /// <summary>
        /// Position of the last accepted pointer move, used to ignore tiny movements while a
        /// preview is shown.
        /// </summary>
        private Point _lastMousePosition;
        /// <summary>
        /// Rectangles drawn last time; DrawCursor compares against them and only clears and redraws
        /// the canvas when either one changes.
        /// </summary>
        private Rect _lastCursorBounds;
        private Rect _lastColumnCursorBounds;
        private System.Windows.Threading.DispatcherTimer _previewTimer;
        /// <summary>
        /// Snapshot of the dragged top-level controls and their original placement; null outside a
        /// drag and after Drop, which keeps ClearPreview from moving dropped controls back.
        /// </summary>
        private List<DraggedControl> _draggedControls;
        /// <summary>
        /// Set once a preview has moved the controls, so Drop returns them where they are instead
        /// of inserting them again.
        /// </summary>
        private bool _isPreviewing;
        /// <summary>
        /// True when every dragged control already sits directly in this column; the column outline
        /// is then only drawn while the pointer is over the column itself.
        /// </summary>
        private bool _draggingFromInside;
        /// <summary>
        /// Environment.TickCount in milliseconds when the fade began; OnTick measures the elapsed
        /// time from it.
        /// </summary>
        private long _previewStartTime;

        #endregion

        #region Constructor

        /// <summary>
        /// The preview timer is created stopped and only started from DraggingOver; each tick stops
        /// it again, so it acts as a one-shot delay.
        /// </summary>
        public BootstrapColumnDesignPeer(Column column, IDesignManagerHelper helper, SceneEditor sceneEditor, CopyPasteEditor copyPasteEditor, BootstrapBoxEditor editor)
        {
            _column = column;
            _helper = helper;
            _sceneEditor = sceneEditor;
            _copyPasteEditor = copyPasteEditor;
            _containerPropertyEditorPeer = new BootstrapContainerPropertyEditorPeer(column, helper, editor);
            _editor = editor;

            _previewTimer = new System.Windows.Threading.DispatcherTimer();
            _previewTimer.Interval = TimeSpan.FromMilliseconds(PreviewDelay);
            _previewTimer.Stop();
            _previewTimer.Tick += OnPreviewTimerElapsed;

            // The column's parent is treated as a Row elsewhere; the row's parent is the container
            // handed to the child peer that does the resizing.
            _bootstrapChildPeer = new BootstrapContainerChildDesignPeer(column.ParentControl.ParentControl, _column, helper, editor, false, false);
        }
        #endregion Constructor

        #region ModelElement
        Models.Data.DataObject IDesignPeer.Control { get { return _column; } }

        public IContainer Container
        {
            get { return _column; }
        }

        object IDesignPeer.State { get; set; }

        bool IContainerManager.EnableSnapping
        {
            get { return false; }
        }

        public bool DragEnabledForImmediateChildren
        {
            get { return true; }
        }

        bool IContainerManager.DragOutEnabledOnClickDrag { get { return true; } }

        bool IElementsAndLayersPeer.ListBottomToTop { get { return true; } }

        /// <summary>
        /// Maps the model column to its rendered container, unwrapping a scrollable wrapper if one
        /// is present.
        /// </summary>
        private Infragistics.Prototypes.Controls.Bootstrap.BootstrapContainer Visual
        {
            get { return _helper.ToVisual(_column).FromScrollableContainer(); }
        }

        private BootstrapFormFactor FormFactor
        {
            get { return Visual.GetFormFactor(); }
        }
        #endregion ModelElement

        #region IPoperyEditorPeer

        /// <summary>
        /// Add and Duplicate are grouped in one list entry, while Remove, Edit Content and Size to
        /// Content stand alone; the parent cast to Row throws InvalidCastException if the column
        /// isn't directly inside a row.
        /// </summary>
        IList<IEditorAction> IPropertyEditorPeer.GetEditorActions()
        {
            var row = (Row)_column.ParentControl;

            return new IEditorAction[]
            {
                new EditorActionList
                {
                    Actions =
                    {
                        new AddColumnEditorAction(row, _helper, _editor),
                        new DuplicateColumnEditorAction(row, _helper, _editor, _copyPasteEditor),
                    }
                },
                new RemoveColumnEditorAction(row, _helper, _editor),
                new EditColumnContentAction(_helper),
                new VerticalAutoSizeColumnEditorAction(_helper),
            };
        }

        /// <summary>
        /// The form factor read from the editor picks the responsive category in which the
        /// "Highlight Hidden Elements" checkbox appears. The image-size combo is offered only when
        /// exactly one column is selected, it has a background image, and the rendered image
        /// reports a valid source.
        /// </summary>
        IEnumerable<IEditableProperty> IPropertyEditorPeer.GetEditableProperties()
        {
            BootstrapFormFactor formFactor = _editor.GetFormFactor(_column);
            return new[]
            {
                EditableProperty.Create(
                    Column.BackgroundProperty, PropertyEditorCategories.Shape,
                    0, 0, 0, null, HorizontalAlignment.Left, editor: typeof(ColorEditor), propertyPeerName: "BackgroundPropertyColorControl"),

                EditableProperty.Create(BootstrapContainer.MarginExtensionProperty, PropertyEditorCategories.Layout, 0, 0, 0, VerticalAlignment.Top, caption: "Margin", editorFactory:()=> { return new ThicknessEditor(200) { ShowCaption = true, ControlTooltip = "Adjust the space between the selected element and its surroundings" }; }, propertyPeerName: "ThicknessEditor"),

                EditableProperty.Create(BootstrapContainer.IgnoreFormFactorVisibilityExtensionProperty, BootstrapContainerPropertyEditorPeer.GetResponsiveCategoryWithFormFactor(formFactor), 0, 2, 5, caption: "Highlight Hidden Elements", editorFactory: () => { return new CheckBoxEditor
            {
                Margin = new Thickness(1, 7, 0, 0),
                HelpText = "Peek at hidden UI elements/cells while designing. To always show, set it to VISIBLE"
            }; }, propertyPeerName: "GenericCheckBoxEditor"),

                new Editors.ImagePickEditor.ImageSourceEditableProperty
                {
                    DeclaringType = typeof(Column),
                    Name = Column.BackgroundImageProperty.Name,
                    Category = PropertyEditorCategories.Shape,
                    Position = new GridPosition
                    {
                        Row = 1,
                        Column = 0,
                        VerticalAlignment = VerticalAlignment.Top
                    },
                    Editor = new EditorAttribute(() => new Editors.ImagePickEditor(_helper.GetService<IEnvironmentServices>(), _helper.ToVisual(_column).FindVisualChildByType<Infragistics.Prototypes.Controls.CustomImage>()), "ImagePickEditorStyle")
                },
                EditableProperty.Create(
                    Column.BackgroundImageStretchProperty, PropertyEditorCategories.Shape,
                    1, 1, 0, null, null, null, null, null,
                    () => new EditableComboBoxEditor
                    {
                        Values = new[] { ImageSize.SizeToImage, ImageSize.StretchToFill, ImageSize.Stretch }.Cast<object>().ToList(),
                        ToStringConverter = StretchToStringConverter,
                        ControlTooltip = "Image Size"
                    },
                    "ImageSizeComboBoxEditor", null, null, null,
                    elements => elements.Count() == 1 && ((Column)elements.Single()).BackgroundImage != null && CurrentBackgroundImageIsValid(),
                    null, true, new[] { Column.BackgroundImageProperty.Name })
            };
        }

        /// <summary>
        /// Returns true when no rendered image is found, so the stretch editor is hidden only when
        /// an image exists and reports an invalid source.
        /// </summary>
        private bool CurrentBackgroundImageIsValid()
        {
            var image = _helper.ToVisual(_column).FindVisualChildByType<CustomImage>();
            if (image == null)
                return true;

            return image.ValidSource;
        }

        /// <summary>
        /// Turns an ImageSize value into the combo caption; any value other than the three listed
        /// is shown as "Stretch to Fill".
        /// </summary>
        private string StretchToStringConverter(object arg)
        {
            ImageSize value = (ImageSize)arg;
            switch (value)
            {
                case ImageSize.SizeToImage:
                    return "Size to Image";
                case ImageSize.StretchToFill:
                    return "Stretch to Fill";
                case ImageSize.Stretch:
                    return "Stretch";
                default:
                    return "Stretch to Fill";
            }
        }

        /// <summary>
        /// Starts from the base peer's child properties and adds margin and horizontal alignment
        /// editors; Union drops entries that compare equal under the default comparer.
        /// </summary>
        IEnumerable<IEditableProperty> IContainerPropertyEditorPeer.GetChildEditableProperties(Control child)
        {
            IEnumerable<IEditableProperty> fromPeer = _containerPropertyEditorPeer.GetChildEditableProperties(child);
            return fromPeer.Union(new IEditableProperty[]
            {
                EditableProperty.Create(BootstrapContainer.MarginExtensionProperty, PropertyEditorCategories.Layout, 0, 0, 0, VerticalAlignment.Top, caption: "Margin", editorFactory:()=> { return new ThicknessEditor(200) { ShowCaption = true, ControlTooltip = "Adjust the space between the selected UI element and its surroundings" }; }, propertyPeerName: "ThicknessEditor"),
                new HorizontalAlignmentEditor.EditableProperty(_helper.GetService<IControlDesignPeerFactory>()),
            });
        }

        #endregion IPoperyEditorPeer

        #region IResizePeer

        void IResizePeer.Reset()
        {
            _bootstrapChildPeer.Reset();
        }

        void IResizePeer.Resize(Bounds oldBounds, Bounds newBounds, InteractiveOperation operation)
        {
            _bootstrapChildPeer.Resize(oldBounds, newBounds, operation);
        }

        Bounds IResizePeer.GetBounds()
        {
            return _bootstrapChildPeer.GetBounds();
        }
        #endregion IResizePeer

        #region IContainerManager

        /// <summary>
        /// Items leave the column only once their bounds no longer overlap the column's bounds at
        /// all; any partial overlap keeps them inside.
        /// </summary>
        bool IContainerManager.ShouldDragOut(Rect itemsBounds)
        {
            var containerBounds = _helper.GetBounds(_column);
            return !containerBounds.OverlapsWith(itemsBounds);
        }

        /// <summary>
        /// Accepts every item; anything that isn't a Control is filtered out later by OfType in the
        /// drop paths.
        /// </summary>
        bool IContainerManager.CanDrop(IEnumerable<Models.Data.DataObject> items)
        {
            return true;
        }

        /// <summary>
        /// The timer is stopped first so a pending tick can't start a preview after the drop has
        /// been handled.
        /// </summary>
        IEnumerable<Models.Data.DataObject> IContainerManager.Drop(IEnumerable<Models.Data.DataObject> items, Point mousePosition)
        {
            StopPreviewTimer();

            if (_isPreviewing)
            {
                // Ease(1) is 1, so this sets each control back to exactly its recorded opacity,
                // ending any fade still in progress.
                SetOpacity(1.0);
                var list = _draggedControls.Select(s => s.Control).ToList();
                // Clearing the snapshot before returning means a following DragOut's ClearPreview
                // finds nothing to restore and leaves the dropped controls in place.
                _draggedControls = null;
                return list;
            }
            _draggedControls = null;

            if (_lastHoveredControl != null)
            {
                // Hovering the column's own background passes null, which makes the private Drop
                // append the items after the last child.
                if (_lastHoveredControl == _column)
                {
                    return Drop(items.OfType<Control>(), null, _lastHoveredArea);
                }
                else
                {
                    return Drop(items.OfType<Control>(), _lastHoveredControl, _lastHoveredArea);
                }
            }

            // Without a hover target, the drop position is hit-tested again to find one.
            return Drop(items.OfType<Control>(), mousePosition);
        }

        /// <summary>
        /// Setup runs only on the first call of a drag, because the canvas stays non-null until
        /// DragOut. The snapshot is therefore taken before any preview moves the controls, so the
        /// recorded indices reflect the layout before the drag.
        /// </summary>
        bool IContainerManager.DragOver(IEnumerable<Models.Data.DataObject> items, Point mousePosition)
        {
            if (_dropZoneCanvas == null)
            {
                _dropZoneCanvas = _helper.GetEditorCanvas(_column);
                _dropZoneCanvas.Clear();

                _draggedControls = GetDraggedControls(items);
                _draggingFromInside = _draggedControls.All(c => c.Control.ParentElement == _column);
            }
            return true;
        }

        /// <summary>
        /// Finds the child and half under the pointer, starts the preview delay when that target
        /// changes and redraws the cursors.
        /// </summary>
        void IContainerManager.DraggingOver(Point mousePosition)
        {
            ControlArea area;
            var e = GetControlAtPosition(mousePosition, out area);
            // The pointer is over one of the controls being moved, for instance after a preview
            // placed it there; the pending preview is cancelled and the hover state is left
            // unchanged.
            if (_draggedControls != null && _draggedControls.Any(c => c.Control == e))
            {
                StopPreviewTimer();
                return;
            }

            // While previewing, moves of less than 2 px are ignored. The stored position isn't
            // updated on those moves, so slow drifting still counts once it reaches 2 px from the
            // last accepted point, for example from (100,50) to (102,50).
            if (_isPreviewing)
            {
                if (_lastMousePosition.GetDistance(mousePosition) < 2)
                    return;
            }
            _lastMousePosition = mousePosition;

            // Hover tracking and drawing only happen after DragOver has created the canvas.
            if (_dropZoneCanvas != null)
            {
                // Staying over the same child and half just redraws the cursor; only a change of
                // child or side starts the preview delay.
                if (e != _lastHoveredControl || _lastHoveredArea != area)
                {
                    StartPreviewTimer();
                    _lastHoveredControl = e;
                    _lastHoveredArea = area;
                }
                DrawCursor(e, area);
            }
        }

        /// <summary>
        /// Resets the cached cursor rectangles so the next drag redraws. The timer is stopped
        /// before ClearPreview so a tick can't re-apply a preview after the controls are put back,
        /// and the snapshot is needed by ClearPreview before it is dropped.
        /// </summary>
        void IContainerManager.DragOut()
        {
            if (_dropZoneCanvas != null)
            {
                _dropZoneCanvas.Dispose();
                _dropZoneCanvas = null;
            }

            _lastCursorBounds = Rect.Empty;
            _lastColumnCursorBounds = Rect.Empty;
            _lastHoveredControl = null;
            _lastHoveredArea = ControlArea.None;
            _draggingFromInside = false;

            StopPreviewTimer();
            ClearPreview();
            if (_draggedControls != null)
            {
                _draggedControls = null;
            }
        }

        /// <summary>
        /// Uses the last hover target when there is one; otherwise index -1 tells the private
        /// Insert to append. The returned array always has one entry, which is null when the
        /// element isn't a Control.
        /// </summary>
        IEnumerable<Models.Data.DataObject> IContainerManager.Insert(Models.Data.DataObject element, IContainer defaultContainer, bool translate, int? index)
        {
            var control = element as Control;
            if (control != null)
            {
                if (_lastHoveredControl != null)
                {
                    Drop(new[] { control }, _lastHoveredControl, _lastHoveredArea);
                }
                else
                {
                    int i = -1;
                    Insert(control, _helper.GetBounds(element), ref i);
                }
            }

            return new[] { control };
        }

        void IDesignPeer.Activate()
        {
        }

        void IDesignPeer.Deactivate()
        {
        }

        #endregion IContainerManager

        #region Drop indicator

        /// <summary>
        /// Left means insert before the hovered child and Right after it; the column itself reports
        /// Right, and None means nothing relevant was hit.
        /// </summary>
        private enum ControlArea
        {
            None,
            Left,
            Right
        }

        /// <summary>
        /// Takes the top-level elements among the dragged controls in z-order and records each
        /// one's parent, index (-1 without a parent), opacity and auto-height, so ClearPreview and
        /// SetOpacity can later restore them.
        /// </summary>
        private static List<DraggedControl> GetDraggedControls(IEnumerable<Models.Data.DataObject> items)
        {
            var list = new List<DraggedControl>();
            foreach (var visualItem in ViewElementTreeHelper.GetTopLevelElements(items.OfType<Control>())
                .OrderBy((Func<Control, Control, int>)ViewElementTreeHelper.CompareZOrder))
            {
                var parent = visualItem.ParentContainer;
                var index = parent != null ? parent.IndexOf(visualItem) : -1;
                list.Add(new DraggedControl
                {
                    Control = visualItem,
                    OriginalContainer = parent,
                    OriginalIndex = index,
                    OriginalOpacity = visualItem.Opacity,
                    OriginalAutoHeight = visualItem.GetBounds().AutoHeight
                });
            }

            return list;
        }


        private void ClearCursor()
        {
            if (_dropZoneCanvas != null)
                _dropZoneCanvas.Clear();
        }

        /// <summary>
        /// Draws a 6 px insertion bar centred on the hovered child's left or right edge and
        /// reaching 3 px past its top and bottom. For a child at (100,20) sized 50×30 on its Right
        /// side, the bar is Rect(147,17,6,36). The column outline is drawn when dragging in from
        /// outside, or when the pointer is over the column or nothing at all.
        /// </summary>
        private void DrawCursor(Control element, ControlArea area)
        {
            var targetBounds = Rect.Empty;
            var isColumn = (element == null) || (element == _column);
            if (!isColumn)
            {
                var bounds = _helper.GetBounds(element);
                if (!bounds.IsEmpty)
                {
                    if (area == ControlArea.Right)
                    {
                        targetBounds = new Rect(bounds.Right - 3, bounds.Top - 3, 6, bounds.Height + 6);
                    }
                    else
                    {
                        targetBounds = new Rect(bounds.Left - 3, bounds.Top - 3, 6, bounds.Height + 6);
                    }
                }
            }

            var columnBounds = Rect.Empty;
            var bounds2 = _helper.GetBounds(_column);
            if (!bounds2.IsEmpty)
            {
                // When reordering within the column, the outline appears only over the column's
                // background, so only the insertion bar marks the target.
                if (!_draggingFromInside || isColumn)
                {
                    columnBounds = bounds2;
                }
            }

            // Redrawing only on change avoids clearing and drawing the canvas on every mouse move.
            if (_lastColumnCursorBounds != columnBounds || _lastCursorBounds != targetBounds)
            {
                _lastCursorBounds = targetBounds;
                _lastColumnCursorBounds = columnBounds;

                ClearCursor();
                if (!columnBounds.IsEmpty)
                {
                    _dropZoneCanvas.Draw(new InsertOnColumnCursor(), columnBounds);
                }
                if (!targetBounds.IsEmpty)
                {
                    _dropZoneCanvas.Draw(new ContainerInsertCursor(), targetBounds);
                }
            }
        }

        #endregion Drop indicator

        #region Preview

        private void StartPreviewTimer()
        {
            _previewTimer.Start();
        }

        private void StopPreviewTimer()
        {
            _previewTimer.Stop();
        }

        /// <summary>
        /// Stops itself first so each hover change produces at most one preview, placed at the
        /// latest hover target.
        /// </summary>
        private void OnPreviewTimerElapsed(object sender, EventArgs e)
        {
            StopPreviewTimer();

            if (_draggedControls != null)
            {
                PreviewElements(_draggedControls, _lastHoveredControl, _lastHoveredArea);
            }
        }

        /// <summary>
        /// Previews only while a transaction is in progress; otherwise nothing moves. The flag is
        /// set before moving the controls so Drop later keeps them where they are. The fade start
        /// time is recorded and OnTick is hooked to every rendered frame; layout is then forced so
        /// the moved controls have updated bounds when the cursor is redrawn on the UI thread.
        /// </summary>
        private void PreviewElements(IList<DraggedControl> controls, Control relativeToControl, ControlArea area)
        {
            if (_helper.IsTransactionInProgress)
            {
                _isPreviewing = true;
                Drop(controls.Select(c => c.Control), relativeToControl, area).ToList();

                _previewStartTime = Environment.TickCount;
                System.Windows.Media.CompositionTarget.Rendering += OnTick;

                ForceLayoutUpdate();

                UIElementExtensions.RunOnUi(
                    () =>
                    {
                        if (_lastHoveredControl != null)
                        {
                            DrawCursor(_lastHoveredControl, _lastHoveredArea);
                        }
                    }, true);
            }
        }

        /// <summary>
        /// Unhooks the fade first. Controls are reinserted in ascending original index, so earlier
        /// slots are refilled before later ones: with originals at indices 1 and 3, inserting at 1
        /// and then at 3 rebuilds the old order. A control with no current parent is left alone,
        /// and one recorded without a container is removed but not reinserted.
        /// </summary>
        private void ClearPreview()
        {
            System.Windows.Media.CompositionTarget.Rendering -= OnTick;

            if (_helper.IsTransactionInProgress && _draggedControls != null)
            {
                foreach (var control in _draggedControls.OrderBy(c => c.OriginalIndex))
                {
                    control.Control.Opacity = control.OriginalOpacity;

                    var parent = control.Control.ParentContainer;
                    if (parent != null)
                    {
                        parent.Remove(control.Control);
                        if (control.OriginalContainer != null)
                        {
                            control.OriginalContainer.Insert(control.OriginalIndex, control.Control);
                            // Insert may have switched auto-height on for a stretched control, so
                            // the recorded value is put back when it differs.
                            if (control.OriginalAutoHeight != control.Control.GetBounds().AutoHeight)
                                control.Control.SetAutoHeight(control.OriginalAutoHeight);
                        }
                    }
                }
            }

            // Flags are reset even when no transaction was open and nothing was moved.
            _previewStartTime = 0;
            _isPreviewing = false;
        }

        /// <summary>
        /// Fades over 400 ms from the preview start: after 100 ms the factor is 0.25, eased to
        /// 0.0625, times each control's original opacity. From 400 ms on, opacity is set to full
        /// and the handler unhooks itself.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            var elapsed = Environment.TickCount - _previewStartTime;
            if (elapsed >= 400)
            {
                SetOpacity(1.0);
                System.Windows.Media.CompositionTarget.Rendering -= OnTick;
            }
            else
            {
                SetOpacity(elapsed / 400.0);
            }
        }

        /// <summary>
        /// Scales each control's recorded original opacity rather than its current one, so the fade
        /// never builds on an already reduced value, and a factor of 1 restores it exactly.
        /// </summary>
        private void SetOpacity(double factor)
        {
            if (_draggedControls != null)
            {
                for (int i = 0; i < _draggedControls.Count; i++)
                {
                    var control = _draggedControls[i];
                    control.Control.Opacity = _draggedControls[i].OriginalOpacity * _OpacityEasing.Ease(factor);
                }
            }
        }

        /// <summary>
        /// Runs layout synchronously so bounds used for the cursor reflect the controls just moved
        /// by the preview.
        /// </summary>
        private void ForceLayoutUpdate()
        {
            Infragistics.Prototypes.Controls.Bootstrap.BootstrapContainer visual = Visual;
            if (visual != null)
            {
                visual.UpdateLayout();
            }
        }

        #endregion Preview

        private IEnumerable<Control> Drop(IEnumerable<Control> items, Point modelLayerPosition)
        {
            ControlArea area;
            var relativeToControl = GetControlAtPosition(modelLayerPosition, out area);

            return Drop(items, relativeToControl, area);
        }

        /// <summary>
        /// The default index is the child count, which appends. A hovered child not found among the
        /// column's children gives index 0, and Right moves the index past the child. Items go into
        /// consecutive slots: with children [A,B,C], hovering B on the Right and dropping X and Y
        /// from elsewhere gives [A,B,X,Y,C]. Insert may lower the index through ref when an item
        /// comes from this same column.
        /// </summary>
        private IEnumerable<Control> Drop(IEnumerable<Control> items, Control relativeToControl, ControlArea area)
        {
            int index = ((Column)Container).Children.Count;
            if (relativeToControl != null && relativeToControl != _column)
            {
                index = ((Column)Container).Children.IndexOf(relativeToControl);
                if (index == -1)
                {
                    index = 0;
                }
                else if (area == ControlArea.Right)
                {
                    index++;
                }
            }

            var list = items.OfType<Control>().ToList();
            foreach (var control in list)
            {
                Insert(control, _helper.GetBounds(control), ref index);
                index++;
            }
            return list;
        }

        /// <summary>
        /// The model-layer point is turned into element coordinates and the hit results are scanned
        /// in the order returned. The column itself yields Right; the first direct child yields
        /// Left unless the point, relative to the child's visual, lies past half its width. For an
        /// 80 px wide child, x = 50 gives Right. Deeper descendants are skipped, and any exception
        /// while transforming leaves the side at Left.
        /// </summary>
        private Control GetControlAtPosition(Point modelLayerPosition, out ControlArea area)
        {
            var ignoreTransform = _helper.GetModelViewToElementTransform(null);

            var point = ignoreTransform.Transform(modelLayerPosition);
            foreach (var control in _helper.HitTest(point).OfType<Control>())
            {
                if (control == _column)
                {
                    area = ControlArea.Right;
                    return _column;
                }
                else if (control.ParentContainer == _column)
                {
                    area = ControlArea.Left;
                    var visualChild = _helper.ToVisual(control) as FrameworkElement;
                    if (visualChild != null)
                    {
                        try
                        {
                            // The hit-test point is treated as relative to the application's root
                            // visual when it is mapped into the child's own coordinates.
                            var parentControl = Application.Current.RootVisual;
                            if (parentControl != null)
                            {
                                var ignoreTransform2 = parentControl.TransformToVisual(visualChild);
                                var point2 = ignoreTransform2.Transform(point);
                                if (point2.X > visualChild.ActualWidth / 2)
                                {
                                    area = ControlArea.Right;
                                }
                            }
                        }
                        catch
                        {
                            // Ignore
                        }
                    }
                    return control;
                }
            }

            area = ControlArea.None;
            return null;
        }

        /// <summary>
        /// Index -1 means append. Controls whose metadata asks for it get auto-height switched on
        /// when they are horizontally stretched. When moving within this column, removing the
        /// control shifts later items left, so the index is reduced first. With [A,B,C,D], moving A
        /// to index 3 becomes index 2, giving [B,C,A,D] after the removal and insert, which places
        /// A after C as intended.
        /// </summary>
        private void Insert(Control control, Rect bounds, ref int index)
        {
            if (index == -1)
            {
                index = ((Column)Container).Children.Count;
            }

            if (AutoHeightOnStretch(control) && BootstrapContainer.GetHorizontalAlignment(control) == HorizontalAlignment.Stretch && !control.GetBounds().AutoHeight)
            {
                control.SetAutoHeight(true);
            }

            var oldContainer = control.ParentContainer;
            if (oldContainer != null)
            {
                if (oldContainer == Container)
                {
                    var currentIndex = ((IList)oldContainer.Children).IndexOf(control);
                    if (currentIndex < index)
                        index--;
                    ((IList)oldContainer.Children).RemoveAt(currentIndex);
                }
                else
                {
                    ((IList)oldContainer.Children).Remove(control);
                }
            }

            ((Column)Container).Children.Insert(index, control);
        }

        private bool AutoHeightOnStretch(Control control)
        {
            var metadata = _helper.GetMetadata(control);
            return metadata.AutoHeightOnStretch;
        }

        /// <summary>
        /// True when the control's metadata allows resizing from the left or right edge.
        /// </summary>
        private bool ResizesHorizontally(Control control)
        {
            var metadata = _helper.GetMetadata(control);
            return (((ResizeDirections.Left | ResizeDirections.Right) & metadata.ResizeDirection) != 0);
        }

        /// <summary>
        /// Per-control snapshot taken when a drag enters the column; ClearPreview uses it to undo
        /// preview moves and SetOpacity uses it to scale opacity.
        /// </summary>
        public struct DraggedControl
        {
            public Control Control { get; set; }
            public IContainer OriginalContainer { get; set; }
            public int OriginalIndex { get; set; }
            public double OriginalOpacity { get; set; }
            public bool OriginalAutoHeight { get; set; }
        }

        /// <summary>
        /// Inserts a new column based on this one directly after it, at this column's index + 1,
        /// inside a named transaction, then moves cell editing to it.
        /// </summary>
        private class AddColumnEditorAction : EditorAction<Column>
        {
            private readonly Row _row;
            private readonly BootstrapBoxEditor _editor;

            public AddColumnEditorAction(Row row, IDesignManagerHelper helper, BootstrapBoxEditor editor)
                : base(helper)
            {
                this._row = row;
                this._editor = editor;
                Description = "Add Cell";
                Tooltip = "Add a cell after this one";
            }

            public override void Execute(bool insideTransaction)
            {
                Helper.ExecuteTransaction(
                    "Add cell",
                    () =>
                    {
                        var context = this._editor.GetFormFactor(this._row);
                        var column = this._editor.InsertColumnBasedOn(_row, this.Model, this._row.Children.IndexOf(this.Model) + 1);
                        this.Helper.GetService<ICellEditorServices>().MoveTo(column);
                    });
            }

            protected override bool Load(Models.Data.DataObject model, Action<EditorAction> reloadActionCallback = null)
            {
                return base.Load(model, reloadActionCallback);
            }
        }

        /// <summary>
        /// Cell editing is deactivated before the column is removed. A negative result from
        /// RemoveColumn stops here; otherwise focus moves to the column now at that index, or to
        /// the new last column when the removed one was last. For example, with three columns,
        /// removing index 2 leaves Count 2, so focus goes to index 1. An emptied row ends at -1 and
        /// no column is focused.
        /// </summary>
        private class RemoveColumnEditorAction : EditorAction<Column>
        {
            private readonly Row _row;
            private readonly BootstrapBoxEditor _editor;

            public RemoveColumnEditorAction(Row row, IDesignManagerHelper helper, BootstrapBoxEditor editor)
                : base(helper)
            {
                this._row = row;
                this._editor = editor;
                Description = "Remove Cell";
                Tooltip = "Remove this cell";
                SecondaryText = EnvironmentHelper.IsMac ? SR.RemoveBootstrapColumnActionSecondaryTextMac : SR.RemoveBootstrapColumnActionSecondaryText;
            }

            public override void Execute(bool insideTransaction)
            {
                Helper.ExecuteTransaction(
                    "Remove cell",
                    () =>
                    {
                        var column = this.Model;
                        var cellEditor = this.Helper.GetService<ICellEditorServices>();
                        cellEditor.DeactivateCell();

                        var columnIndex = this._editor.RemoveColumn(this._row, column);
                        if (columnIndex >= 0)
                        {
                            if (this._row.Children.Count == columnIndex)
                            {
                                columnIndex--;
                            }

                            if (columnIndex >= 0)
                            {
                                cellEditor.MoveTo((Models.Data.DataObject)this._row.Children[columnIndex]);
                            }
                        }
                    });
            }

            protected override bool Load(Models.Data.DataObject model, Action<EditorAction> reloadActionCallback = null)
            {
                return base.Load(model, reloadActionCallback);
            }
        }

        /// <summary>
        /// Copies the column with freshly generated ids and without extending the selection,
        /// inserts the copy after the original and moves cell editing to it.
        /// </summary>
        private class DuplicateColumnEditorAction : EditorAction<Column>
        {
            private readonly Row _row;
            private readonly BootstrapBoxEditor _editor;
            private readonly CopyPasteEditor _copyPasteEditor;

            public DuplicateColumnEditorAction(Row row, IDesignManagerHelper helper, BootstrapBoxEditor editor, CopyPasteEditor copyPasteEditor)
                : base(helper)
            {
                this._row = row;
                _editor = editor;
                this._copyPasteEditor = copyPasteEditor;
                Description = "Duplicate Cell";
                Tooltip = "Add a duplicate of this cell";
            }

            public override void Execute(bool insideTransaction)
            {
                Helper.ExecuteTransaction(
                    "Duplicate cell",
                    () =>
                    {
                        var cloneContext = new CopyOptions { ExtendSelection = false, CloneContext = new Models.Data.Clone.CloneContext(false), IdGenerator = id => ViewElement.NewId() };
                        var copyColumn = this._copyPasteEditor.CopyOne(this.Model, cloneContext);
                        var column = this._editor.InsertColumnAfter(this._row, this.Model, copyColumn);
                        this.Helper.GetService<ICellEditorServices>().MoveTo(column);
                    });
            }

            protected override bool Load(Models.Data.DataObject model, Action<EditorAction> reloadActionCallback = null)
            {
                return base.Load(model, reloadActionCallback);
            }
        }

        /// <summary>
        /// Switches the column to auto height and keeps every other bounds value. It watches the
        /// column's bounds so the action is reloaded whenever auto-height flips.
        /// </summary>
        private class VerticalAutoSizeColumnEditorAction : EditorAction<Column>
        {
            private Action<EditorAction> _reloadActionCallback;

            public VerticalAutoSizeColumnEditorAction(IDesignManagerHelper helper)
                : base(helper)
            {
                Description = "Size to Content";
                Tooltip = "Automatically Change Height to Fit the Cell Contents";
            }

            /// <summary>
            /// Bounds are rebuilt from the current values with only the final AutoHeight argument
            /// set to true.
            /// </summary>
            public override void Execute(bool insideTransaction)
            {
                Helper.ExecuteTransaction(
                    "Size cell to content",
                    () =>
                    {
                        var bounds = Model.GetBounds();
                        this.Model.SetBounds(Bounds.Create(
                            bounds.Left,
                            bounds.Top,
                            bounds.Width,
                            bounds.Height,
                            bounds.MinWidth,
                            bounds.MaxWidth,
                            bounds.MinHeight,
                            bounds.MaxHeight,
                            bounds.AutoWidth,
                            true));
                    });
            }

            /// <summary>
            /// Does nothing if nothing was loaded; otherwise it detaches the bounds listener and
            /// drops the reload callback before the base unload.
            /// </summary>
            public override void Unload()
            {
                if (Model == null)
                    return;

                Model.PropertyChanged -= ModelOnPropertyChanged;
                _reloadActionCallback = null;

                base.Unload();
            }

            /// <summary>
            /// Unloads first, and removes the handler before adding it, so repeated loads never
            /// attach the listener twice. Returns false when the column already sizes its height to
            /// its content.
            /// </summary>
            protected override bool Load(Models.Data.DataObject model, Action<EditorAction> reloadActionCallback)
            {
                Unload();

                base.Load(model, reloadActionCallback);
                _reloadActionCallback = reloadActionCallback;

                Model.PropertyChanged -= ModelOnPropertyChanged;
                Model.PropertyChanged += ModelOnPropertyChanged;

                var bounds = Model.GetBounds();
                if (bounds.AutoHeight)
                    return false;

                return true;
            }

            /// <summary>
            /// Reacts only to bounds changes that flip AutoHeight; a width change that keeps
            /// AutoHeight unchanged is ignored. If the reload callback is gone, the handler
            /// detaches itself from the column that raised the event.
            /// </summary>
            protected virtual void ModelOnPropertyChanged(object sender, Models.Data.DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
            {
                if (dataPropertyChangedEventArgs.Property == Column.BoundsExtensionProperty)
                {
                    if (dataPropertyChangedEventArgs.Property == Column.BoundsExtensionProperty)
                    {
                        var newShouldShow = ShouldShowAction((Bounds)dataPropertyChangedEventArgs.NewValue);
                        var oldShouldShow = ShouldShowAction((Bounds)dataPropertyChangedEventArgs.OldValue);

                        if (newShouldShow == oldShouldShow)
                            return;
                    }

                    if (_reloadActionCallback == null)
                    {
                        ((Column)sender).PropertyChanged -= ModelOnPropertyChanged;
                        return;
                    }

                    _reloadActionCallback(this);
                }
            }

            private bool ShouldShowAction(Bounds bounds)
            {
                return !bounds.AutoHeight;
            }
        }

        /// <summary>
        /// Hands the column to the container-editing service so the elements inside it can be
        /// selected; unlike the other actions, it opens no transaction.
        /// </summary>
        public class EditColumnContentAction : EditorAction<Column>
        {
            public EditColumnContentAction(IDesignManagerHelper helper)
                : base(helper)
            {
                Description = "Edit Cell Content";
                SecondaryText = "SPACE+Click to select elements inside";
            }

            public override void Execute(bool insideTransaction)
            {
                Helper.GetService<IContainerEditServices>().EditContainer(Model);
            }
        }
    }
}
