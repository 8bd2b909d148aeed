/*
 * Maps each request and response of the registrator calls to and from a flat JSON object, with one
 * ISerializer class per message type. Serialize casts the object, writes one key per field and
 * leaves out string or object fields that are null. Deserialize creates an empty message, walks
 * the keys until GetNextKey returns null, assigns the known ones and passes the rest to SkipValue.
 * Nested CALTADEX.Data.Client values are not handled here: their serializer is fetched from the
 * ITypeResolver passed in, which must hold one for that type before any message carrying a client
 * is written or read. RegistratorRequest and GetCurrentDomainRequest have no fields and travel as
 * objects with no keys.
 */
using System.Text;

namespace CALTADEX.JSON
{
    /// <summary>
    /// Handles a message with no fields: Serialize emits an object with no keys, and Deserialize
    /// returns a new instance whatever keys the input holds.
    /// </summary>
    public class TL_Registrator_RegistratorRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            // The cast stays even though no field is read, so passing any other type still throws
            // InvalidCastException.
            CALTADEX.Registrator.RegistratorRequest _Obj = (CALTADEX.Registrator.RegistratorRequest)Obj;
            
            Writer.OpenObject();
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// Incoming keys are not checked against a schema; a body with extra fields still yields a
        /// plain new RegistratorRequest.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.RegistratorRequest obj = new CALTADEX.Registrator.RegistratorRequest();
            
            Reader.FindObject();
            // Every key found is skipped, so the loop serves only to move the reader past this
            // object's contents.
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                Reader.SkipValue();
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Serializes the registration request. The nested client object is written through whatever
    /// serializer the resolver returns for CALTADEX.Data.Client.
    /// </summary>
    public class TL_Registrator_RegisterRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.RegisterRequest _Obj = (CALTADEX.Registrator.RegisterRequest)Obj;
            
            Writer.OpenObject();
            
            // When NewClient is null the key is absent, and reading the result back leaves
            // NewClient as a new RegisterRequest holds it.
            if (_Obj.NewClient != null)
            {
                Writer.WriteKey("NewClient");
                // The Client serializer writes the nested object directly after the key, inside
                // this object's braces; it receives the same Writer and TypeResolver, so types
                // nested deeper in the client are resolved the same way.
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.Client)).Serialize(_Obj.NewClient, Writer, TypeResolver);
            }
            
            if (_Obj.ServiceCmd != null)
            {
                Writer.WriteKey("ServiceCmd");
                Writer.WriteString(_Obj.ServiceCmd);
            }
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// Keys may arrive in any order; NewClient and ServiceCmd are filled independently, and a
        /// body holding only ServiceCmd yields a request whose NewClient keeps its constructed
        /// value.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.RegisterRequest obj = new CALTADEX.Registrator.RegisterRequest();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "NewClient":
                        // Reading is handed to the resolver's Client serializer at the current
                        // reader position, and it must consume the whole nested object so the next
                        // GetNextKey lands on this object's following key. Its result is cast back
                        // from object, so a serializer that returns another type makes this cast
                        // throw InvalidCastException.
                        obj.NewClient = (CALTADEX.Data.Client)TypeResolver.GetSerializer(typeof(CALTADEX.Data.Client)).Deserialize(Reader, TypeResolver);
                        break;
                        
                    case "ServiceCmd":
                        obj.ServiceCmd = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Carries only an optional error text; when ErrorDescription is null the response is written
    /// as an object with no keys.
    /// </summary>
    public class TL_Registrator_RegistratorResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.RegistratorResponse _Obj = (CALTADEX.Registrator.RegistratorResponse)Obj;
            
            Writer.OpenObject();
            
            if (_Obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(_Obj.ErrorDescription);
            }
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// A missing ErrorDescription key leaves the field as a new RegistratorResponse holds it,
        /// so a body with no keys reads back to that state.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.RegistratorResponse obj = new CALTADEX.Registrator.RegistratorResponse();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "ErrorDescription":
                        obj.ErrorDescription = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    public class TL_Registrator_RegisterResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.RegisterResponse _Obj = (CALTADEX.Registrator.RegisterResponse)Obj;
            
            Writer.OpenObject();
            
            // APIKey, ClientId and both flags are value types and are written on every call, so a
            // response that also carries ErrorDescription still includes them, with whatever
            // values the object holds.
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(_Obj.APIKey);
            
            Writer.WriteKey("ClientId");
            Writer.WriteGuid(_Obj.ClientId);
            
            Writer.WriteKey("LoginInUse");
            Writer.WriteBool(_Obj.LoginInUse);
            
            Writer.WriteKey("DomainInUse");
            Writer.WriteBool(_Obj.DomainInUse);
            
            if (_Obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(_Obj.ErrorDescription);
            }
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// Keys are matched by name, so a body holding only ErrorDescription yields a response
        /// whose Guid and flag fields keep the values a new RegisterResponse starts with.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.RegisterResponse obj = new CALTADEX.Registrator.RegisterResponse();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "APIKey":
                        obj.APIKey = Reader.GetGuid();
                        break;
                        
                    case "ClientId":
                        obj.ClientId = Reader.GetGuid();
                        break;
                        
                    case "LoginInUse":
                        obj.LoginInUse = Reader.GetBool();
                        break;
                        
                    case "DomainInUse":
                        obj.DomainInUse = Reader.GetBool();
                        break;
                        
                    case "ErrorDescription":
                        obj.ErrorDescription = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Wraps a single Guid; the APIKey key is written on every call, since a Guid cannot be null.
    /// </summary>
    public class TL_Registrator_ResolveKeyRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.ResolveKeyRequest _Obj = (CALTADEX.Registrator.ResolveKeyRequest)Obj;
            
            Writer.OpenObject();
            
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(_Obj.APIKey);
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// A body without an "APIKey" key still returns a request, with APIKey at the value a new
        /// ResolveKeyRequest holds.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.ResolveKeyRequest obj = new CALTADEX.Registrator.ResolveKeyRequest();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "APIKey":
                        obj.APIKey = Reader.GetGuid();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    public class TL_Registrator_ResolveKeyResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.ResolveKeyResponse _Obj = (CALTADEX.Registrator.ResolveKeyResponse)Obj;
            
            Writer.OpenObject();
            
            // Client and ErrorDescription are checked separately, so both, either or neither may
            // appear in the written object.
            if (_Obj.Client != null)
            {
                Writer.WriteKey("Client");
                // The serializer is looked up again on every call; TypeResolver must hold a
                // serializer registered for CALTADEX.Data.Client.
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.Client)).Serialize(_Obj.Client, Writer, TypeResolver);
            }
            
            if (_Obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(_Obj.ErrorDescription);
            }
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.ResolveKeyResponse obj = new CALTADEX.Registrator.ResolveKeyResponse();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Client":
                        // As with the nested client elsewhere in these messages, reading is
                        // delegated to the resolver's serializer for CALTADEX.Data.Client, and the
                        // returned object is cast to that type.
                        obj.Client = (CALTADEX.Data.Client)TypeResolver.GetSerializer(typeof(CALTADEX.Data.Client)).Deserialize(Reader, TypeResolver);
                        break;
                        
                    case "ErrorDescription":
                        obj.ErrorDescription = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    public class TL_Registrator_CheckLoginRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.CheckLoginRequest _Obj = (CALTADEX.Registrator.CheckLoginRequest)Obj;
            
            Writer.OpenObject();
            
            // A null Login produces an object with no keys; reading it back leaves Login at the
            // value a new CheckLoginRequest holds, not an empty string.
            if (_Obj.Login != null)
            {
                Writer.WriteKey("Login");
                Writer.WriteString(_Obj.Login);
            }
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.CheckLoginRequest obj = new CALTADEX.Registrator.CheckLoginRequest();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Login":
                        obj.Login = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Echoes the checked Login next to the LoginInUse flag; LoginInUse is written on every call,
    /// while Login and ErrorDescription appear only when non-null.
    /// </summary>
    public class TL_Registrator_CheckLoginResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.CheckLoginResponse _Obj = (CALTADEX.Registrator.CheckLoginResponse)Obj;
            
            Writer.OpenObject();
            
            if (_Obj.Login != null)
            {
                Writer.WriteKey("Login");
                Writer.WriteString(_Obj.Login);
            }
            
            Writer.WriteKey("LoginInUse");
            Writer.WriteBool(_Obj.LoginInUse);
            
            if (_Obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(_Obj.ErrorDescription);
            }
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// Login, LoginInUse and ErrorDescription are each taken from their own key, so the flag
        /// can be read even when the body carries no Login echo.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.CheckLoginResponse obj = new CALTADEX.Registrator.CheckLoginResponse();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Login":
                        obj.Login = Reader.GetString();
                        break;
                        
                    case "LoginInUse":
                        obj.LoginInUse = Reader.GetBool();
                        break;
                        
                    case "ErrorDescription":
                        obj.ErrorDescription = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Same shape as CheckLoginRequest, with Domain in place of Login; a null Domain writes an
    /// object with no keys.
    /// </summary>
    public class TL_Registrator_CheckDomainRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.CheckDomainRequest _Obj = (CALTADEX.Registrator.CheckDomainRequest)Obj;
            
            Writer.OpenObject();
            
            if (_Obj.Domain != null)
            {
                Writer.WriteKey("Domain");
                Writer.WriteString(_Obj.Domain);
            }
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// Only the "Domain" key is used; a "Login" key sent here is skipped rather than assigned.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.CheckDomainRequest obj = new CALTADEX.Registrator.CheckDomainRequest();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Domain":
                        obj.Domain = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Mirrors CheckLoginResponse with Domain and DomainInUse in place of Login and LoginInUse;
    /// keys are written in the order Domain, DomainInUse, ErrorDescription, and the strings are
    /// left out when null.
    /// </summary>
    public class TL_Registrator_CheckDomainResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.CheckDomainResponse _Obj = (CALTADEX.Registrator.CheckDomainResponse)Obj;
            
            Writer.OpenObject();
            
            if (_Obj.Domain != null)
            {
                Writer.WriteKey("Domain");
                Writer.WriteString(_Obj.Domain);
            }
            
            Writer.WriteKey("DomainInUse");
            Writer.WriteBool(_Obj.DomainInUse);
            
            if (_Obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(_Obj.ErrorDescription);
            }
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// DomainInUse is read as a boolean; a body without that key leaves the flag as a new
        /// CheckDomainResponse holds it.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.CheckDomainResponse obj = new CALTADEX.Registrator.CheckDomainResponse();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Domain":
                        obj.Domain = Reader.GetString();
                        break;
                        
                    case "DomainInUse":
                        obj.DomainInUse = Reader.GetBool();
                        break;
                        
                    case "ErrorDescription":
                        obj.ErrorDescription = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Like RegistratorRequest, this message has no fields: an object with no keys is written, and
    /// any keys read are skipped.
    /// </summary>
    public class TL_Registrator_GetCurrentDomainRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.GetCurrentDomainRequest _Obj = (CALTADEX.Registrator.GetCurrentDomainRequest)Obj;
            
            Writer.OpenObject();
            
            Writer.CloseObject();
        }
        
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.GetCurrentDomainRequest obj = new CALTADEX.Registrator.GetCurrentDomainRequest();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                Reader.SkipValue();
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Returns the current client as a nested CALTADEX.Data.Client object, or an error text.
    /// </summary>
    public class TL_Registrator_GetCurrentDomainResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.GetCurrentDomainResponse _Obj = (CALTADEX.Registrator.GetCurrentDomainResponse)Obj;
            
            Writer.OpenObject();
            
            // The nested client is written only when non-null, through the same resolver lookup
            // used for CALTADEX.Data.Client in the other responses.
            if (_Obj.Client != null)
            {
                Writer.WriteKey("Client");
                TypeResolver.GetSerializer(typeof(CALTADEX.Data.Client)).Serialize(_Obj.Client, Writer, TypeResolver);
            }
            
            if (_Obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(_Obj.ErrorDescription);
            }
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// A body carrying only ErrorDescription returns a response whose Client keeps its
        /// constructed value, so callers see the error text without a client.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.GetCurrentDomainResponse obj = new CALTADEX.Registrator.GetCurrentDomainResponse();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Client":
                        obj.Client = (CALTADEX.Data.Client)TypeResolver.GetSerializer(typeof(CALTADEX.Data.Client)).Deserialize(Reader, TypeResolver);
                        break;
                        
                    case "ErrorDescription":
                        obj.ErrorDescription = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Carries Login and Password as JSON strings when they are non-null, and ActivationId on every
    /// call.
    /// </summary>
    public class TL_Registrator_LoginRequest : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.LoginRequest _Obj = (CALTADEX.Registrator.LoginRequest)Obj;
            
            Writer.OpenObject();
            
            if (_Obj.Login != null)
            {
                Writer.WriteKey("Login");
                Writer.WriteString(_Obj.Login);
            }
            
            if (_Obj.Password != null)
            {
                Writer.WriteKey("Password");
                Writer.WriteString(_Obj.Password);
            }
            
            // ActivationId is a Guid and so is written even when Login and Password are both null.
            Writer.WriteKey("ActivationId");
            Writer.WriteGuid(_Obj.ActivationId);
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// Login, Password and ActivationId can arrive in any order, since each is matched by key
        /// name.
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.LoginRequest obj = new CALTADEX.Registrator.LoginRequest();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Login":
                        obj.Login = Reader.GetString();
                        break;
                        
                    case "Password":
                        obj.Password = Reader.GetString();
                        break;
                        
                    case "ActivationId":
                        obj.ActivationId = Reader.GetGuid();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
    
    /// <summary>
    /// Writes the optional Login, then APIKey and ClientId on every call, then ErrorDescription
    /// when it is non-null.
    /// </summary>
    public class TL_Registrator_LoginResponse : ISerializer
    {
        public void Serialize(object Obj, JSONWriter Writer, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.LoginResponse _Obj = (CALTADEX.Registrator.LoginResponse)Obj;
            
            Writer.OpenObject();
            
            if (_Obj.Login != null)
            {
                Writer.WriteKey("Login");
                Writer.WriteString(_Obj.Login);
            }
            
            Writer.WriteKey("APIKey");
            Writer.WriteGuid(_Obj.APIKey);
            
            Writer.WriteKey("ClientId");
            Writer.WriteGuid(_Obj.ClientId);
            
            if (_Obj.ErrorDescription != null)
            {
                Writer.WriteKey("ErrorDescription");
                Writer.WriteString(_Obj.ErrorDescription);
            }
            
            Writer.CloseObject();
        }
        
        /// <summary>
        /// As in the other readers, a repeated key overwrites the earlier value: two "Login" keys
        /// with "a" then "b" leave Login as "b".
        /// </summary>
        public object Deserialize(JSONReader Reader, ITypeResolver TypeResolver)
        {
            CALTADEX.Registrator.LoginResponse obj = new CALTADEX.Registrator.LoginResponse();
            
            Reader.FindObject();
            for (string key = Reader.GetNextKey(); key != null; key = Reader.GetNextKey())
                switch (key)
                {
                    case "Login":
                        obj.Login = Reader.GetString();
                        break;
                        
                    case "APIKey":
                        obj.APIKey = Reader.GetGuid();
                        break;
                        
                    case "ClientId":
                        obj.ClientId = Reader.GetGuid();
                        break;
                        
                    case "ErrorDescription":
                        obj.ErrorDescription = Reader.GetString();
                        break;
                        
                    default:
                        Reader.SkipValue();
                        break;
                }
                        
            return obj;
        }
    }
}
