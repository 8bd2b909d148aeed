using System;
using System.Linq;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents text content associated with a navigation that typically changes the
	/// color of the text when rendered.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Link : Text
	{
		#region Fields

		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty TextProperty;

		private string _text;
		#endregion // Fields

		#region Constructors

		static Link()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Link", DataTypeKind.Class, typeof(Link), typeof(Text), (Type[])null, t => new Link(), LoadTypeMembers, (DataSerializer)null);
			TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			ControlDesignMetadata metadata = new ControlDesignMetadata();
			metadata.Width = double.NaN;
			metadata.Height = double.NaN;
			metadata.Index = 0;
			metadata.Category = ControlCategory.CommonContent;
			metadata.LoadDefault = LoadDefault;
			metadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
			metadata.RemoveWhenUnselected = RemoveWhenUnselected;
			DataCollection<string> searchTerms = metadata.SearchTerms;
			searchTerms.Capacity = 4;
			searchTerms.Add("Hyperlink");
			searchTerms.Add("Linkbutton");
			searchTerms.Add("Button");
			searchTerms.Add("Navigation");
			metadata.TextProperty = TextProperty;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Link"/> class.
		/// </summary>
		public Link()
		{
			this.Initialize();
		}
		#endregion // Constructors

		#region H1_OVERRIDES
		#region GetDefaultForeground

		/// <summary>
		/// Returns the default foreground color when this object is initially created.
		/// </summary>
		/// <remarks>
		/// Override this method to customize the default foreground. You should not
		/// simply assign a property to establish the new default value.
		/// </remarks>
		protected override Color GetDefaultForeground()
		{
			// SEE: http://www.w3.org/TR/REC-CSS2/syndata.html#value-def-color 
			// from the CSS2 spec which specifies #0000FF for the default but 
			// Internet Explorer 6 by default uses this color.
			return Color.FromArgb(255, 0, 102, 204);
		} 
		#endregion GetDefaultForeground
		#region LoadDefault

		/// <summary>
		/// Loads empty link obejct's with the generic default.
		/// </summary>
		/// <param name="obj">The object to evaluate.</param>
		private static void LoadDefault( DataObject obj )
		{
			Link instance = (Link)obj;
			instance.Text = "link";
			instance.FontStyle |= Controls.FontStyle.Underline;
		} 
		#endregion LoadDefault
		#region RemoveWhenUnselected

		/// <summary>
		/// Evalutes if a link is empty, and is a suitable candidate for removal when no
		/// longer selected.
		/// </summary>
		/// <param name="obj">The object to evaluate.</param>
		/// <returns>True if the object should be removed, otherwise false.</returns>
		private new static bool RemoveWhenUnselected( DataObject obj )
		{
			Link instance = (Link)obj;
			return string.IsNullOrEmpty(instance.Text);
		} 
		#endregion RemoveWhenUnselected
		#endregion //H1_OVERRIDES

		#region Data Members

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(TextProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(TextProperty, _text);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop.Name.Length == 4 && prop == TextProperty)
			{
				return this.Text;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop.Name.Length == 4 && prop == TextProperty)
			{
				this.Text = (string)value;
				return;
			}

			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this.Text = string.Empty;
		}
		#endregion // Data Members

		#region Properties

		/// <summary>
		/// Gets or sets the text of the link.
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
		#endregion // Properties
	}
}
