using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Mobile;
using Infragistics.Prototypes.Model.Views.Shapes;
using Infragistics.Prototypes.Model.Views.Theming;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Primitives = Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class SegmentedControlButtons : SegmentedToggle,
		ICompositeControlPart
	{
		/// <summary>
		/// The data type of the SegmentedControlButtons.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		ContainerList _container;

		static SegmentedControlButtons()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "SegmentedControlButtons", DataTypeKind.CompositeType, typeof(SegmentedControlButtons), typeof(SegmentedToggle), null, type => new SegmentedControlButtons(), null, null);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var metadata = new ControlDesignMetadata();
			metadata.Width = 160;
			metadata.MinWidth = 30;
			metadata.Height = 29;
			metadata.MinHeight = 12;
			metadata.DisplayInToolbox = false;
			metadata.ControlName = SR.SegmentedTabs;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}
	
		/// <summary>
		/// Gets the ContainerList instnace of the SegmentedTab.
		/// </summary>
		/// <value>The ContainerList instnace of the SegmentedTab.</value>
		public ContainerList Container
		{
			get
			{
				if (_container == null &&
					this.CompositeParts != null)
				{
					_container = this.CompositeParts.OfType<ContainerList>().FirstOrDefault();
				}

				return _container;
			}
		}

		/// <summary>
		/// Gets the ViewElements composite parts.
		/// </summary>
		/// <value>The ViewElements composite parts.</value>
		public IEnumerable<Control> CompositeParts { get; set; }

		/// <summary>
		/// Determines whether the specified collection contains other elements 
		/// exceptr the current instance.
		/// </summary>
		/// <param name="elements">The collection.</param>
		/// <returns><c>True</c> if any composite parts are present; otherwise <c>false</c>.</returns>
		public bool OtherPartsPresentIn(IEnumerable<ICompositeControlPart> elements)
		{
			var thisInstanceKey = CompositeControl.GetKey(this);

			return elements.Any(element => CompositeControl.GetKey((DataObject)element) == thisInstanceKey &&
				element is ContainerList);
		}
		
		/// <summary>
		/// Called when the user triggers a remove action on the element.
		/// </summary>
		public override void OnUserRemove()
		{
			if (this.Container != null)
			{
				var layer = this.Container.ParentElement as IContainer;

				if (layer != null)
					layer.Remove(this.Container);
			}
		}

		/// <summary>
		/// Copies the content of the specified source from a data object section.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="context"></param>
		protected override void CustomCopyFrom(DataObject source, CloneContext context)
		{
			base.CustomCopyFrom(source, context);
			CompositeControl.CustomCopyFrom(source, this, context);
		}

		/// <summary>
		/// Gets the default background for the container.
		/// </summary>
		/// <returns></returns>
		protected override Primitives.Color GetDefaultBackground()
		{
			return Primitives.Colors.White;
		}
		
		/// <summary>
		/// Gets the default selected background for this instance.
		/// </summary>
		/// <returns></returns>
		protected override Primitives.Color GetDefaultSelectedBackground()
		{
			return Primitives.Color.FromArgb(255, 0, 122, 255);
		}

		/// <summary>
		/// Gets the default font size.
		/// </summary>
		/// <returns></returns>
		protected override double GetDefaultFontSize()
		{
			return 12;
		}

		/// <summary>
		/// Gets the data type of this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
	}
}
