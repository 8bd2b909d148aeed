using System.CodeDom.Compiler;
using System.ComponentModel;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Files
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Image : File
	{
        private string _originalPath;

		public Image(IFolder parentFolder, string name) : base(parentFolder, name, new DocRef(UX.IO.Path.Combine(parentFolder.FullName, name)), false) 
		{
			this.Initialize();
		}

		public Image()
		{
			this.Initialize();
		}

		#region Data Type
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(OriginalPathProperty);
		}
		#endregion Data Type
		#region DataObject Overrides

		public override DataType GetDataType()
		{
			return Image.DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(Image.OriginalPathProperty, _originalPath);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance = false)
		{
			switch (prop.Name.Length)
			{
				case 12:
					if (prop == OriginalPathProperty)
						return this.OriginalPath;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 12:
					if (prop == OriginalPathProperty)
					{
						this.OriginalPath = (string)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}
		#endregion // DataObject Overrides
		#region Custom Constructor

		private void Initialize()
        {
			this.OriginalPath = string.Empty;
        }
		#endregion // Custom Constructor

		#region Properties

		#region Property: OriginalPath
		public string OriginalPath
		{
			
			get
			{
				return _originalPath;
			}
				
			set
			{
				if (_originalPath != value)
				{
					DataObjectImpl.ValidateStringValue(value, "OriginalPath");
					DataObjectImpl.SetValue<string>(this, OriginalPathProperty, value, null, ref _originalPath);
				}
			}
		}
		#endregion // Property: OriginalPath
		#endregion // Properties

		#region static readonly Members
				#region DataType
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Files", "Image", DataTypeKind.DataObject, typeof(Image), typeof(File), null, t => new Image(), LoadTypeMembers, null);
		public static readonly DataProperty OriginalPathProperty = DataProperty.Create(Image.DataTypeInstance, "OriginalPath", typeof(string), string.Empty);
		#endregion // DataType

		#endregion // static readonly Members
	}
}
