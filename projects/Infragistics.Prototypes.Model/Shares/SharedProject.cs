using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Shares
{
    /// <summary>
    /// Represents a Share project.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class SharedProject : DataObject
    {
        public static string FileExtension
        {
            get { return ".share"; }
        }
        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="SharedProject"/> instance.
        /// </summary>
        public SharedProject()
        {
            this.Initialize();
        }
        #endregion //Constructor

        #region Type And Member Loading
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 6;
            collection.Add(SharedProject.NameProperty);
            collection.Add(SharedProject.StartScreenProperty);
            collection.Add(SharedProject.VersionProperty);
            collection.Add(SharedProject.MajorVersionProperty);
            collection.Add(SharedProject.OptionsProperty);
            collection.Add(SharedProject.TocProperty);
        }

        /// <summary>
        /// Writes out extra metadata in the project file about the minimum version of the app capable of reading it.
        /// </summary>
        static SharedProject()
        {
            DataObjectImpl.SetMetadataCapacity(SharedProject.DataTypeInstance, 1);

            var modelRev = new RootModelMetadata();
            modelRev.Version = "2";
            DataObjectImpl.AddMetadata(SharedProject.DataTypeInstance, modelRev);
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Returns the <see cref="DataType"/> associated with this <see cref="DataObject"/>
        /// </summary>
        public override DataType GetDataType()
        {
            return SharedProject.DataTypeInstance;
        }
        #endregion //Overriden Methods

        #region Serialization
        /// <summary>
        /// Writes the property values to the specified writer.
        /// </summary>
        /// <param name="writer">The writer to which to write properties.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(SharedProject.NameProperty, _name);
            writer.WriteObject(SharedProject.StartScreenProperty, _startScreen);
            writer.WriteString(SharedProject.VersionProperty, _version);
            writer.WriteString(SharedProject.MajorVersionProperty, _majorVersion);
            writer.WriteDataObject(SharedProject.OptionsProperty, _options);
            writer.WriteDataObject(SharedProject.TocProperty, _toc);

            base.WriteValues(writer);
        }
        #endregion //Serialization

        #region IDataCollection Accessors
        /// <summary>
        /// Returns the value of the specified property.
        /// </summary>
        /// <param name="prop">The property to retrieve.</param>
        /// <param name="createDefaultInstance">True to create an instance of a <see cref="DataObject" />-based collection if the specified property is not <see cref="DataType.IsReadOnly">read-only</see> but the internal reference to the collection is null. Otherwise null or possibly an enumerable object may be returned for null references. False to return the actual value of the property.</param>
        /// <returns>The value of the specified property.</returns>
        /// <remarks>
        /// <para class="body">If the property returns a <b>DataCollection</b> the return value can be cast to an IList&lt;<see cref="SharedProject"/>&gt;<br/></para>
        /// </remarks>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            string propName = prop.Name;
            switch (propName.Length)
            {
                case 3:
                    if (prop == SharedProject.TocProperty) return this.Toc;
                    break;
                case 4:
                    if (prop == SharedProject.NameProperty) return this.Name;
                    break;
                case 7:
                    if (prop == SharedProject.VersionProperty) return this.Version;
                    else if (prop == SharedProject.OptionsProperty) return this.Options;
                    break;
                case 11:
                    if (prop == SharedProject.StartScreenProperty) return this.StartScreen;
                    break;
                case 12:
                    if (prop == SharedProject.MajorVersionProperty) return this.MajorVersion;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of the specified property.
        /// </summary>
        /// <param name="prop">The property to set.</param>
        /// <param name="value">The value to assign.</param>

        protected override void SetValue(DataProperty prop, object value)
        {
            string propName = prop.Name;
            switch (propName.Length)
            {
                case 3:
                    if (prop == SharedProject.TocProperty)
                    {
                        this.Toc = (Toc)value;
                        return;
                    }
                    break;
                case 4:
                    if (prop == SharedProject.NameProperty)
                    {
                        this.Name = (string)value;
                        return;
                    }
                    break;
                case 7:
                    if (prop == SharedProject.VersionProperty)
                    {
                        this.Version = (string)value;
                        return;
                    }
                    else if (prop == SharedProject.OptionsProperty)
                    {
                        this.Options = (ShareOptions)value;
                        return;
                    }
                    break;
                case 11:
                    if (prop == SharedProject.StartScreenProperty)
                    {
                        this.StartScreen = (DocRef)value;
                        return;
                    }
                    break;
                case 12:
                    if (prop == SharedProject.MajorVersionProperty)
                    {
                        this.MajorVersion = (string)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion //IDataCollection
    }
}
