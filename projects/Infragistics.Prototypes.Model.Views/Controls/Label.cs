using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents text content that does not allow any user editing.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Label : Text
	{
		#region Fields

		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty TextProperty;
		public static readonly DataProperty AlignProperty;

		private string _text;
		private System.Windows.TextAlignment _align;
		#endregion // Fields

		#region Constructors

		static Label()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Label", DataTypeKind.Class, typeof(Label), typeof(Text), (Type[])null, t => new Label(), LoadTypeMembers, (DataSerializer)null);
			TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
			AlignProperty = DataProperty.Create(DataTypeInstance, "Align", TextAlignmentDataType.Instance, System.Windows.TextAlignment.Left, DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			ControlDesignMetadata metadata = new ControlDesignMetadata();
			metadata.Width = double.NaN;
			metadata.Height = double.NaN;
			metadata.Index = 11;
			metadata.Category = ControlCategory.CommonContent;
			metadata.LoadDefault = LoadDefault;
			metadata.RemoveWhenUnselected = RemoveWhenUnselected;
			metadata.PreserveHorizontalResizePointsWhenSmall = true;
			DataCollection<string> searchTerms = metadata.SearchTerms;
			searchTerms.Capacity = 4;
			searchTerms.Add("Label");
			searchTerms.Add("Paragraph");
			searchTerms.Add("Content");
			searchTerms.Add("Words");
			metadata.ControlName = "Text";
			metadata.HasHorizontalAutoSize = true;
			metadata.HasVerticalAutoSize = true;
			metadata.TextProperty = TextProperty;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

			DataObjectImpl.SetMetadataCapacity(AlignProperty, 1);
			PropertyDesignMetadata alignMetadata = new PropertyDesignMetadata();
			alignMetadata.Description = SR.TextAlignment;
			DataObjectImpl.AddMetadata(AlignProperty, alignMetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Label"/> class.
		/// </summary>
		public Label()
		{
			this.Initialize();
		}
		#endregion // Constructors

		#region H1_OVERRIDES
		#region HasDefaultText

		/// <summary>
		/// Gets a value indicating whether the value of the object's content
		/// is considered the default.
		/// </summary>
		public override bool HasDefaultText
		{
			get { return this.Text == SR.LabelDefaultText; }
		}
		#endregion HasDefaultText
		#region RemoveWhenUnselected

		/// <summary>
		/// A method used by this control to determine if an item should be removed 
		/// when it is no longer selected.
		/// </summary>
		/// <param name="obj">The object to evaluate.</param>
		/// <returns>True if the object should be removed, otherwise false.</returns>
		protected new static bool RemoveWhenUnselected(DataObject obj)
		{
			Label instance = (Label)obj;
			return string.IsNullOrEmpty(instance.Text);
		} 
		#endregion RemoveWhenUnselected
		#region LoadDefault

		/// <summary>
		/// Loads empty label obejct's with the generic default.
		/// </summary>
		/// <param name="obj">The object to evaluate.</param>
		private static void LoadDefault(DataObject obj)
		{
			Label instance = (Label)obj;
			if (string.IsNullOrEmpty(instance.Text))
			{
				instance.Text = SR.LabelDefaultText;
			}
		} 
		#endregion LoadDefault
		#endregion // H1_OVERRIDES

		#region Data Members

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(TextProperty);
			collection.Add(AlignProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(TextProperty, _text);
			writer.WriteObject(AlignProperty, _align);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == TextProperty)
					{
						return this.Text;
					}
					break;
				case 5:
					if (prop == AlignProperty)
					{
						return this.Align;
					}
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == TextProperty)
					{
						this.Text = (string)value;
						return;
					}
					break;
				case 5:
					if (prop == AlignProperty)
					{
						this.Align = (System.Windows.TextAlignment)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this.Text = string.Empty;
			this.Align = System.Windows.TextAlignment.Left;
		}
		#endregion // Data Members

		#region Properties

		/// <summary>
		/// Gets or sets the text content.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Text");
					DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref _text);
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the text.
		/// </summary>
		public System.Windows.TextAlignment Align
		{
			get { return _align; }
			set
			{
				if (_align != value)
				{
					DataObjectImpl.SetValue<System.Windows.TextAlignment>(this, AlignProperty, value, null, ref _align);
				}
			}
		}
		#endregion // Properties
	}
}
