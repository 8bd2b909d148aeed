/*
 * Supplies designer behaviour flags, sizes and default loading for a model object by reading them
 * from a DesignMetadata record that is fixed at construction. The public constructor takes that
 * record from the control's data type, while the protected one lets subclasses such as
 * ViewElementMetadata<TElement> supply a record chosen another way. Most properties forward to the
 * record; a few return constants or consult the control itself. Subclasses override the virtual
 * ones to make the answer depend on the live control. LoadDefault runs the record's optional
 * default-loading delegate on a newly created control.
 */
namespace Infragistics.Prototypes.Controls.Design
{
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Primitives;

    public class DesignMetadataBase<TControl> : IDesignMetadata
        where TControl : DataObject
    {
        /// <summary>
        /// The model object these answers describe; subclasses reach it through Control to compute
        /// instance-dependent values.
        /// </summary>
        private readonly TControl _control;
        private readonly IDesignManagerHelper _helper;
        /// <summary>
        /// Record that backs every forwarding property; being readonly, it stays the same for the
        /// life of this object.
        /// </summary>
        private readonly DesignMetadata _staticMetadata;
        
        /// <summary>
        /// Looks the record up on the control's data type.
        /// </summary>
        public DesignMetadataBase(TControl control, IDesignManagerHelper helper)
            : this(control, helper, control.GetDataType().GetMetadata<DesignMetadata>(true))
        {
        }

        /// <summary>
        /// Used by subclasses that pick the record themselves; every forwarding property
        /// dereferences it, so it must not be null for them to work.
        /// </summary>
        protected DesignMetadataBase(TControl control, IDesignManagerHelper helper, DesignMetadata metadata)
        {
            _control = control;
            _helper = helper;
            _staticMetadata = metadata;
        }

        public virtual bool ResizeShouldRemoveAutoSizeOnBothDimensions
        {
            get { return this.StaticMetadata.ResizeShouldRemoveAutoSizeOnBothDimensions; }
        }

        public virtual bool BlocksSelectionBehind
        {
            get { return this.StaticMetadata.BlocksSelectionBehind; }
        }
        
        /// <summary>
        /// Constant false here; ScreenPartInstanceMetadata overrides it to true.
        /// </summary>
        public virtual bool UsesThickSelectionBorder
        {
            get { return false; }
        }

        public virtual bool Fixed
        {
            get { return this.StaticMetadata.Fixed; }
        }

        public virtual bool CanDropOverContainer
        {
            get { return this.StaticMetadata.CanDropOverContainer; }
        }

        /// <summary>
        /// Constant false by default; LineMetadata overrides it to true.
        /// </summary>
        public virtual bool MustHaveFixedBounds
        {
            get { return false; }
        }

        public virtual bool HasVerticalAutoSize
        {
            get { return this.StaticMetadata.HasVerticalAutoSize; }
        }

        public virtual bool HasHorizontalAutoSize
        {
            get { return this.StaticMetadata.HasHorizontalAutoSize; }
        }

        /// <summary>
        /// This and the next three properties are not virtual, so their answers always come from
        /// the record and subclasses cannot change them.
        /// </summary>
        public bool HideInPropertyEditorTitlePath
        {
            get { return this.StaticMetadata.HideInPropertyEditorTitlePath; }
        }

        public bool BlocksElementsDroppedOverContainers
        {
            get { return this.StaticMetadata.BlocksElementsDroppedOverContainers; }
        }

        public bool IsAnnotation
        {
            get { return this.StaticMetadata.IsAnnotation; }
        }

        public bool CanBeGrouped
        {
            get { return this.StaticMetadata.CanBeGrouped; }
        }

        /// <summary>
        /// Reads the same record field as ResizeKeepsProportions, so the two agree unless a
        /// subclass overrides one of them.
        /// </summary>
        public virtual bool OnlyProportionalResizeSupported
        {
            get { return this.StaticMetadata.ResizeKeepsProportions; }
        }

        public virtual double Width
        {
            get { return this.StaticMetadata.Width; }
        }

        public virtual double Height
        {
            get { return this.StaticMetadata.Height; }
        }

        public virtual int MinWidth
        {
            get { return this.StaticMetadata.MinWidth; }
        }

        public virtual int MinHeight
        {
            get { return this.StaticMetadata.MinHeight; }
        }

        public virtual bool IsDeletable
        {
            get { return this.StaticMetadata.IsDeletable; }
        }

        public virtual bool IsCopyable
        {
            get { return this.StaticMetadata.IsCopyable; }
        }

        public virtual bool InVisualTree
        {
            get { return this.StaticMetadata.InVisualTree; }
        }

        public virtual bool IsSelectable
        {
            get { return this.StaticMetadata.IsSelectable; }
        }

        public virtual bool IsSubSelectable
        {
            get { return this.StaticMetadata.IsSubSelectable; }
        }

        public virtual bool UsesSelectionAdorner
        {
            get { return this.StaticMetadata.UsesSelectionAdorner; }
        }

        public virtual bool IsMovable
        {
            get { return this.StaticMetadata.IsMovable; }
        }

        public virtual bool SupportsLayering
        {
            get { return this.StaticMetadata.SupportsLayering; }
        }

        /// <summary>
        /// A per-control value, when one is set, wins over the type-wide default:
        /// GetIsDropSupported returns an Optional&lt;bool&gt;, and only an empty result falls back
        /// to the record. PanelManager.CanDrop consults IsDropSupported before accepting anything.
        /// </summary>
        public virtual bool IsDropSupported
        {
            get
            {
                Optional<bool> result = DesignMetadata.GetIsDropSupported(this.Control);
                return result.HasValue ? result.Value : this.StaticMetadata.IsDropSupported;
            }
        }

        public virtual bool ResizeKeepsProportions
        {
            get { return this.StaticMetadata.ResizeKeepsProportions; }
        }

        public virtual ResizeDirections ResizeDirection
        {
            get { return this.StaticMetadata.ResizeDirection; }
        }

        public virtual ToolboxDraggingPositions ToolboxDraggingPosition
        {
            get { return this.StaticMetadata.ToolboxDraggingPosition; }
        }

        public virtual Position ToolboxDraggingOffset
        {
            get { return this.StaticMetadata.ToolboxDraggingOffset; }
        }

        public virtual bool CanDropInAnotherParentInElementsAndLayers
        {
            get { return this.StaticMetadata.CanDropInAnotherParentInElementsAndLayers; }
        }

        public virtual bool CanDragInElementsAndLayers
        {
            get { return this.StaticMetadata.CanDragInElementsAndLayers; }
        }

        public virtual bool PreserveHorizontalResizePointsWhenSmall
        {
            get { return this.StaticMetadata.PreserveHorizontalResizePointsWhenSmall; }
        }
        
        protected TControl Control
        {
            get { return _control; }
        }

        protected DesignMetadata StaticMetadata
        {
            get { return _staticMetadata; }
        }

        protected IDesignManagerHelper Helper
        {
            get { return _helper; }
        }

        /// <summary>
        /// Runs the record's default-loading delegate, if there is one, on the new control. The
        /// interactive-creation flag is not passed on, so the delegate behaves the same either way.
        /// Subclasses call this as the fallback step of their own LoadDefault.
        /// </summary>
        public virtual void LoadDefault(Infragistics.Prototypes.Model.Views.Control control, bool duringInteractiveCreation)
        {
            // invoke the static metadata value
            if (this.StaticMetadata.LoadDefault != null)
            {
                this.StaticMetadata.LoadDefault(control);
            }
        }
    }
}
