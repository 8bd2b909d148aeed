/*
 * Describes a platform as a data-model object with two members: a Kind value and a collection of
 * supported input kinds. Both are registered with the data model so a Target can be created, read,
 * written and serialized generically. DataTypeInstance carries a factory for new Targets and the
 * LoadTypeMembers callback that lists the two DataProperty objects. GetValue and SetValue map
 * those properties back to the typed members, and WriteValues writes both before handing off to
 * the base class.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    /// <summary>
    /// Defines a platform which an application can be developed for.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Target : global::Infragistics.Models.Data.DataObject
    {
        #region Fields 

        /// <summary>
        /// Backing field for Kind. In the code here it is written only through the ref handed to
        /// DataObjectImpl.SetValue.
        /// </summary>
        private global::Infragistics.Prototypes.Model.Views.Platforms.TargetKind _kind;
        /// <summary>
        /// Stays null until the first read of Inputs creates it; nothing else assigns it.
        /// </summary>
        private global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Platforms.InputKind> _inputs;

        /// <summary>
        /// Gets metadata about the <see cref="Infragistics.Prototypes.Model.Views.Platforms.Target" /> type. 
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Platforms", "Target", global::Infragistics.Models.Data.DataTypeKind.Object, typeof(global::Infragistics.Prototypes.Model.Views.Platforms.Target), typeof(global::Infragistics.Models.Data.DataObject), null, (t) => new global::Infragistics.Prototypes.Model.Views.Platforms.Target(), (t, c) => Target.LoadTypeMembers(t, c), null);

        /// <summary>
        /// Identifies the <see cref="Target.Kind" /> property.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty KindProperty = global::Infragistics.Models.Data.DataProperty.Create(global::Infragistics.Prototypes.Model.Views.Platforms.Target.DataTypeInstance, "Kind", global::Infragistics.Prototypes.Model.Views.Platforms.TargetKindDataType.Instance, 0, global::Infragistics.Models.Data.DataPropertyFlags.None);

        /// <summary>
        /// Identifies the <see cref="Target.Inputs" /> property.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty InputsProperty = global::Infragistics.Models.Data.DataProperty.Create(global::Infragistics.Prototypes.Model.Views.Platforms.Target.DataTypeInstance, "Inputs", typeof(global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Platforms.InputKind>), null, global::Infragistics.Models.Data.DataPropertyFlags.None);
        #endregion // Fields

        #region Constructors 

        /// <summary>
        /// Creates a new instance of the <see cref="Target"/> class.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
        public Target() { }
        #endregion // Constructors 

        #region Methods

        /// <summary>
        /// Callback given to DataTypeInstance to supply the member list. The list holds exactly two
        /// properties, Kind first and then Inputs.
        /// </summary>
        private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type, global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(global::Infragistics.Prototypes.Model.Views.Platforms.Target.KindProperty);
            collection.Add(global::Infragistics.Prototypes.Model.Views.Platforms.Target.InputsProperty);
        }


        /// <summary>
        /// Returns type information about the current instance.
        /// </summary>
        /// <returns>
        /// Type information about the current instance.
        /// </returns>
        public override DataType GetDataType() { return global::Infragistics.Prototypes.Model.Views.Platforms.Target.DataTypeInstance; }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // Kind is written as an enum with TargetKindDataType's flags. Reading Inputs on the
            // next line creates an empty collection if none exists yet, so WriteCollection always
            // receives an object.
            writer.WriteEnum(global::Infragistics.Prototypes.Model.Views.Platforms.Target.KindProperty, _kind, global::Infragistics.Prototypes.Model.Views.Platforms.TargetKindDataType.Instance.Flags);
            writer.WriteCollection(global::Infragistics.Prototypes.Model.Views.Platforms.Target.InputsProperty, (global::Infragistics.Models.Data.IDataCollection)this.Inputs);
            // Base-class members are written after this type's own two.
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // Switching on name length narrows the candidates before the reference check: "Kind"
            // has 4 characters and "Inputs" has 6. Any other property, including a different one
            // of the same length, falls through to the base class.
            switch (prop.Name.Length)
            {
                case 4: if (prop == global::Infragistics.Prototypes.Model.Views.Platforms.Target.KindProperty) { return this.Kind; } break;
                case 6: if (prop == global::Infragistics.Prototypes.Model.Views.Platforms.Target.InputsProperty) { return this.Inputs; } break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4: if (prop == global::Infragistics.Prototypes.Model.Views.Platforms.Target.KindProperty) { this.Kind = (global::Infragistics.Prototypes.Model.Views.Platforms.TargetKind)value; return; } break;
                // Inputs cannot be replaced. Setting it goes to
                // DataObjectImpl.ThrowCannotSetCollectionProperty, so callers must change the
                // collection's contents instead.
                case 6: if (prop == global::Infragistics.Prototypes.Model.Views.Platforms.Target.InputsProperty) { global::Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("Inputs"); } break;
            }

            base.SetValue(prop, value);
        }
        #endregion // Methods

        #region Properties 

        /// <summary>
        /// Gets/sets the platform kind.
        /// </summary>
        public global::Infragistics.Prototypes.Model.Views.Platforms.TargetKind Kind
        {
            get { return this._kind; }
            // The call is skipped when the value is unchanged. Otherwise the field is passed by
            // ref so DataObjectImpl.SetValue can store the new value under KindProperty.
            set { if (this._kind != value) { global::Infragistics.Models.Data.DataObjectImpl.SetValue<global::Infragistics.Prototypes.Model.Views.Platforms.TargetKind>(this, global::Infragistics.Prototypes.Model.Views.Platforms.Target.KindProperty, value, null, ref this._kind); } }
        }

        /// <summary>
        /// Gets the current set of input kinds that are supported by this platform.
        /// </summary>
        public global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Platforms.InputKind> Inputs
        {
            // Creates the collection lazily, owned by this Target and tied to InputsProperty. The
            // same instance is returned on every later read, which is what lets the collection
            // initializer in Targets add items to it.
            get { if (this._inputs == null) { this._inputs = new global::Infragistics.Models.Data.DataCollection<global::Infragistics.Prototypes.Model.Views.Platforms.InputKind>(this, Target.InputsProperty); } return this._inputs; }
        }
        #endregion // Properties
    }
}
