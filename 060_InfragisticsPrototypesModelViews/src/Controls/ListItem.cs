namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Path;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.FSM;
    using Infragistics.Prototypes.Model.Views.Input;
    using Infragistics.Prototypes.Model.Views.Interaction;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Resources;
    using Infragistics.Systems.Data;
    using Infragistics.Types.Collections;


    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ListItem : ControlItemBase, IEditableContainer
    {
        #region Events

        #endregion

        #region Initialization

		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Controls",
			"ListItem",
			DataTypeKind.Object,
			typeof(ListItem),
			typeof(Infragistics.Prototypes.Model.Views.Controls.ControlItemBase),
			null,
			(t) => new ListItem(),
			null,
			null);

		static ListItem()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata metadata0 = new Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata();
            metadata0.MinHeight = 6D;
            metadata0.MinWidth = 6D;
            metadata0.DisplayInToolbox = false;
            metadata0.IsCollapsable = false;
            metadata0.IsMovable = false;
            metadata0.IsCopyable = false;
            metadata0.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
            metadata0.IsSelectable = false;
            metadata0.ControlName = SR.ListItemControlName;
            metadata0.IsSubSelectable = true;
            metadata0.Scrollable = false;
            metadata0.SelectableWhileContentOnEditMode = true;
            metadata0.IsSelectableAcrossEditMode = true;
            metadata0.CanBeAddedToScreenpart = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata0);
		}

        public ListItem()
        {
        }

        #endregion

        #region Methods

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion

        #region Properties

        Control IEditableContainer.Owner
        {
            get { return this; }
        }

        /// <summary>
        /// Returns the list item's editable region.
        /// </summary>
        IContainer IEditableContainer.EditableContent
        {
            get
            {
                IEditableContainer listItemContent = this.ListItemContent;
                if (listItemContent == null)
                    return null;

                return listItemContent.EditableContent;
            }
        }

        public List List
        {
            get { return base.ParentControl as List; }
        }

        public ListItemContent ListItemContent
        {
            get
            {
                var sharedPart = this.Content as SharedPart;
                return sharedPart == null ? null : sharedPart.Instance as ListItemContent;
            }
        }

        /// <summary>
        /// Gets the content element bounds. Since no ListItemContent is specified at the moment
        /// The bounds can be relative to the owner list item.
        /// </summary>
        public Infragistics.Prototypes.Model.Primitives.Rect ContentBounds
        {
            get
            {
                var bounds = this.GetBounds();
                return new Infragistics.Prototypes.Model.Primitives.Rect(0, 0, bounds.Width, bounds.Height);
            }
        }

        /// <summary>
        /// Gets the Padding for the ListItem
        /// </summary>
        public System.Windows.Thickness Padding
        {
            get { return new System.Windows.Thickness(); }
        }

        protected override Bounds GetControlBounds()
        {
            var content = ((IContentItem)this).Content as ListItemContent;
            return content != null ? content.GetBounds() : base.GetControlBounds();
        }

        #endregion
    }
}
