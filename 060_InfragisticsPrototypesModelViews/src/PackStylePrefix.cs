/*
 * Data object holding two string properties, Namespace and StylePrefix, both defaulting to the
 * empty string. DataTypeInstance registers the type with a factory and with LoadTypeMembers, which
 * lists the two properties in order. The generic GetValue and SetValue overrides pick the property
 * by name length (9 for Namespace, 11 for StylePrefix) and then confirm it by reference, handing
 * anything else to the base class. Setters validate a new value and store it through
 * DataObjectImpl only when it differs from the current one, with no change callback.
 */
using Infragistics.Models.Data.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views
{
    // <summary>
    // Styles with a specific prefix depending on the pack being used
    // </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PackStylePrefix : DataObject
    {
        // <summary>
        // DataType of the PackStylePrefix type.
        // </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "PackStylePrefix", DataTypeKind.CompositeType, typeof(PackStylePrefix), typeof(DataObject), null, (t) => new PackStylePrefix(), LoadTypeMembers);
        // <summary>
        // Property for Namespace.
        // </summary>
        public static readonly DataProperty NamespaceProperty = DataProperty.Create(DataTypeInstance, "Namespace", typeof(String), String.Empty);
        // <summary>
        // Property for StylePrefix.
        // </summary>
        public static readonly DataProperty StylePrefixProperty = DataProperty.Create(DataTypeInstance, "StylePrefix", typeof(String), String.Empty);

        public PackStylePrefix()
        {
            // The backing fields start as null, so these assignments pass the setters' inequality
            // checks and run validation and storage, leaving both properties at the empty string.
            this.Initialize();
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            // Capacity matches the two properties added next.
            collection.Capacity = 2;
            collection.Add(NamespaceProperty);
            collection.Add(StylePrefixProperty);
        }

        public override DataType GetDataType()
        {
            return PackStylePrefix.DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // Reads the backing fields directly, writing Namespace before StylePrefix and then the
            // base class values.
            writer.WriteString(NamespaceProperty, this._namespace);
            writer.WriteString(StylePrefixProperty, this._stylePrefix);
            base.WriteValues(writer);
        }

        protected override Object GetValue(DataProperty prop, Boolean createDefaultInstance)
        {
            // Name length is only a first filter; the ReferenceEquals check makes a different
            // property with a name of the same length fall through to the base class.
            switch (prop.Name.Length)
            {
                case 9:
                    if (object.ReferenceEquals(prop, NamespaceProperty)) return this.Namespace;
                    break;
                case 11:
                    if (object.ReferenceEquals(prop, StylePrefixProperty)) return this.StylePrefix;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, Object value)
        {
            switch (prop.Name.Length)
            {
                case 9:
                    if (object.ReferenceEquals(prop, NamespaceProperty))
                    {
                        // A non-string value fails this cast, while null passes it and reaches the
                        // setter's ValidateStringValue.
                        this.Namespace = (string)value;
                        return;
                    }
                    break;
                case 11:
                    if (object.ReferenceEquals(prop, StylePrefixProperty))
                    {
                        this.StylePrefix = (string)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #region Variables

        // <summary>
        // The underlying backing memeber for the Namespace property.
        // </summary>
        private String _namespace;
        // <summary>
        // The underlying backing memeber for the StylePrefix property.
        // </summary>
        private String _stylePrefix;

        #endregion //Variables


        #region Private Methods

        private void Initialize()
        {
            Namespace = String.Empty;
            StylePrefix = String.Empty;
        }

        #endregion //Private Methods

        #region Properties

        /// <summary>
        /// Gets or sets the value of Namespace.
        /// </summary>
        public String Namespace
        {
            get
            {
                return this._namespace;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string skips
                // validation and storage.
                if (this._namespace != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Namespace");
                    // The null argument means no change handler runs after the value is stored.
                    DataObjectImpl.SetValue<String>(this, NamespaceProperty, value, null, ref this._namespace);
                }
            }
        }
        /// <summary>
        /// Gets or sets the value of StylePrefix.
        /// </summary>
        public String StylePrefix
        {
            get
            {
                return this._stylePrefix;
            }
            set
            {
                if (this._stylePrefix != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "StylePrefix");
                    DataObjectImpl.SetValue<String>(this, StylePrefixProperty, value, null, ref this._stylePrefix);
                }
            }
        }

        #endregion //Properties

    }
}
