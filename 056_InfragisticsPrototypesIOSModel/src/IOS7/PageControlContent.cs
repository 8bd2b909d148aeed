using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;


namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class PageControlContent : ContainerList
	{
		#region Types

		/// <summary>
		/// Holds the type instance for the <see cref="PageControlContent"/> class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			typeof(PageControlContent).Namespace, typeof(PageControlContent).Name, DataTypeKind.Class, typeof(PageControlContent),

			typeof(ContainerList), 
			null, 
				(t) => new PageControlContent(),
				null);

		#endregion // Types

		#region Fields

		#endregion // Fields

		#region Ctor

		/// <summary>
		/// Initializes a new <see cref="PageControlContent"/> class.
		/// </summary>
		public PageControlContent() : base()
		{
		}

		#endregion // Ctor

		#region Type Registration

		/// <summary>
		/// Static constructor.
		/// </summary>
		static PageControlContent()
		{

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata metadataForContainerDesignMetadata = new Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata();
			metadataForContainerDesignMetadata.Width = 320;
			metadataForContainerDesignMetadata.Height = 350;
			metadataForContainerDesignMetadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.All;
			metadataForContainerDesignMetadata.DisplayInToolbox = false;
			metadataForContainerDesignMetadata.ControlName = SR.PageControlContent;
			metadataForContainerDesignMetadata.HideEnableDisableAllIteractionsAction = true;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadataForContainerDesignMetadata);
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
