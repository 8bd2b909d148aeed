using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// A custom TextItemsControal control, which defines PageControlButtons.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class PageControlButtons : Infragistics.Prototypes.IOS.Model.PageControlButtons
	{
		#region Type

		/// <summary>
		/// Defines the type of the PageControlButtons.
		/// </summary>
		/// <remarks>
		/// <para>You can use this field to either get a reference to the type or to invoke a static/virtual function on the type, e.g. PageControlButtons.DataTypeInstance.</para>
		/// </remarks>
		public static readonly DataType DataTypeInstance =
			new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "PageControlButtons", DataTypeKind.Concrete,
			typeof(Infragistics.Prototypes.IOS.Model.IOS7.PageControlButtons),
			typeof(Infragistics.Prototypes.IOS.Model.PageControlButtons),
			null,
			t => new PageControlButtons(),
			null, null);

		#endregion //Type


		/// <summary>
		/// Initializes a new instance of the <see cref="PageControlButtons"/> class.
		/// </summary>
		public PageControlButtons()
			: base()
		{
		}

		/// <summary>
		/// Gets the type of this instance.
		/// </summary>
		/// <returns>The type that represents the type of this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}




		#region Virtual Members


		public override ButtonBarItem CreateItem(string content, bool isSelected)
		{
			PageControlItem item = new PageControlItem(){ Text = content, IsSelected = isSelected };
			return item;
		}

		public override void AddItem(ButtonBarItem bbi)
		{
			var casted = bbi as PageControlItem;
			if(casted != null) 
				Items.Add(casted);
		}

		public override void Remove(ButtonBarItem bbi)
		{
			Items.Remove(bbi as PageControlItem);
		}
		
		protected override void OnItemAdded(ButtonBarItem item)
		{
			if(!(item is PageControlItem))
			{
				throw new Exception("Wrong item type for PageControlButtons, it should be " + typeof(PageControlItem).Name); 
			}
			this.UpdateDependenciesForSelected();
		}



		protected override Color GetDefaultButtonsColor()
		{
			return Color.FromArgb(255, 198, 198, 198);
		}

		#endregion //Virtual Members	

		static PageControlButtons()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);


			#region PageControlButtons Metadata

			var _PageControlButtonsMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata
			{
				
				Width = Double.NaN,
				Height = Double.NaN,
				ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None,
				DisplayInToolbox = false,
				
				ControlName = SR.PageControl,
				
			};

			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, _PageControlButtonsMetadata);
			#endregion //PageControlButtons Metadata
		}
	}
}
