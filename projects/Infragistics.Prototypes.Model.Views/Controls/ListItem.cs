using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Item of a List; it does not appear in the toolbox and is selected through its parent rather
	/// than on its own.
	/// </summary>
	public class ListItem : ControlItemBase, IEditableContainer
	{
		#region Class Metadata

		#region Static Fields

		/// <summary>
		/// Gets the <see cref="DataType"/> for the <see cref="ListItem"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType
		(
			ns: "Infragistics.Prototypes.Model.Views.Controls",
			name: "ListItem",
			kind: DataTypeKind.Concrete,
			instanceType: typeof(ListItem),
			baseType: typeof(ControlItemBase),
			typeArguments: null,
			createInstanceFunc: t => new ListItem(),
			loadMembersAction: null,
			serializer: null
		);


		#endregion  //Static Fields

		#endregion	//Class Metadata

        #region Constructor

		static ListItem()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			var designMetadata = new DesignMetadata();
			designMetadata.DisplayInToolbox = false;
			designMetadata.IsCollapsable = false;
			// Items resize only from the bottom edge and can be sub-selected but not selected
			// directly.
			designMetadata.ResizeDirection = ResizeDirections.Bottom;
			designMetadata.IsSelectable = false;
			designMetadata.ControlName = SR.ListItemControlName;
			designMetadata.IsSubSelectable = true;
			DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata);
		}

        /// <summary>
        /// Initializes a new instance of <see cref="ListItem"/>
        /// </summary>
        public ListItem()
		{
		}
		#endregion  //Constructor

		#region Base class overrides

			#region GetDataType

		/// <summary>
		/// Returns the <see cref="DataType"/> of the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

			#endregion //GetDataType	
    
		#endregion //Base class overrides

		#region Properties

			#region List

		/// <summary>
		/// Null when the item is not parented to a List, for example while detached.
		/// </summary>
		public List List { get { return this.ParentControl as List; } }

			#endregion //List	

			#region IEditableContainer

		Control IEditableContainer.Owner { get { return this; } }

		/// <summary>
		/// The item's editable region: that of its content's applied ListItemContent, or null while it has none.
		/// </summary>
		IContainer IEditableContainer.EditableContent
		{
			get
			{
				var sharedPart = this.Content as SharedPart;
				IEditableContainer listItemContent = sharedPart == null ? null : sharedPart.Instance as ListItemContent;
				return listItemContent == null ? null : listItemContent.EditableContent;
			}
		}

			#endregion //IEditableContainer
    
		#endregion //Properties
	}
}
