/*
 * Describes ScreenPartInstance to the data model through two properties: a persisted
 * TemplateReference that names a screen part file, and a transient Template that holds the loaded
 * ScreenPart. The static DataType lists both properties through LoadTypeMembers, and the static
 * constructor attaches design metadata. GetValue and SetValue route generic property access to the
 * typed properties, whose setters hand each change to DataObjectImpl.
 */
using System;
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

namespace Infragistics.Prototypes.Model.Views {
	public partial class ScreenPartInstance : SharedControl {
		DocRef _templateReference;
		/// <summary>
		/// Backing field of Template. WriteValues does not write it, so after loading only
		/// TemplateReference is restored.
		/// </summary>
		ScreenPart _template;

		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views", 
			"ScreenPartInstance", 
			DataTypeKind.Normal, 
			typeof(ScreenPartInstance), 
			typeof(SharedControl), 
			null, 
			t => new ScreenPartInstance(), 
			LoadTypeMembers, 
			null);



		public static readonly DataProperty TemplateReferenceProperty = DataProperty.Create(
			DataTypeInstance, 
			"TemplateReference", 
			DocRefDataType.Instance, 
			null, 
			DataPropertyFlags.None
		);



		/// <summary>
		/// Template is excluded from cloning, persistence, parent assignment and undo, and is
		/// marked weak. Only TemplateReference identifies the part across saves.
		/// </summary>
		public static readonly DataProperty TemplateProperty = DataProperty.Create(
			DataTypeInstance, 
			"Template", 
			typeof(ScreenPart), 
			null, 
			DataPropertyFlags.NotCloneable | DataPropertyFlags.NotPersistent | DataPropertyFlags.NotSetParent | DataPropertyFlags.NotUndoable | DataPropertyFlags.Weak
		);

		/// <summary>
		/// Reserves room for one metadata entry, then adds design settings: the type is hidden from
		/// the toolbox, not resizable, and both deletable and movable.
		/// </summary>
		static ScreenPartInstance() {
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			DataObjectImpl.AddMetadata(
				DataTypeInstance, 
				new DesignMetadata {
					Width = Double.NaN,
					Height = double.NaN,
					DisplayInToolbox = false,
					ResizeDirection = ResizeDirections.None,
					IsDeletable = true,
					IsMovable = true
				});
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
			collection.Capacity = 2;
			collection.Add(TemplateReferenceProperty);
			collection.Add(TemplateProperty);
		}

		public override DataType GetDataType() {
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer) {
			writer.WriteObject(TemplateReferenceProperty, _templateReference);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Dispatches on name length before comparing properties: "Template" has 8 characters and
		/// "TemplateReference" has 17. Any other property, including one whose name has a matching
		/// length, goes to the base class.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
			switch(prop.Name.Length) {
				case 8: {
					if(prop == TemplateProperty) {
						return this.Template;
					}
					break;
				}
				case 17: {
					if(prop == TemplateReferenceProperty) {
						return this.TemplateReference;
					}
					break;
				}
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value) {
			switch(prop.Name.Length) {
				case 8: {
					if(prop == TemplateProperty) {
						this.Template = (ScreenPart)value;
						return;
					}
					break;
				}
				case 17: {
					if(prop == TemplateReferenceProperty) {
						this.TemplateReference = (DocRef)value;
						return;
					}
					break;
				}
			}

			base.SetValue(prop, value);
		}

		/// <summary>
		/// The setter skips DataObjectImpl when the new value equals the old one by the !=
		/// operator, so assigning the current value does nothing.
		/// </summary>
		public DocRef TemplateReference {
			get { return _templateReference; }
			set {
				if (_templateReference != value) {
					DataObjectImpl.SetValue(this, TemplateReferenceProperty, value, null, ref _templateReference);
				}
			}
		}

		public ScreenPart Template {
			get { return _template; }
			set {
				if (_template != value) {
					DataObjectImpl.SetDataObjectValue(this, TemplateProperty, value, null, ref _template);
				}
			}
		}
	}
}
