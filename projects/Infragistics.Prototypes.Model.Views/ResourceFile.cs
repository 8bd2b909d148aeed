using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Represents a resource file in the document.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ResourceFile : DataObject
	{
		#region Ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceFile"/> class.
		/// </summary>
		public ResourceFile()
		{
			Initialize();
		}

		#endregion //Ctors

		#region Types

		/// <summary>
		/// Represents the <see cref="DataType"/> instance associated with the <see cref="ResourceFile"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views", "ResourceFile", DataTypeKind.CompositeType, typeof(ResourceFile), typeof(DataObject), null,
			t => new ResourceFile(), LoadTypeMembers);

		#endregion //Types
		#region Properties
		
		/// <summary>
		/// Represents the static backing instance for the <see cref="Source"/> property.
		/// </summary>
		public static readonly DataProperty SourceProperty = DataProperty.Create(DataTypeInstance, "Source", typeof(byte[]));
		/// <summary>
		/// Represents the static backing instance for the <see cref="Name"/> property.
		/// </summary>
		public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty);
		/// <summary>
		/// Represents the static backing instance for the <see cref="Directory"/> property.
		/// </summary>
		public static readonly DataProperty DirectoryProperty = DataProperty.Create(DataTypeInstance, "Directory", typeof(string), string.Empty);
		/// <summary>
		/// Represents the member type for the corresponding module.
		/// </summary>
		private byte[] _source;
		/// <summary>
		/// Represents the member type for the corresponding module.
		/// </summary>
		private string _name;
		/// <summary>
		/// Represents the member type for the corresponding module.
		/// </summary>
		private string _directory;
		#endregion //Properties
		#region Private/Internal methods

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(SourceProperty);
			collection.Add(NameProperty);
			collection.Add(DirectoryProperty);
		}

		#endregion //Private/Internal methods

		#region Base class overrides

		/// <summary>
		/// Gets the <see cref="DataType"/> of this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Serializes the current state of the object to a serialized representation using the specified <paramref name="writer"/>.
		/// </summary>
		/// <param name="writer">The writer to use.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteArray(SourceProperty, _source);
			writer.WriteString(NameProperty, _name);
			writer.WriteString(DirectoryProperty, _directory);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of the specified data member from the object.
		/// </summary>
		/// <param name="prop">Instance of the member.</param>
		/// <returns>The value.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502")]
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == NameProperty)
						return Name;
					break;
				case 6:
					if (prop == SourceProperty)
						return Source;
					break;
				case 9:
					if (prop == DirectoryProperty)
						return Directory;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the specified data member on the object to the new value.
		/// </summary>
		/// <param name="prop">Instance of the member.</param>
		/// <param name="value">The value to set.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502")]
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == NameProperty)
					{
						Name = (string)value;
						return;
					}
					break;
				case 6:
					if (prop == SourceProperty)
					{
						Source = (byte[])value;
						return;
					}
					break;
				case 9:
					if (prop == DirectoryProperty)
					{
						Directory = (string)value;
						return;
					}
					break;
			}
			base.SetValue(prop, value);
		}

		#endregion //Base class overrides


		private void Initialize()
		{
			Name = string.Empty;
			Directory = string.Empty;
		}

		#region Custom Properties
		
		/// <summary>
		/// Represents the source associated with the object formatted as base 64 string.
		/// </summary>
		public byte[] Source
		{
			get
			{
				return _source;
			}
			set
			{
				if (_source != value)
					DataObjectImpl.SetValue(this, SourceProperty, value, null, ref _source);

			}
		}
		
		/// <summary>
		/// The file name with extension.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Name");
					DataObjectImpl.SetValue(this, NameProperty, value, null, ref _name);
				}

			}
		}
		
		/// <summary>
		/// The directory name. Empty string denotes the root directory.
		/// </summary>
		public string Directory
		{
			get
			{
				return _directory;
			}
			set
			{
				if (_directory != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Directory");
					DataObjectImpl.SetValue(this, DirectoryProperty, value, null, ref _directory);
				}

			}
		}
		#endregion //Custom Properties
	}
}
