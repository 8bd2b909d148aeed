using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Media;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	
	// NB: Do not edit this source file directly, it is generated from modelling data
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Note : Text
	{
		#region DataType
		public static readonly DataType DataTypeInstance = new DataType(
				  "Infragistics.Prototypes.Model.Views.Controls",
				  "Note",
				  DataTypeKind.Object, 
				  typeof(Note), 
				  typeof(Text),
				  null, 
				  (DataType t) => new Note(), 
				  LoadTypeMembers,
				  null);

		public Note()
		{
			this.Initialize();
		}
		#endregion // DataType

		#region Metadata
		#region Text
		public static readonly DataProperty TextProperty = DataProperty.Create(
			  DataTypeInstance,
			  "Text",
			  typeof(string),
			  string.Empty );

		private string _text;
		#endregion // Text
		#region Border
		public static readonly DataProperty BorderProperty = DataProperty.Create(
			  DataTypeInstance,
			  "Border",
			  Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
			  System.Windows.Media.Color.FromArgb(255, 204, 204, 204) );

		private Color _border;
		#endregion // Border
		#region Background
		public static readonly DataProperty BackgroundProperty = DataProperty.Create(
			  DataTypeInstance,
			  "Background",
			  Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
			  System.Windows.Media.Color.FromArgb(255, 255, 255, 198) );

		private Color _background;
		#endregion // Background
		#region Align
		public static readonly DataProperty AlignProperty = DataProperty.Create(
			  DataTypeInstance,
			  "Align",
			  Infragistics.Prototypes.Model.Views.Primitives.TextAlignmentDataType.Instance,
			  System.Windows.TextAlignment.Left );

		private TextAlignment _align;
		#endregion // Align

		#region LoadTypeMembers
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 4;
			collection.Add(TextProperty);
			collection.Add(BorderProperty);
			collection.Add(BackgroundProperty);
			collection.Add(AlignProperty);
		}
		#endregion // LoadTypeMembers

		#region Static Constructor
		static Note()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			var tmControlMetadata = new ControlDesignMetadata();
			tmControlMetadata.Width = 190d;
			tmControlMetadata.Height = 160d;
			tmControlMetadata.Index = 0;
			tmControlMetadata.CanBeGrouped = false;
			tmControlMetadata.BlocksElementsDroppedOverContainers = false;
			tmControlMetadata.Category = ControlCategory.AnnotationsMarkup;
			var tmSearchTerms = tmControlMetadata.SearchTerms;
			tmSearchTerms.Capacity = 4;

			tmSearchTerms.Add("Sticky");
			tmSearchTerms.Add("Annotation");
			tmSearchTerms.Add("Markup");
			tmSearchTerms.Add("Comment");
			tmControlMetadata.IsAnnotation = true;
			tmControlMetadata.HideEnableDisableAllIteractionsAction = true;
			tmControlMetadata.SupportsResponsive = true;

			DataObjectImpl.AddMetadata(DataTypeInstance,tmControlMetadata);
			DataObjectImpl.SetMetadataCapacity(AlignProperty, 1);

			var tmPropMetadata = new PropertyDesignMetadata();
			tmPropMetadata.Description = SR.TextAlignment;
			DataObjectImpl.AddMetadata(AlignProperty,tmPropMetadata);
		}

		#endregion // Static Constructor
		#endregion // Metadata

		#region GetDataType
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType

		#region WriteValues
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(TextProperty, _text );
			writer.WriteObject(BorderProperty, _border );
			writer.WriteObject(BackgroundProperty, _background );
			writer.WriteObject(AlignProperty, _align );
			base.WriteValues(writer);
		}
		#endregion // WriteValues

		#region GetValue
		protected override object GetValue( DataProperty prop, bool createDefaultInstance)
		{
			#pragma warning disable 1717
			switch (prop.Name.Length)
			{
				case 4: // Text
					if (prop == TextProperty)
						return this.Text;
					break;

				case 5: // Align
					if (prop == AlignProperty)
						return this.Align;
					break;

				case 6: // Border
					if (prop == BorderProperty)
						return this.Border;
					break;

				case 10: // Background
					if (prop == BackgroundProperty)
						return this.Background;
					break;

			}			
			#pragma warning restore

			return base.GetValue(prop, createDefaultInstance);
		}
		#endregion // GetValue

		#region SetValue
		protected override void SetValue(DataProperty prop, object value)
		{
			#pragma warning disable 1717
			switch (prop.Name.Length)
			{
				case 4: // Text
					if (prop == TextProperty)
					{
						this.Text = (string)value;
						return;
					}
					break;

				case 5: // Align
					if (prop == AlignProperty)
					{
						this.Align = (TextAlignment)value;
						return;
					}
					break;

				case 6: // Border
					if (prop == BorderProperty)
					{
						this.Border = (Color)value;
						return;
					}
					break;

				case 10: // Background
					if (prop == BackgroundProperty)
					{
						this.Background = (Color)value;
						return;
					}
					break;

			}			
			#pragma warning restore

			base.SetValue(prop, value);
		}
		#endregion // SetValue

		#region Initialize
		private void Initialize()
		{
			this.Text = string.Empty;
			this.Border = System.Windows.Media.Color.FromArgb(255, 204, 204, 204);
			this.Background = System.Windows.Media.Color.FromArgb(255, 255, 255, 198);
			this.Align = System.Windows.TextAlignment.Left;
		}
		#endregion // Initialize

		#region Properties
		#region Text
		public string Text
		{
			get { return _text; }
			set { if (_text != value) { DataObjectImpl.ValidateStringValue(value, "Text"); DataObjectImpl.SetValue(this, TextProperty, value, null, ref _text); } }
		}
		#endregion // Text
		#region Border
		public Color Border
		{
			get { return _border; }
			set { if (_border != value) DataObjectImpl.SetValue(this, BorderProperty, value, null, ref _border); }
		}
		#endregion // Border
		#region Background
		public Color Background
		{
			get { return _background; }
			set { if (_background != value) DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background); }
		}
		#endregion // Background
		#region Align
		public TextAlignment Align
		{
			get { return _align; }
			set { if (_align != value) DataObjectImpl.SetValue(this, AlignProperty, value, null, ref _align); }
		}
		#endregion // Align
		#endregion // Properties


		#region Utilities
		#region Static Utilities
		public static bool CanMoveAnnotationTo(Control annotation, Control container)
		{ 
			DataContract.NotNull(annotation, "annotation");

			// An annotation can always be moved into an annotations layer
			if (container is AnnotationsLayer)
				return true;

			// An annotation can be moved into a layer only when the layer belongs to a screen part instance
			if (container is Layer)
			{
				Content parentContent = container.OwnerContent;
				if (parentContent != null && parentContent.ParentElement is ScreenPartInstance)
					return true;
				return false;
			}

			// An annotation cannot be moved into a group which is not its parent container
			if (container is Group && annotation.ParentContainer != container)
				return false;			

			return true;
		} 

		#endregion //Static Utilities
		#region Override Utilities
		public override bool CanMoveTo(Control container)
		{
			return Note.CanMoveAnnotationTo(this, container);
		} 

		#endregion // Override Utilities

		#endregion // Utilities
	}
}
