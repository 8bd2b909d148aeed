/*
 * Describes the abstract View to the data model with three properties: a Content element, a Device
 * description and a Scenes collection. LoadTypeMembers lists them, and WriteValues writes them in
 * that order before the base class values. Generic GetValue and SetValue calls are dispatched by
 * name length to the typed properties; Scenes can only be read and is created on first access.
 * Device defaults to a DeviceInfo whose Id is "none".
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views {
	public abstract partial class View : ViewElement, IDocument, IBindScopeRoot {
		private Content _content;
		private Infragistics.Prototypes.Model.Platforms.DeviceInfo _device;
		private DataCollection<Scene> _scenes;
		
		/// <summary>
		/// Builds the single default value object stored in DeviceProperty when the static fields
		/// are initialized.
		/// </summary>
		static Infragistics.Prototypes.Model.Platforms.DeviceInfo CreateDevicePropertyDefaultValue() {
			return new Infragistics.Prototypes.Model.Platforms.DeviceInfo { Id = "none" };
		}

		/// <summary>
		/// The factory throws, because View is abstract and only derived types such as ScreenPart
		/// are instantiated.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views", 
			"View", 
			DataTypeKind.Normal, 
			typeof(View), 
			typeof(ViewElement), 
			null, 
			DataObjectImpl.ThrowCreateInstanceNotSupported, 
			LoadTypeMembers, 
			null);
		public static readonly DataProperty ContentProperty = DataProperty.Create(
			DataTypeInstance, 
			"Content", 
			typeof(Content), 
			null, 
			DataPropertyFlags.None
		);



		public static readonly DataProperty DeviceProperty = DataProperty.Create(
			DataTypeInstance, 
			"Device", 
			typeof(Infragistics.Prototypes.Model.Platforms.DeviceInfo), 
			CreateDevicePropertyDefaultValue(), 
			DataPropertyFlags.None
		);



		public static readonly DataProperty ScenesProperty = DataProperty.Create(
			DataTypeInstance, 
			"Scenes", 
			typeof(DataCollection<Scene>), 
			null, 
			DataPropertyFlags.None
		);

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
			collection.Capacity = 3;
			collection.Add(ContentProperty);
			collection.Add(DeviceProperty);
			collection.Add(ScenesProperty);
		}

		public override DataType GetDataType() {
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer) {
			writer.WriteDataObject(ContentProperty, _content);
			writer.WriteDataObject(DeviceProperty, _device);
			writer.WriteCollection(ScenesProperty, _scenes);

			base.WriteValues(writer);
		}

		/// <summary>
		/// "Device" and "Scenes" both have 6 characters, so case 6 tests both; "Content" has 7;
		/// anything else falls through to the base class.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
			switch(prop.Name.Length) {
				case 6: {
					if(prop == DeviceProperty) {
						return this.Device;
					}
					if(prop == ScenesProperty) {
						return this.Scenes;
					}
					break;
				}
				case 7: {
					if(prop == ContentProperty) {
						return this.Content;
					}
					break;
				}
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Scenes has no setter: a SetValue call for it goes to ThrowCannotSetCollectionProperty,
		/// and its items are changed through the collection itself.
		/// </summary>
		protected override void SetValue(DataProperty prop, object value) {
			switch(prop.Name.Length) {
				case 6: {
					if(prop == DeviceProperty) {
						this.Device = (Infragistics.Prototypes.Model.Platforms.DeviceInfo)value;
						return;
					}
					if(prop == ScenesProperty) {
						DataObjectImpl.ThrowCannotSetCollectionProperty("Scenes");
						break;
					}
					break;
				}
				case 7: {
					if(prop == ContentProperty) {
						this.Content = (Content)value;
						return;
					}
					break;
				}
			}

			base.SetValue(prop, value);
		}

		/// <summary>
		/// Called from the View constructor; it gives each view its own DeviceInfo with Id "none"
		/// instead of sharing the object built for the property default.
		/// </summary>
		void Initialize() {
			this.Device = new Infragistics.Prototypes.Model.Platforms.DeviceInfo { Id = "none" };
		}

		public Content Content {
			get { return _content; }
			set {
				if (_content != value) {
					DataObjectImpl.SetDataObjectValue(this, ContentProperty, value, null, ref _content);
				}
			}
		}

		/// <summary>
		/// CurrentDevice looks up Devices by this object's Id and falls back to "none" when Device
		/// is null.
		/// </summary>
		public Infragistics.Prototypes.Model.Platforms.DeviceInfo Device {
			get { return _device; }
			set {
				if (_device != value) {
					DataObjectImpl.SetDataObjectValue(this, DeviceProperty, value, null, ref _device);
				}
			}
		}

		/// <summary>
		/// Created on first read with this view as owner; DefaultScene reads element 0 of this
		/// collection.
		/// </summary>
		public DataCollection<Scene> Scenes {
			get {
				if (_scenes == null) {
					_scenes = new DataCollection<Scene>(this, ScenesProperty);
					DataObjectImpl.NotifyCollectionCreated(this, ScenesProperty, _scenes);
				}
				return _scenes;
			}
		}
	}
}
