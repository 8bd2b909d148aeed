/*
 * Describes the abstract SharedControl to the data model with four properties: the Customizations
 * and SceneCustomizations collections, the transient Instance element and the persisted State
 * string. Its DataType cannot create instances, so only derived types are built. GetValue and
 * SetValue check State first, then dispatch the rest by name length; the collections are created
 * lazily by their getters and cannot be replaced. A State change goes through DataObjectImpl with
 * a callback that, on a ScreenPartInstance, calls GoToState to show the new state.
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
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Model.Views {
	public abstract partial class SharedControl : Infragistics.Prototypes.Model.Views.Control, IPublicRaiseEvent, IBindScopeRoot {
		/// <summary>
		/// Backing fields; the two collections stay null until their getters are first read.
		/// </summary>
		DataCollection<Operation> _customizations;
		DataCollection<SceneCustomization> _sceneCustomizations;
		ViewElement _instance;

		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views", 
			"SharedControl", 
			DataTypeKind.Normal, 
			typeof(SharedControl), 
			typeof(Infragistics.Prototypes.Model.Views.Control), 
			null, 
			DataObjectImpl.ThrowCreateInstanceNotSupported, 
			LoadTypeMembers, 
			null);
		public static readonly DataProperty CustomizationsProperty = DataProperty.Create(
			DataTypeInstance, 
			"Customizations", 
			typeof(DataCollection<Operation>), 
			null, 
			DataPropertyFlags.None
		);



		public static readonly DataProperty SceneCustomizationsProperty = DataProperty.Create(
			DataTypeInstance, 
			"SceneCustomizations", 
			typeof(DataCollection<SceneCustomization>), 
			null, 
			DataPropertyFlags.None
		);



		/// <summary>
		/// Instance is neither persisted nor undoable; it holds the element built when the template
		/// is applied.
		/// </summary>
		public static readonly DataProperty InstanceProperty = DataProperty.Create(
			DataTypeInstance, 
			"Instance",  
			typeof(ViewElement), 
			null, 
			DataPropertyFlags.NotPersistent | DataPropertyFlags.NotUndoable
		);

		/// <summary>
		/// The identifier of the current state; a Set of this property is how a scene
		/// switches a shared control's state.
		/// </summary>
		public static readonly DataProperty StateProperty = DataProperty.Create(DataTypeInstance, "State", typeof(string), string.Empty, DataPropertyFlags.None);
		/// <summary>
		/// Starts as the empty string, the same as StateProperty's default value.
		/// </summary>
		string _state = string.Empty;

		static SharedControl() {
			// A State set is applied first and does not merge into the earlier set.
			DataObjectImpl.SetMetadataCapacity(StateProperty, 1);
			DataObjectImpl.AddMetadata(StateProperty, new SetMetadata() { MergeOldValue = false, Order = SetOrder.First });
		}

		/// <summary>
		/// A new value is validated as a string first. The callback passed to SetValue casts to
		/// ScreenPartInstance, so on any other derived type it does nothing.
		/// </summary>
		public string State {
			get { return _state; }
			set {
				if (_state != value) {
					DataObjectImpl.ValidateStringValue(value, "State");
					DataObjectImpl.SetValue<string>(this, StateProperty, value, (oldState, newState) => (this as ScreenPartInstance)?.GoToState(), ref _state);
				}
			}
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
			collection.Capacity = 4;
			collection.Add(CustomizationsProperty);
			collection.Add(SceneCustomizationsProperty);
			collection.Add(InstanceProperty);
			collection.Add(StateProperty);
		}

		public override DataType GetDataType() {
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes the backing fields rather than the properties, so writing does not create empty
		/// collections that were never read; the base class values follow.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer) {
			writer.WriteCollection(CustomizationsProperty, _customizations);
			writer.WriteCollection(SceneCustomizationsProperty, _sceneCustomizations);
			writer.WriteDataObject(InstanceProperty, _instance);
			writer.WriteString(StateProperty, _state);

			base.WriteValues(writer);
		}

		/// <summary>
		/// State is compared before the switch because its 5-character name has no case; Instance
		/// has 8 characters, Customizations 14 and SceneCustomizations 19.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
			if (prop == StateProperty) return this.State;
			switch(prop.Name.Length) {
				case 8: {
					if(prop == InstanceProperty) {
						return this.Instance;
					}
					break;
				}
				case 14: {
					if(prop == CustomizationsProperty) {
						return this.Customizations;
					}
					break;
				}
				case 19: {
					if(prop == SceneCustomizationsProperty) {
						return this.SceneCustomizations;
					}
					break;
				}
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// The collection cases call ThrowCannotSetCollectionProperty; callers change their
		/// contents through the getters instead.
		/// </summary>
		protected override void SetValue(DataProperty prop, object value) {
			if (prop == StateProperty) {
				this.State = (string)value;
				return;
			}
			switch(prop.Name.Length) {
				case 8: {
					if(prop == InstanceProperty) {
						this.Instance = (ViewElement)value;
						return;
					}
					break;
				}
				case 14: {
					if(prop == CustomizationsProperty) {
						DataObjectImpl.ThrowCannotSetCollectionProperty("Customizations");
						break;
					}
					break;
				}
				case 19: {
					if(prop == SceneCustomizationsProperty) {
						DataObjectImpl.ThrowCannotSetCollectionProperty("SceneCustomizations");
						break;
					}
					break;
				}
			}

			base.SetValue(prop, value);
		}

		/// <summary>
		/// The first read creates the collection, owned by this object under
		/// CustomizationsProperty, and reports it through NotifyCollectionCreated; later reads
		/// return the same instance.
		/// </summary>
		public DataCollection<Operation> Customizations {
			get {
				if (_customizations == null) {
					_customizations = new DataCollection<Operation>(this, CustomizationsProperty);
					DataObjectImpl.NotifyCollectionCreated(this, CustomizationsProperty, _customizations);
				}
				return _customizations;
			}
		}

		public DataCollection<SceneCustomization> SceneCustomizations {
			get {
				if (_sceneCustomizations == null) {
					_sceneCustomizations = new DataCollection<SceneCustomization>(this, SceneCustomizationsProperty);
					DataObjectImpl.NotifyCollectionCreated(this, SceneCustomizationsProperty, _sceneCustomizations);
				}
				return _sceneCustomizations;
			}
		}

		/// <summary>
		/// ApplyTemplate assigns the template instance's value here, or null when no template
		/// instance was created.
		/// </summary>
		public ViewElement Instance {
			get { return _instance; }
			set {
				if (_instance != value) {
					DataObjectImpl.SetDataObjectValue(this, InstanceProperty, value, null, ref _instance);
				}
			}
		}


	}
}
