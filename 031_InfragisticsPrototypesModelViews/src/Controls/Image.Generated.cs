#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'

namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using System.Windows;
	using DataObject = Infragistics.Models.Data.DataObject;
	using System.ComponentModel;
	using System.IO;
	using System.Linq;
	using Infragistics.Models.Data.Bindings.Evaluation;

	/// <summary>
	/// Represents an image control.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Image : Infragistics.Prototypes.Model.Views.Control, Infragistics.Prototypes.Model.Views.IFileViewerControl
	{
		#region Static DataObject type accessor

		/// <summary>
		/// The <see cref="DataType"/> metadata instance for the data object type.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		#endregion // Static DataObject type accessor

		#region Constructors

		#region static constructor
		/// <summary>
		/// Initializes static data for the <see cref="Image"/> class.
		/// </summary>
		static Image()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Image", DataTypeKind.Class, typeof(Image), typeof(Infragistics.Prototypes.Model.Views.Control), null,
				(t) => new Image(), LoadTypeMembers);
			
			SourceFileProperty = DataProperty.Create(DataTypeInstance,
				"SourceFile", typeof(ResourceFile), null);
			
			SourcePathProperty = DataProperty.Create(DataTypeInstance,
				"SourcePath", DocRefDataType.Instance, null);
			
			NameWithoutExtensionProperty = DataProperty.Create(DataTypeInstance,
				"NameWithoutExtension", typeof(string), string.Empty, DataPropertyFlags.Calculated
				| DataPropertyFlags.NotUndoable);
			
			DataObjectImpl.SetMetadataCapacity(Image.DataTypeInstance, 2);
			Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata typeControlDesignMD = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata() 
				{ Width = double.NaN
				  , Height = double.NaN
				  , Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.CommonContent
				  , Index = 12};
			
			DataCollection<string> col = typeControlDesignMD.SearchTerms;
			col.Capacity = 4;
			col.Add("Picture");
			col.Add("Logo");
			col.Add("Icon");
			col.Add("Graphic");
			
			typeControlDesignMD.ResizeShouldRemoveAutoSizeOnBothDimensions = true;
			typeControlDesignMD.HasHorizontalAutoSize = true;
			typeControlDesignMD.HasVerticalAutoSize = true;
			typeControlDesignMD.TextProperty = NameWithoutExtensionProperty;
			DataObjectImpl.AddMetadata(Image.DataTypeInstance, typeControlDesignMD);
		
			Infragistics.Prototypes.Model.Views.Design.DesignFileViewerMetadata typeDesignFileViewerMD = new Infragistics.Prototypes.Model.Views.Design.DesignFileViewerMetadata() 
				{ SupportBrowseFile = true};
			
			DataObjectImpl.AddMetadata(Image.DataTypeInstance, typeDesignFileViewerMD);
		
			DataObjectImpl.SetMetadataCapacity(Image.SourcePathProperty, 1);
			Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata SourcePathPropertyPropertyMD = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata() 
				{ Description = SR.Image };
			
			DataObjectImpl.AddMetadata(Image.SourcePathProperty, SourcePathPropertyPropertyMD);
		
		}
		#endregion // static constructor
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Image"/> class.
		/// </summary>
		public Image()
		{
			this.Initialize();
		}
		#endregion // constructors

		#endregion // Constructors

		#region Data Properties

		#region SourceFile

		/// <summary>
		/// The <see cref="DataProperty"/> metadata instance for the SourceFile property.
		/// </summary>
		public static readonly DataProperty SourceFileProperty;

		// private backing field for the SourceFile property
		private ResourceFile _sourceFile;
		#endregion // SourceFile

		#region SourcePath

		/// <summary>
		/// The <see cref="DataProperty"/> metadata instance for the SourcePath property.
		/// </summary>
		public static readonly DataProperty SourcePathProperty;

		// private backing field for the SourcePath property
		private DocRef _sourcePath;
		#endregion // SourcePath

		#region NameWithoutExtension

		/// <summary>
		/// The <see cref="DataProperty"/> metadata instance for the NameWithoutExtension property.
		/// </summary>
		public static readonly DataProperty NameWithoutExtensionProperty;

		// private backing field for the NameWithoutExtension property
		private Infragistics.Models.Data.DataPropertyExpression<Image, string> _nameWithoutExtension;
		#endregion // NameWithoutExtension

		#endregion // Data Properties

		#region Methods
		/// <summary>
		/// Gets or sets a value indicating whether the image source is actually temporary - in this case it came from
		/// a dropped onto the artboard file. This value should be set unless the image source was dragged and dropped onto the
		/// stage when we can create a meaningful resource in the ResourceFiles collection.
		/// </summary>
		public bool TemporaryImageSource
		{
			get;
			set;
		}
		#region UpdateImageDependencies
		public void UpdateImageDependencies()
		{
			this.UpdateDependencies("SourcePath", true);
		}
		#endregion // UpdateImageDependencies
		#region GetNameWithoutExtension
		private static string GetNameWithoutExtension (DocRef path)
		{
			if (path == null)
				return string.Empty;

			int index = path.FullName.LastIndexOf("\\", StringComparison.InvariantCulture);
			if (index != -1)
			{
				return System.IO.Path.GetFileNameWithoutExtension(path.FullName.Substring(index));
			}
			else
			{
				return path.FullName;
			}
		}
		#endregion // GetNameWithoutExtension
		#region GetDataType
		/// <summary>
		/// Gets the <see cref="DataType"/> metadata instance for this data object.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType
		#region LoadTypeMembers
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			
			collection.Capacity = 3;
			collection.Add(SourceFileProperty);
			collection.Add(SourcePathProperty);
			collection.Add(NameWithoutExtensionProperty);
		}
		#endregion // LoadTypeMembers
		#region WriteValues
		/// <summary>
		/// Manually write serialized values for properties of the data object.
		/// </summary>
		/// <param name="writer">An <see cref="IDataPropertyWriter"/> to write property values to.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			
			writer.WriteDataObject(SourceFileProperty, this._sourceFile);
			writer.WriteObject(SourcePathProperty, this._sourcePath);

			base.WriteValues(writer);
		}
		#endregion // WriteValues
		#region GetValue
		/// <summary>
		/// Called by public member Get methods to retrieve the value of a property by its metadata.
		/// </summary>
		/// <param name="prop">A <see cref="DataProperty"/> whose value is being retrieved.</param>
		/// <param name="createDefaultInstance">If true and the type of the property value is an <see cref="Infragistics.Models.Data.DataObject"/>, a default instance of the object will be created and assigned as the property value.</param>
		/// <returns>The <see cref="PropertyValue"/> that was retrieved.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (((DataMember)prop).Name.Length)
			{
				case 10:
				{
					if (prop == Image.SourceFileProperty) return this.SourceFile;
					if (prop == Image.SourcePathProperty) return this.SourcePath;
					break;
				}
				case 20:
				{
					if (prop == Image.NameWithoutExtensionProperty) return this.NameWithoutExtension;
					break;
				}
			}

			return base.GetValue(prop, createDefaultInstance);
		}
		#endregion // GetValue
		#region SetValue
		/// <summary>
		/// Called by public member Set methods to set the value of a property by its metadata.
		/// </summary>
		/// <param name="prop">A <see cref="DataProperty"/> whose value is being set.</param>
		/// <param name="value">An object containing the value to set.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (((DataMember)prop).Name.Length)
			{
				case 10:
				{
					if (prop == Image.SourceFileProperty)
					{
						this.SourceFile = (ResourceFile)value; return;
					}
					else if (prop == Image.SourcePathProperty)
					{
						this.SourcePath = (DocRef)value; return;
					}
					break;
				}
				case 20:
				{
					if (prop == Image.NameWithoutExtensionProperty)
					{
						DataObjectImpl.ThrowCannotSetCalculatedProperty("NameWithoutExtension");
					}
					break;
				}
			}

			base.SetValue(prop, value);
		}
		#endregion // SetValue
		#region Initialize
		private void Initialize()
		{
			
			this._nameWithoutExtension = new Infragistics.Models.Data.DataPropertyExpression<Image, string>(this, NameWithoutExtensionProperty,
				(o, e) => { return GetNameWithoutExtension(e.RegisterDependency<Image>(o, "SourcePath").SourcePath); });


		}

		#region SourceFile

		/// <summary>
		/// Gets or sets the <see cref="_sourceFile"/>.
		/// </summary>
		public ResourceFile SourceFile
		{
			get
			{
				return this._sourceFile;
			}
			set
			{
				if (this._sourceFile != value)
				{
					
					DataObjectImpl.SetDataObjectValue<ResourceFile>(
						this, SourceFileProperty, value,
						null, ref this._sourceFile);
				}
			}
		}
		#endregion // SourceFile
		#region SourcePath

		/// <summary>
		/// Gets or sets the <see cref="_sourcePath"/>.
		/// </summary>
		public DocRef SourcePath
		{
			get
			{
				return this._sourcePath;
			}
			set
			{
				if (this._sourcePath != value)
				{
					
					DataObjectImpl.SetValue<DocRef>(
						this, SourcePathProperty, value,
						null, ref this._sourcePath);
				}
			}
		}
		#endregion // SourcePath
		#region NameWithoutExtension

		/// <summary>
		/// Gets the <see cref="_nameWithoutExtension"/>.
		/// </summary>
		public string NameWithoutExtension
		{
			get
			{
				return _nameWithoutExtension.Evaluate();
			}
		}
		#endregion // NameWithoutExtension
		#endregion // Initialize

		#endregion // Methods

	}
}
