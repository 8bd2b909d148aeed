using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    /// <summary>
    /// Defines the <see cref="ActionSheetButton"/> control.
    /// </summary>
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class ActionSheetButton : global::Infragistics.Prototypes.IOS.Model.ActionSheetButton
    {
        /// <summary>
        /// The type instance.
        /// </summary>
        public readonly static DataType DataTypeInstance;

        /// <summary>
        /// Initializes metadata for the type
        /// </summary>
        static ActionSheetButton()
        {
            ActionSheetButton.DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "ActionSheetButton", DataTypeKind.Class, typeof(ActionSheetButton), typeof(global::Infragistics.Prototypes.IOS.Model.ActionSheetButton),
				createInstance: delegate(DataType type)
                {
                    return new ActionSheetButton();
                },
				loadMembers: null
			);
            #region Metadata
            DataObjectImpl.SetMetadataCapacity(ActionSheetButton.DataTypeInstance, 1);
			DataObjectImpl.AddMetadata(ActionSheetButton.DataTypeInstance, new ControlDesignMetadata
			{
				Width = 304,
				Height = 44,
				MinHeight = 44,
				MinWidth = 25,
				Category = ControlCategory.Controls,
				ResizeDirection = ResizeDirections.Horizontal | ResizeDirections.Vertical,
				Index = 4,
				SearchTerms =
					{
						"Command",
						"Action",
						"Button"
					},
				ControlName = SR.BigActionButton,
				LoadDefault = global::Infragistics.Prototypes.IOS.Model.ActionSheetButton.LoadDefault,
				ImageResource = "IOS7ActionSheetButtonImage",
				TextProperty = Button.TextProperty
			});
			#endregion //Metadata
        }

		/// <summary>
        /// Initializes a new instance of the <see cref="ActionSheetButton"/> class.
        /// </summary>
		public ActionSheetButton()
		{
		}

        /// <summary> 
		/// When overridden in a derived class, returns the <see cref="DataType"/> which the object is an instance of.
        /// </summary>
        /// <returns>Returns the <see cref="DataType"/> which the object is an instance of</returns>
        public override DataType GetDataType()
        {
            return ActionSheetButton.DataTypeInstance;
        }
    }
}
