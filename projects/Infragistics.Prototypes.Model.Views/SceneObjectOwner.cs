/*
 * Pairs the root of a data object tree with the scene or key frame that hosts it, and exposes all
 * three as registered properties of a model type. The static DataType registers a parameterless
 * factory and LoadTypeMembers, which lists Scene, Source and KeyFrame. The GetValue and SetValue
 * overrides route property-keyed access to the typed properties, and anything they do not
 * recognize falls through to DataObject. Each setter stores only when the new value is a different
 * reference, so DataObjectImpl is not called for a repeated assignment.
 */
namespace Infragistics.Prototypes.Model.Views
{
    #region Using directives

    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::Infragistics.Models.Data;
    using global::Infragistics.Models.Data.Serialization;
    using global::Infragistics.Models.Data.Visitors;
    using global::System.Linq;
    using global::System.ComponentModel;
using global::Infragistics.Prototypes.Model.Views.Templates;
using global::Infragistics.Prototypes.Extensions;
using global::Infragistics.Prototypes.Model.Views.Interactions;

    #endregion // Using directives

#pragma warning disable

    /// <summary>
    /// A data object instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal class SceneObjectOwner : DataObject 
    {

        #region Member Variables

        /// <summary>
        /// Backing field for Scene, written only through DataObjectImpl.SetValue in the setter.
        /// </summary>
        private global::Infragistics.Prototypes.Model.Views.Interactions.ISceneInstance _scene;
        private DataObject _source;
        #endregion // Member Variables


        #region Type

        /// <summary>
        /// Defines the runtime type of <see cref="SceneObjectOwner"/>.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views", "SceneObjectOwner", DataTypeKind.Instance, typeof(SceneObjectOwner), typeof(DataObject), null
            , t => new SceneObjectOwner()
            , LoadTypeMembers, null);

        #endregion // Type


        #region Constructors

        /// <summary>
        /// Called when an instance of <see cref="SceneObjectOwner"/> is being initialized.
        /// </summary>
        public SceneObjectOwner()
        {
        }

        #endregion // Constructors


        #region Type Member Loading

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // The capacity matches the three members added below; a new property has to be added
            // here as well, and the capacity raised, for the type to list it.
            collection.Capacity = 3;
            collection.Add(SceneProperty);
            collection.Add(SourceProperty);
            collection.Add(KeyFrameProperty);
        }

        #endregion // Type Member Loading


        #region Properties

        #region Scene

        /// <summary>
        /// Gets or sets a <see cref="global::Infragistics.Prototypes.Model.Views.Interactions.ISceneInstance"/> representing the scene that owns the visual tree from <see cref="Source"/>.
        /// </summary>
        public global::Infragistics.Prototypes.Model.Views.Interactions.ISceneInstance Scene
        {
            get
            {
                return this._scene;
            }

            set
            {
                // This is a reference comparison, not Equals: an equal but distinct scene object
                // is still stored.
                if (!object.ReferenceEquals(this._scene, value))
                {
                    DataObjectImpl.SetValue(this, SceneProperty, value, null, ref this._scene);
                }
            }
        }

        #endregion // Scene

        #region Source

        /// <summary>
        /// Gets or sets a <see cref="DataObject"/> representing the root of a visual tree to be hosted by a <see cref="global::Infragistics.Prototypes.Model.Views.Interactions.ISceneInstance"/>.
        /// </summary>
        public DataObject Source
        {
            get
            {
                return this._source;
            }

            set
            {
                if (!object.ReferenceEquals(this._source, value))
                {
                    DataObjectImpl.SetDataObjectValue(this, SourceProperty, value, null, ref this._source);
                }
            }
        }

        #endregion // Source

        #endregion //  Properties

        #region Data Property


        /// <summary>
        /// Defines the <see cref="DataProperty"/> for <see cref="Scene"/>.
        /// </summary>
        public static readonly DataProperty SceneProperty = DataProperty.Create(DataTypeInstance, "Scene", typeof(global::Infragistics.Prototypes.Model.Views.Interactions.ISceneInstance), null, DataPropertyFlags.Serializable | DataPropertyFlags.None);

        /// <summary>
        /// Defines the <see cref="DataProperty"/> for <see cref="Source"/>.
        /// </summary>
        public static readonly DataProperty SourceProperty = DataProperty.Create(DataTypeInstance, "Source", typeof(DataObject), null, DataPropertyFlags.Serializable | DataPropertyFlags.None);

        #endregion // Data Property

        #region Data Methods


        /// <summary>
        /// Gets the runtime instance of object's type.
        /// </summary>
        /// <returns>The runtime instance of the object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }


        /// <inheritdoc/>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // Only the base values are written; Scene, Source and KeyFrame are not written by this
            // override.
            base.WriteValues(writer);
        }


        /// <inheritdoc/>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // Switching on name length narrows the check to one candidate before the reference
            // comparison: Scene has 5 characters, Source 6 and KeyFrame 8. Another property whose
            // name also has 5 characters fails the == test, breaks out of the switch and reaches
            // base.GetValue.
            switch(prop.Name.Length)
            {
                case 5:
                    if (prop == SceneProperty)
                        return this.Scene;
                    break;
                case 6:
                    if (prop == SourceProperty)
                        return this.Source;
                    break;
                case 8:
                    if (prop == KeyFrameProperty)
                        return this.KeyFrame;
                    break;
            }
            // createDefaultInstance is only passed on to the base; the three local properties
            // ignore it.
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc/>
        protected override void SetValue(DataProperty prop, object value)
        {
            // Uses the same name-length dispatch as GetValue, assigning through the public setters
            // so their reference checks still apply.
            switch(prop.Name.Length)
            {
                case 5:
                    if (prop == SceneProperty)
                    {
                        // A direct cast: a value of another type throws InvalidCastException,
                        // while null is accepted and clears the property.
                        this.Scene = (global::Infragistics.Prototypes.Model.Views.Interactions.ISceneInstance)value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == SourceProperty)
                    {
                        this.Source = (DataObject)value;
                        return;
                    }
                    break;
                case 8:
                    if (prop == KeyFrameProperty)
                    {
                        this.KeyFrame = (IKeyFrameInstance)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion // Data Methods

        /// <summary>
        /// The key frame that owns the object (the key-frame form, beside <see cref="Scene"/>).
        /// </summary>
        public IKeyFrameInstance KeyFrame
        {
            get { return this._keyFrame; }
            set
            {
                // For an interface-typed operand, != compares references, the same test the other
                // setters make with ReferenceEquals.
                if (this._keyFrame != value)
                    DataObjectImpl.SetValue(this, KeyFrameProperty, value, null, ref this._keyFrame);
            }
        }
        private IKeyFrameInstance _keyFrame;
        /// <summary>
        /// Declared after DataTypeInstance because static initializers run in textual order, so
        /// Create receives the type object rather than null; the default value is a typed null.
        /// </summary>
        public static readonly DataProperty KeyFrameProperty = DataProperty.Create(DataTypeInstance, "KeyFrame", typeof(IKeyFrameInstance), (IKeyFrameInstance)null, DataPropertyFlags.ReadOnly | DataPropertyFlags.None);
    }

    #pragma warning restore
}
