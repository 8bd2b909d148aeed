using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Describes design time metadata about a control.
    /// </summary>
    /// <typeparam name="TControl">The type of the managed control.</typeparam>
    public class DesignMetadataBase<TControl> : IDesignMetadata
        where TControl : DataObject
    {
        /// <summary>
        /// Instance members forward to the per-type metadata, except IsDropSupported, which can be
        /// overridden per control.
        /// </summary>
        private readonly TControl _control;
        private readonly IDesignManagerHelper _helper;
        private readonly DesignMetadata _staticMetadata;

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignMetadataBase&lt;TControl&gt;"/> class.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="helper">The design time helper.</param>
        public DesignMetadataBase(TControl control, IDesignManagerHelper helper)
            : this(control, helper, control.GetDataType().GetMetadata<DesignMetadata>(true))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignMetadataBase&lt;TControl&gt;"/> class.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="helper">The design time helper.</param>
        /// <param name="metadata">The metadata.</param>
        protected DesignMetadataBase(TControl control, IDesignManagerHelper helper, DesignMetadata metadata)
        {
            this._control = control;
            this._helper = helper;
            // Every forwarding member dereferences this, so the metadata must not be null.
            this._staticMetadata = metadata;
        }

        /// <summary>
        /// Called during the resize operation to determine if the control should remove its auto
        /// size on the resized dimension.
        /// </summary>
        public virtual bool ResizeShouldRemoveAutoSizeOnBothDimensions
        {
            get { return this.StaticMetadata.ResizeShouldRemoveAutoSizeOnBothDimensions; }
        }

        /// <summary>
        /// Called during selection hit testing to determine if elements behind the control
        /// should be ignored.
        /// </summary>
        public virtual bool BlocksSelectionBehind
        {
            get { return this.StaticMetadata.BlocksSelectionBehind; }
        }

        /// <summary>
        /// Gets a value indicating whether the managed control uses a thick selection
        /// border when it is receiving a drag over operation so the user knows more clearly
        /// as to what is the target.
        /// </summary>
        public virtual bool UsesThickSelectionBorder
        {
            // Not read from the type metadata. It is always false unless a subclass overrides it.
            get { return false; }
        }

        /// <summary>
        /// Gets whether the control cannot be moved.
        /// </summary>
        public virtual bool Fixed
        {
            get { return this.StaticMetadata.Fixed; }
        }

        /// <summary>
        /// Gets a value indicating whether this control can accept drops over its contents.
        /// </summary>
        public virtual bool CanDropOverContainer
        {
            get { return this.StaticMetadata.CanDropOverContainer; }
        }

        /// <summary>
        /// Gets a value indicating whether the control has to have fixed bounds (horizontally and vertically) even if
        /// there are snap points produced by it or any of its containees. This usually happens when the control is a container
        /// and can host elements.
        /// </summary>
        /// <remarks>
        /// This makes a difference when a resize ghost only contains such controls - will the ghost snap to anything or not.
        /// </remarks>
        public virtual bool MustHaveFixedBounds
        {
            // Always false unless a subclass overrides it. Only then does a resize ghost
            // containing just this control keep fixed bounds.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this control has auto size vertically. Has lower priority than values
        /// specified in control's metadata.
        /// </summary>
        public virtual bool HasVerticalAutoSize
        {
            get { return this.StaticMetadata.HasVerticalAutoSize; }
        }

        /// <summary>
        /// Gets a value indicating whether thit control has auto size horizontally. Has lower priority than values
        /// specified in control's metadata.
        /// </summary>
        public virtual bool HasHorizontalAutoSize
        {
            get { return this.StaticMetadata.HasHorizontalAutoSize; }
        }

        /// <summary>
        /// Gets a value indicating whether the control should be hidden in the ui element property editor title path.
        /// </summary>
        public bool HideInPropertyEditorTitlePath
        {
            // Not virtual, so this and the three members below always report the type's value and
            // subclasses cannot change it.
            get { return this.StaticMetadata.HideInPropertyEditorTitlePath; }
        }

        /// <summary>
        /// Gets a value indicating whether the children of the managed control can be dropped elsewhere. When
        /// this returns false, the children still can be dropped but they will be moved as they are
        /// for example when moving out a kind of <see cref="IContainer"/>.
        /// </summary>
        public bool BlocksElementsDroppedOverContainers
        {
            get { return this.StaticMetadata.BlocksElementsDroppedOverContainers; }
        }

        /// <summary>
        /// Gets a value indicating whether this metadata belongs to a designer peer which
        /// manages an annotation.
        /// </summary>
        public bool IsAnnotation
        {
            get { return this.StaticMetadata.IsAnnotation; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ViewItem" />
        /// can be grouped on per user basis.
        /// </summary>
        public bool CanBeGrouped
        {
            get { return this.StaticMetadata.CanBeGrouped; }
        }

        /// <summary>
        /// Gets a value indicating whether only proportional resize is supported.
        /// </summary>
        public virtual bool OnlyProportionalResizeSupported
        {
            // Reads the same flag as ResizeKeepsProportions, so the two agree unless a subclass
            // overrides one of them.
            get { return this.StaticMetadata.ResizeKeepsProportions; }
        }
        
        /// <summary>
        /// Gets the default width.
        /// </summary>
        public virtual double Width
        {
            // Width and Height are doubles, while the minimums below are ints.
            get { return this.StaticMetadata.Width; }
        }

        /// <summary>
        /// Gets the default height.
        /// </summary>
        public virtual double Height
        {
            get { return this.StaticMetadata.Height; }
        }

        /// <summary>
        /// Gets the min width.
        /// </summary>
        public virtual int MinWidth
        {
            get { return this.StaticMetadata.MinWidth; }
        }

        /// <summary>
        /// Gets the min height.
        /// </summary>
        public virtual int MinHeight
        {
            get { return this.StaticMetadata.MinHeight; }
        }

        /// <summary>
        /// Gets a value indicating whether this control is deletable based on its type.
        /// </summary>
        public virtual bool IsDeletable
        {
            get { return this.StaticMetadata.IsDeletable; }
        }

        /// <summary>
        /// Gets a value indicating whether this control is copyable based on its type.
        /// </summary>
        public virtual bool IsCopyable
        {
            get { return this.StaticMetadata.IsCopyable; }
        }

        /// <summary>
        /// Gets a value indicating whether this control can be part of the visual tree based on its type.
        /// </summary>
        public virtual bool InVisualTree
        {
            get { return this.StaticMetadata.InVisualTree; }
        }

        /// <summary>
        /// Gets a value indicating whether the control is selectable or it can only transfer selection.
        /// </summary>
        public virtual bool IsSelectable
        {
            get { return this.StaticMetadata.IsSelectable; }
        }

        /// <summary>
        /// Gets a value indicating whether the control is subselectable - supports internal selection.
        /// </summary>
        public virtual bool IsSubSelectable
        {
            get { return this.StaticMetadata.IsSubSelectable; }
        }

        /// <summary>
        /// Gets a value indicating whether the control uses its shape adornment for selection
        /// at the moment.
        /// </summary>
        public virtual bool UsesSelectionAdorner
        {
            get { return this.StaticMetadata.UsesSelectionAdorner; }
        }

        /// <summary>
        /// Gets a value indicating whether the control will return false when <see cref="IDesignManagerImpl.CanControlBeMoved" /> is true.
        /// </summary>
        public virtual bool IsMovable
        {
            get { return this.StaticMetadata.IsMovable; }
        }

        /// <summary>
        /// Gets a value indicating whether the control supports up/down/send to back/bring to front operations.
        /// </summary>
        public virtual bool SupportsLayering
        {
            get { return this.StaticMetadata.SupportsLayering; }
        }

        /// <summary>
        /// Gets a value indicating whether the users can add interactions on the managed control.
        /// </summary>
        public virtual bool CanAddInteractions
        {
            get { return this.StaticMetadata.CanAddInteractions; }
        }

        /// <summary>
        /// Gets a value indicating whether the users can define interactions on the managed control.
        /// </summary>
        public virtual bool CanDefineInteractions
        {
            get { return this.StaticMetadata.CanDefineInteractions; }
        }

        /// <summary>
        /// Gets the description of why this control cannot add interactions.
        /// </summary>
        public virtual string DisableAddInteractionsDescription
        {
            get { return this.StaticMetadata.DisableAddInteractionsDescription; }
        }

        /// <summary>
        /// Gets a value indicating whether the control supports drop operations over itself.
        /// </summary>
        public virtual bool IsDropSupported
        {
            get
            {
                // A value set on this control wins. Otherwise the type's default applies.
                Optional<bool> isDropSupported = DesignMetadata.GetIsDropSupported(this.Control);
                return isDropSupported.HasValue ? isDropSupported.Value : this.StaticMetadata.IsDropSupported;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control keeps its proportions during resizing.
        /// </summary>
        public virtual bool ResizeKeepsProportions
        {
            get { return this.StaticMetadata.ResizeKeepsProportions; }
        }

        /// <summary>
        /// Gets a value indicating whether the control should reset its Height/AutoHeight properties when stretched on Left/Right.
        /// </summary>
        public virtual bool AutoHeightOnStretch
        {
            get { return this.StaticMetadata.AutoHeightOnStretch; }
        }

        /// <summary>
        /// Gets a value indicating whether the control should have the Width property of the owner frame, or if is has a Width property specified.
        /// </summary>
        public virtual bool CanTypeWidth
        {
            get { return this.StaticMetadata.CanTypeWidth; }
        }

        /// <summary>
        /// Gets a value indicating whether the control should have the Height property, of the owner window, or if it has a Height property specified.
        /// </summary>
        public virtual bool CanTypeHeight
        {
            get { return this.StaticMetadata.CanTypeHeight; }
        }

        /// <summary>
        /// Gets a value indicating in which directions can a control be resized.
        /// </summary>
        public virtual ResizeDirections ResizeDirection
        {
            get { return this.StaticMetadata.ResizeDirection; }
        }

        /// <summary>
        /// Gets what dragging can a use with a control from the toolbox.
        /// </summary>
        public virtual ToolboxDraggingPositions ToolboxDraggingPosition
        {
            get { return this.StaticMetadata.ToolboxDraggingPosition; }
        }

        /// <summary>
        /// Gets the required offset of the control's position relative the point where the mouse is when the dragging starts.
        /// </summary>
        public virtual Position ToolboxDraggingOffset
        {
            get { return this.StaticMetadata.ToolboxDraggingOffset; }
        }
        
        /// <summary>
        /// Gets a value indicating whether for an element or layer which can drop in another parent
        /// this element will return true.
        /// </summary>
        public virtual bool CanDropInAnotherParentInElementsAndLayers
        {
            get { return this.StaticMetadata .CanDropInAnotherParentInElementsAndLayers; }
        }

        /// <summary>
        /// Gets a value indicating whether for an element or layer which can drop can be dragged
        /// this element will return true.
        /// </summary>
        public virtual bool CanDragInElementsAndLayers
        {
            get { return this.StaticMetadata.CanDragInElementsAndLayers; }
        }

        /// <summary>
        /// Gets a value indicating whether this control should keep its horizontal resize points visible
        /// if many subsequent resize operations are perfomed.
        /// </summary>
        /// <example>
        /// <para>Imagina a label which is long vertical line of words. If we set its width horizontal resize points</para>
        /// <para>would be refreshed as if not much width is present they will disappear without this setting.</para>
        /// </example>
        public virtual bool PreserveHorizontalResizePointsWhenSmall
        {
            get { return this.StaticMetadata.PreserveHorizontalResizePointsWhenSmall; }
        }

        /// <summary>
        /// Gets the managed control.
        /// </summary>
        protected TControl Control
        {
            get { return this._control; }
        }
        
        /// <summary>
        /// Gets the static metadata of control.
        /// </summary>
        protected DesignMetadata StaticMetadata
        {
            get { return this._staticMetadata; }
        }

        /// <summary>
        /// Gets the design time helper.
        /// </summary>
        protected IDesignManagerHelper Helper
        {
            get { return this._helper; }
        }

        /// <summary>
        /// Loads the control with default values.
        /// </summary>
        /// <param name="control">The control to load.</param>
        /// <param name="duringInteractiveCreation">Whether the loading happens in the case when the control is dropped in a top designer.</param>
        public virtual void LoadDefault(Control control, bool duringInteractiveCreation)
        {
            // The type's LoadDefault delegate is optional. When it is null, no defaults are
            // loaded. duringInteractiveCreation is ignored here and is available to overrides.
            if (this.StaticMetadata.LoadDefault != null)
                this.StaticMetadata.LoadDefault(control);
        }
    }
}
