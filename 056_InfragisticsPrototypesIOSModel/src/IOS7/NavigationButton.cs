using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// A prototype specialization of a Text Button control so it fits the design of iOS7.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class NavigationButton : Infragistics.Prototypes.IOS.Model.NavigationButton
	{
		#region Type

		/// <summary>
		/// Defines the type of the NavigationButton.
		/// </summary>
		/// <remarks>
		/// <para>You can use this field to either get a reference to the type or to invoke a static/virtual function on the type, e.g. NavigationButton.DataTypeInstance.</para>
		/// </remarks>
		public static readonly DataType DataTypeInstance =
			new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "NavigationButton", DataTypeKind.Concrete,
			typeof(Infragistics.Prototypes.IOS.Model.IOS7.NavigationButton),
			typeof(Infragistics.Prototypes.IOS.Model.NavigationButton),
			null,
			t => new NavigationButton(),
			null, null);

		#endregion //Type


		/// <summary>
		/// Initializes a new instance of the <see cref="NavigationButton"/> class.
		/// </summary>
		public NavigationButton() : base() { }

		/// <summary>
		/// Gets the type of this instance.
		/// </summary>
		/// <returns>The type that represents the type of this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		static NavigationButton()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);


			#region NavigationButton Metadata

			var _NavigationButtonMetadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata
			{
				
				Width = 68,
				Height = Double.NaN,
				MinWidth = 40,
				Index = 5,
				ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal,
				Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Input,
				LoadDefault = Infragistics.Prototypes.IOS.Model.NavigationButton.LoadDefault,
				SearchTerms = 
				{
					"Command",
				},
				DefaultEvent = Infragistics.Prototypes.Model.Views.Control.ClickEvent,
				
				ControlName = SR.NavigationButton,
				ImageResource = "IOS7NavigationButtonImage",
				TextProperty = Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty,
			};

			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, _NavigationButtonMetadata);
			#endregion //NavigationButton Metadata
		}
		#region Virtual Members

		protected override double GetDefaultFontSize()
		{
			return 16d;
		}

		protected override Color GetDefaultForeground()
		{
			return Color.FromArgb(255, 0, 122, 255);
		}
		
		
		#endregion //Virtual Members
	}
}

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// A prototype specialization of an container list control so it fits the design of iOS7.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class PageControl : ContainerListControl,IPageControl
	{

		public const int PageControlButtonsDefaultVisualWidth = 50;
		public const int PageControlButtonsDefaultVisualHeight = 10;

		PageControlButtons _buttons;
		PageControlContent _content;

		#region Type

		/// <summary>
		/// Defines the type of the PageControl.
		/// </summary>
		/// <remarks>
		/// <para>You can use this field to either get a reference to the type or to invoke a static/virtual function on the type, e.g. PageControl.DataTypeInstance.</para>
		/// </remarks>
		public static readonly DataType DataTypeInstance =
			new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "PageControl", DataTypeKind.Concrete,
			typeof(Infragistics.Prototypes.IOS.Model.IOS7.PageControl),
			typeof(ContainerListControl),
			null,
			t => new PageControl(),
			null, null);

		#endregion //Type


		/// <summary>
		/// Initializes a new instance of the <see cref="PageControl"/> class.
		/// </summary>
		public PageControl()
			: base()
		{
			this.OnInitialized();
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

		public override ContainerList Container
		{
			get
			{
				return this._content;
			}

		}

		public override IButtonBar HeaderButtons
		{
			get
			{
				return _buttons ;
			}
		}

		public ViewElement Buttons
		{
			get
			{
				return _buttons;
			}
		}

		public static void LoadDefault(DataObject dataObject)
		{
			var basePageControl = (Infragistics.Prototypes.IOS.Model.IOS7.PageControl)dataObject;

			basePageControl.Container.AddItem(SR.Page(1), true);
			basePageControl.Container.AddItem(SR.Page(2), false);
			basePageControl.Container.AddItem(SR.Page(3), false);
		}

		public override void LabelModels(string baseId)
		{
			Buttons.Id = baseId + "_buttons";
			Container.Id = baseId + "_containers";

			for(int i = 0; i < this._content.Items.Count; i++) 
			{
				Container.Items[i].Id = baseId + "_container_" + i;
			}

		}

		#endregion //Virtual Members	

		private void OnInitialized()
		{
			this._buttons = new PageControlButtons();
			this._content = new PageControlContent()
			{
				CompositeParts = new List<Control>() { this._buttons }
			};

			this._buttons.CompositeParts = new List<Control>() {this.Container};

			this.Models = new Control[] { this._content, this._buttons };

			CompositeControl.SetX(Container, 0);
			CompositeControl.SetY(Container, 0);
			CompositeControl.SetX(_buttons, 130);
			CompositeControl.SetY(_buttons, 360);

			var key = Guid.NewGuid().ToString();

			CompositeControl.SetKey(_buttons, key);
			CompositeControl.SetKey(Container, key);

		}


		static PageControl()
		{
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);


			#region PageControl Metadata

			var _PageControlMetadata = new Infragistics.Prototypes.Model.Views.Design.ContainerDesignMetadata
			{
				
				Width = 320,
				Height = 390,
				Index = 3,
				Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Containers,
				SearchTerms = 
				{
					"Carousel",
					"Gallery",
				},
				LoadDefault = PageControl.LoadDefault,
				
				ImageResource = "IOSPager",
				
				ControlName = SR.PageControl,
				
			};

			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, _PageControlMetadata);
			#endregion //PageControl Metadata
		}
	}
}
