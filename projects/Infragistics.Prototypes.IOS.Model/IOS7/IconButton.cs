namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	
	#region IconButton
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class IconButton : Infragistics.Prototypes.IOS.Model.IconButton
	{
		/// <summary>
		/// <para>Data type for the <see cref="IconButton"/> class</para>
		/// </summary>
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance = 
			new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "IconButton", Infragistics.Models.Data.DataTypeKind.Class, typeof(Infragistics.Prototypes.IOS.Model.IOS7.IconButton), typeof(Infragistics.Prototypes.IOS.Model.IconButton), null, delegate(Infragistics.Models.Data.DataType t) {return new Infragistics.Prototypes.IOS.Model.IOS7.IconButton();}, null, null);
		
		static IconButton()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata = 
				new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			metadata.Width = 21.0;
			metadata.Height = 21.0;
			metadata.MinWidth = 21;
			metadata.MinHeight = 21;
			metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common;
			metadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.All;
			metadata.ResizeKeepsProportions = true;
			metadata.Index = 2;
			metadata.SearchTerms.Capacity = 3;
			metadata.SearchTerms.Add("Command");
			metadata.SearchTerms.Add("Icon");
			metadata.SearchTerms.Add("Button");
			metadata.ControlName = SR.IconButton;
			metadata.LoadDefault = LoadDefault;
			metadata.ImageResource = "IOS7IconButtonImage";
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}
		
		/// <summary>
		/// <para>Returns an array of <see cref="ElementControlPickerDefinition"/> objects that will be used to populate the SelectedControl property for the ControlPicker.</para>
		/// </summary>
		public static Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] ElementList
		{
			get
			{
				
				return new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[]{
					new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Contact Add",
					Name = "IOS7ContactAddIconButton" ,
						ValueAssignments = new Dictionary<DataProperty, object>()
						{
							{ IconButton.ButtonTypeProperty, "Contact Add" }							
						}
						}																																																								
					
					,
					new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Delete",
					Name = "IOS7DeleteIconButton" ,
						ValueAssignments = new Dictionary<DataProperty, object>()
						{
							{ IconButton.ButtonTypeProperty, "Delete" }							
						}
						}																																																								
					
					,
					new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Detail Disclosure",
					Name = "IOS7DetailDisclosureIconButton" ,
						ValueAssignments = new Dictionary<DataProperty, object>()
						{
							{ IconButton.ButtonTypeProperty, "Detail Disclosure" }							
						}
						}																																																								
					
					,
					new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Row Insert",
					Name = "IOS7RowInsertIconButton" ,
						ValueAssignments = new Dictionary<DataProperty, object>()
						{
							{ IconButton.ButtonTypeProperty, "Row Insert" }							
						}
						}																																																								
					
					,
					new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Tab Close",
					Name = "IOS7TabCloseIconButton" ,
						ValueAssignments = new Dictionary<DataProperty, object>()
						{
							{ IconButton.ButtonTypeProperty, "Tab Close" }							
						}
						}																																																								
					
					,
					new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "App Delete",
					Name = "IOS7AppDeleteIconButton" ,
						ValueAssignments = new Dictionary<DataProperty, object>()
						{
							{ IconButton.ButtonTypeProperty, "App Delete" }							
						}
						}																																																								
					
				};
			}
			
		}
		/// <summary>
		///	<para>This method gets the type of this instance, which is <see cref="IconButton"/>.</para>
		/// </summary>
		/// <returns>
		/// <para>A <see cref="DataType"/> object for this instance.</para>
		/// </returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return Infragistics.Prototypes.IOS.Model.IOS7.IconButton.DataTypeInstance;
		}
		/// <summary>
		/// <para>This static method returns the resource key for the element with the given description.</para>
		/// </summary>
		/// <returns>
		/// <para>Only the key will be returned, or an empty string when no element matches.</para>
		/// </returns>
		public static System.String GetResourceKey(
			System.String description)
		{
			Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition pickerDefinition =
				ElementList
					.FirstOrDefault(element => element.Description == description);
			if (pickerDefinition != null)
			{
				return pickerDefinition.Name;
			}
			
			return String.Empty;
		}
		/// <summary>
		/// Load Defaults for IconButton
		/// </summary>
		public static void LoadDefault(
			Infragistics.Models.Data.DataObject dataObject)
		{
			Infragistics.Prototypes.IOS.Model.IOS7.IconButton instance = 
				(Infragistics.Prototypes.IOS.Model.IOS7.IconButton)dataObject;
				instance.ButtonType = "Contact Add";
		}
		protected override void SetControlBounds(
			Infragistics.Prototypes.Model.Primitives.Bounds bounds)
		{
			Infragistics.Prototypes.Model.Primitives.Bounds b = 
				Infragistics.Prototypes.Model.Primitives.Bounds.Create(bounds.Left ,
				bounds.Top ,
				Math.Min(bounds.Width , bounds.Height) ,
				Math.Min(bounds.Width , bounds.Height) ,
				bounds.MinWidth ,
				bounds.MaxWidth ,
				bounds.MinHeight ,
				bounds.MaxHeight ,
				false ,
				false);
			Infragistics.Prototypes.Model.Views.Panel.SetBounds(this, b);
			return;
		}
	}
	#endregion //IconButton
}
