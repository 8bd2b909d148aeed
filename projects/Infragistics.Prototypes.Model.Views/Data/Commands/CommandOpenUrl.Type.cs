using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Partial definition for CommandOpenUrl.
    /// </summary>
    public partial class CommandOpenUrl
    {
        private string _url;

        /// <summary>
        /// Initializes a new instance of <see cref="CommandOpenUrl"/>
        /// </summary>
        public CommandOpenUrl()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(UrlProperty);
        }

        /// <summary>
        /// Returns the definition of the type
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes out the state of the instance
        /// </summary>
        /// <param name="writer"></param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(UrlProperty, _url);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets a property value
        /// </summary>
        /// <param name="prop">Property definition</param>
        /// <param name="createDefaultInstance">Used to specify if default instance creation should be forced.</param>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                // "Url" is 3 characters long. The reference check is what actually confirms the
                // property.
                case 3:
                    if (prop == UrlProperty)
                        return this.Url;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets a property value
        /// </summary>
        /// <param name="prop">Property to set</param>
        /// <param name="value">The new value</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 3:
                    if (prop == UrlProperty)
                    {
                        // The cast to String accepts null, which is then passed to the Url
                        // setter's validation.
                        this.Url = (String)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            // Initialize sets Url to empty so that it equals the UrlProperty default. Executing
            // with an empty Url fails when the absolute Uri is built.
            this.Url = string.Empty;
        }

        /// <summary>
        /// Defines the <see cref="DataType"/> for the class.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandOpenUrl", DataTypeKind.Class,
            typeof(CommandOpenUrl), typeof(Command), null, t => new CommandOpenUrl(), LoadTypeMembers, null);

        /// <summary>
        /// Gets the definition for the <see cref="Url"/> property.
        /// </summary>
        public static readonly DataProperty UrlProperty = DataProperty.Create(DataTypeInstance, "Url", typeof(String), string.Empty);
        /// <summary>
        /// Gets the value for the <see cref="Url"/> property.
        /// </summary>
        public String Url
        {
            get { return _url; }
            set 
            {
                // A change-only write means that reassigning the same string never notifies.
                if (_url != value)
                {
                    // The value is validated before it is stored, so a rejected string leaves the
                    // old Url in place.
                    DataObjectImpl.ValidateStringValue(value, "Url");
                    DataObjectImpl.SetValue<String>(this, UrlProperty, value, null, ref _url);
                }
            }
        }
    }
}
