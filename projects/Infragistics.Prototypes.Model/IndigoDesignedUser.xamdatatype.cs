using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model {
    /// <summary>
    /// Contains details about how a user signs in to Indigo Designed
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")] 
    public class IndigoDesignedUser : DataObject {

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model",
            "IndigoDesignedUser",
            DataTypeKind.Class,
            typeof(IndigoDesignedUser),
            typeof(DataObject),
            null,
            _ => new IndigoDesignedUser(),
            LoadTypeMembers,
            null);

        private string _signInUsername;

        public static readonly DataProperty SignInUsernameProperty = 
            DataProperty.Create(
                DataTypeInstance,
                "SignInUsername",
                typeof(string),
                string.Empty,
                DataPropertyFlags.None);

        private string _username;

        public static readonly DataProperty UsernameProperty = 
            DataProperty.Create(
                DataTypeInstance,
                "Username",
                typeof(string),
                string.Empty,
                DataPropertyFlags.None);

        private string _token;

        public static readonly DataProperty TokenProperty = 
            DataProperty.Create(
                DataTypeInstance,
                "Token",
                typeof(string),
                string.Empty,
                DataPropertyFlags.None);
        
        public IndigoDesignedUser() {
            Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 3;

            collection.Add(SignInUsernameProperty);
            collection.Add(UsernameProperty);
            collection.Add(TokenProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(SignInUsernameProperty, _signInUsername);
            writer.WriteString(UsernameProperty, _username);
            writer.WriteString(TokenProperty, _token);

            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == TokenProperty)
                    {
                        return this.Token;
                    }
                    break;
                case 8:
                    if (prop == UsernameProperty)
                    {
                        return this.Username;
                    }
                    break;
                case 14:
                    if (prop == SignInUsernameProperty)
                    {
                        return this.SignInUsername;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == TokenProperty)
                    {
                        this.Token = (string)value;
                        return;
                    }
                    break;
                case 8:
                    if (prop == UsernameProperty)
                    {
                        this.Username = (string)value;
                        return;
                    }
                    break;
                case 14:
                    if (prop == SignInUsernameProperty)
                    {
                        this.SignInUsername = (string)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        private void Initialize() {
            this.SignInUsername = string.Empty;
            this.Username = string.Empty;
            this.Token = string.Empty;
        }
        
        public string SignInUsername {
            get
            {
                return this._signInUsername;
            }
            set
            {
                if (this._signInUsername != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "SignInUsername");
                    DataObjectImpl.SetValue(this, SignInUsernameProperty, value, ref this._signInUsername);
                }
            }
        }

        public string Username {
            get
            {
                return this._username;
            }
            set
            {
                if (this._username != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Username");
                    DataObjectImpl.SetValue(this, UsernameProperty, value, ref this._username);
                }
            }
        }

        public string Token {
            get
            {
                return this._token;
            }
            set
            {
                if (this._token != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Token");
                    DataObjectImpl.SetValue(this, TokenProperty, value, ref this._token);
                }
            }
        }
    }
}
