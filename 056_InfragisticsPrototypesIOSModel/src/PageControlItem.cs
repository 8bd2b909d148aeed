namespace Infragistics.Prototypes.IOS.Model
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PageControlItem : ButtonBarItem
    {
        #region Static

        /// <summary>
        /// Serves as a field for the <see cref="DataTypeInstance"/> property.
        /// </summary>
        #pragma warning disable 109
        public static readonly new DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "PageControlItem", DataTypeKind.Object, typeof(PageControlItem), typeof(ButtonBarItem), null, t=>new PageControlItem(), null, null);
        #pragma warning restore 109

        /// <summary>
        /// Attaches the design metadata to the type.
        /// </summary>
        static PageControlItem()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DesignMetadata typeMetadata = new DesignMetadata();
            typeMetadata.DisplayInToolbox = false;
            typeMetadata.ResizeDirection = ResizeDirections.None;
            typeMetadata.IsMovable = false;
            typeMetadata.IsSelectable = false;
            typeMetadata.IsCollapsable = false;
            typeMetadata.TextProperty = ButtonBarItem.TextProperty;
            typeMetadata.IsSubSelectable = true;
            typeMetadata.CanDropInAnotherParentInElementsAndLayers = false;
            DataObjectImpl.AddMetadata(DataTypeInstance, typeMetadata);
        }

        #endregion Static

        #region Instance
		
		/// <summary>
        /// Gets the page control buttons element that holds this item.
        /// </summary>
		public PageControlButtons PageControlButtons
		{
			get
			{
				return (PageControlButtons)this.ParentElement;
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PageControlItem"/> class.
        /// </summary>
        public PageControlItem()
        {
        }
        /// <summary>
        /// Returns the data type associated with the current instance.
        /// </summary>
        /// <returns>The data type of the object.</returns>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion Instance
    }
}
