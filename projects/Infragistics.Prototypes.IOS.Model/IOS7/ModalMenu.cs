using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.ComponentModel;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	// Auto-generated model code
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ModalMenu : Infragistics.Prototypes.IOS.Model.ModalMenu
	{
		#region Data

		
		/// <summary>
		/// Defines the <see cref="DataType"/> object which exposes metadata to the <see cref="Infragistics.Models.Data.DataObject" /> system.
		/// </summary>
		
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

		#endregion //Data					

		#region Model
		private static void LoadDefault(Infragistics.Models.Data.DataObject obj)
		{
			var o = (ModalMenu)obj;		
			o.Overlay = new Rectangle {
				Background = Color.FromArgb(102,0,0,0),
				Thickness = new System.Windows.Thickness(0) 
			};
			o.Delete = new ActionSheetButton { ButtonType="Delete" };
			o.Delete.InitButton(o.Delete.ButtonType);
			o.Cancel = new ActionSheetButton { ButtonType="Cancel" };
			o.Cancel.InitButton(o.Cancel.ButtonType);
		}

		/// <summary>
		/// Static constructor used to initialize the
		/// <see cref="DataType"/> exposed by this object and
		/// to register metadata used by the runtime.
		/// </summary>
		static ModalMenu()
		{
			DataTypeInstance = new Infragistics.Models.Data.DataType(
				"Infragistics.Prototypes.IOS.Model.IOS7", 
				"ModalMenu",
				Infragistics.Models.Data.DataTypeKind.CompositeType, 
				typeof(Infragistics.Prototypes.IOS.Model.IOS7.ModalMenu), 
				typeof(Infragistics.Prototypes.IOS.Model.ModalMenu),
				null, 
				t => new ModalMenu(),
				null, 
				null);

			// model designer metadata

			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata controlMetadata3 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
			controlMetadata3.Width= 320;
			controlMetadata3.Height= 390;
			controlMetadata3.Index= 5;
			controlMetadata3.Category= Infragistics.Prototypes.Model.Views.Design.ControlCategory.Menus;
			controlMetadata3.LoadDefault= LoadDefault;
			var searchTerms4 = controlMetadata3.SearchTerms;
			searchTerms4.Capacity = 2;
			searchTerms4.Add("Overlay");
			searchTerms4.Add("Options");
			controlMetadata3.ControlName= SR.ModalMenu;
			controlMetadata3.ImageResource= "IOS7ModalMenuImage";

			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata3);
		}
		/// <summary>
		/// Returns the <see cref="DataType"/> instance that can be used to get notifications 
		/// and inspect metadata for the properties of a <see cref="ModalMenu"/> object.
		/// </summary>
		/// <returns>The <b>DataType</b> instance for the <b>ModalMenu</b>.</returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#endregion //Model		
	}
}
