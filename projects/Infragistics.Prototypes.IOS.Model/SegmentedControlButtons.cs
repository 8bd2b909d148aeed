using System;
using System.Collections.Generic;

using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using System.ComponentModel;
using Infragistics.Prototypes.Model.Design;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Model
{
    #region Controls

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SegmentedControlButtons : global::Infragistics.Prototypes.IOS.Model.SegmentedToggle,Infragistics.Prototypes.Model.Views.ICompositeControlPart
    {
    
        #region ICompositeControlPart Members

        #region Container Property

        public ContainerList Container {get {
                if (_container == null &&  CompositeParts != null)
                    _container = CompositeParts.OfType<ContainerList>().FirstOrDefault();

            return _container;
        }}

		#endregion Container Property

        #region CompositeParts Property

        public System.Collections.Generic.IEnumerable<Infragistics.Prototypes.Model.Views.Control> CompositeParts { get; set; }

		#endregion CompositeParts Property

        #region OtherPartsPresentIn Method
		public bool OtherPartsPresentIn(IEnumerable<Infragistics.Prototypes.Model.Views.ICompositeControlPart> elements)
		{
			string key = Infragistics.Prototypes.Model.Views.CompositeControl.GetKey(this);
			return elements.Any(element => Infragistics.Prototypes.Model.Views.CompositeControl.GetKey((DataObject)element) == key && element is ContainerList);
		}
		#endregion OtherPartsPresentIn Method

		#region OnUserRemove Method
		public override void OnUserRemove()
		{
			if (Container == null)
				return;

			Infragistics.Prototypes.Model.Views.IContainer parentContainer = Container.ParentElement as Infragistics.Prototypes.Model.Views.IContainer;
			if (parentContainer != null)
			{
				parentContainer.Remove(Container);
			}
		}
		#endregion OnUserRemove Method

        #endregion ICompositeControlPart Members

        #region Child Object Storage

        private ContainerList _container;

        #endregion // Child Object Storage

        #region Property Metadata

        public static readonly new Infragistics.Models.Data.DataType DataTypeInstance;
        #endregion // Property Metadata
        #region CustomCopyFrom

		protected override void CustomCopyFrom(DataObject source, Infragistics.Models.Data.Clone.CloneContext context)
		{
			base.CustomCopyFrom(source, context);
			Infragistics.Prototypes.Model.Views.CompositeControl.CustomCopyFrom(source, this, context);
		}
        #endregion // CustomCopyFrom

        #region Data Type
        #region GetDefaultValues


		protected override System.Windows.Media.Color GetDefaultSelectedForeground()
		{
			return System.Windows.Media.Colors.White;
		}

		protected override System.Windows.Media.Color GetDefaultSelectedBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 66, 98, 142);
		}
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 180, 190, 198);
		}

		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Color.FromArgb(255, 63, 92, 132);
		}
		protected override System.Double GetDefaultFontSize()
		{
			return 12d;
		}

		protected override global::Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
		{
			return global::Infragistics.Prototypes.Model.Views.Controls.FontStyle.Regular;
		}

        #endregion // GetDefaultValues
        static SegmentedControlButtons()
        {
            DataTypeInstance =
				new Infragistics.Models.Data.DataType(
                    "Infragistics.Prototypes.IOS.Model",
                    "SegmentedControlButtons",
					 Infragistics.Models.Data.DataTypeKind.Class,
					 typeof(SegmentedControlButtons),
					typeof(Infragistics.Prototypes.IOS.Model.SegmentedToggle),
					null,
					(t) => new SegmentedControlButtons(),
					null,
					null
					);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ThemedControlDesignMetadata designMetadata2 = new Infragistics.Prototypes.Model.Views.Design.ThemedControlDesignMetadata()
				{
									Width = 160d,
		MinWidth = 30,
		Height = 30d,
		MinHeight = 12,
		DisplayInToolbox = false,
	PropertyValues =
	{
	new Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue
		{
		Property = Infragistics.Prototypes.IOS.Model.SegmentedToggle.BackgroundProperty,
		Value = "SegmentedToggleBackground",
		},
	new Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue
		{
		Property = Infragistics.Prototypes.IOS.Model.SegmentedToggle.SelectedForegroundProperty,
		Value = "SegmentedToggleSelectedForeground",
		},
	new Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue
		{
		Property = Infragistics.Prototypes.IOS.Model.SegmentedToggle.SelectedBackgroundProperty,
		Value = "SegmentedToggleSelectedBackground",
		},
	new Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue
		{
		Property = Infragistics.Prototypes.Model.Views.Controls.TextItemsControl<global::Infragistics.Prototypes.IOS.Model.ButtonBarItem, global::Infragistics.Prototypes.IOS.Model.ButtonBarItemEventArgs>.ForegroundProperty,
		Value = "SegmentedToggleForeground",
		},
	},
	ControlName = SR.SegmentedTabs,
					};
					Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata2);
		}

		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}

        #endregion // Type Metadata
}

    #endregion // Controls

}
