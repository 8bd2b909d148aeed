using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;


namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class PageControlItem : ButtonBarItem
	{
		#region Types

		/// <summary>
		/// Holds the type instance for the <see cref="PageControlItem"/> class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			typeof(PageControlItem).Namespace, typeof(PageControlItem).Name, DataTypeKind.Class, typeof(PageControlItem),

			typeof(ButtonBarItem), 
			null, 
				(t) => new PageControlItem(),
				null);

		#endregion // Types

		#region Fields

		#endregion // Fields

		#region Ctor

		/// <summary>
		/// Initializes a new <see cref="PageControlItem"/> class.
		/// </summary>
		public PageControlItem() : base()
		{
		}

		#endregion // Ctor

		public PageControlButtons PageControlButtons
		{
			get
			{
				return (PageControlButtons)this.ParentElement;
			}
		}

		#region Type Registration

		/// <summary>
		/// Static constructor.
		/// </summary>
		static PageControlItem()
		{

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Design.DesignMetadata metadataForDesignMetadata = new Infragistics.Prototypes.Model.Design.DesignMetadata();
			metadataForDesignMetadata.DisplayInToolbox = false;
			metadataForDesignMetadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
			metadataForDesignMetadata.IsMovable = false;
			metadataForDesignMetadata.IsSelectable = false;
			metadataForDesignMetadata.IsCollapsable = false;
			metadataForDesignMetadata.TextProperty = ButtonBarItem.TextProperty;
			metadataForDesignMetadata.IsSubSelectable = true;
			metadataForDesignMetadata.CanDropInAnotherParentInElementsAndLayers = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadataForDesignMetadata);
		}

		/// <summary>
		/// Gets the <see cref="DataType"/> representing the type of this exact instance.
		/// </summary>
		/// <returns>The <see cref="DataType"/> for this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#endregion // Type Registration
	}


}
