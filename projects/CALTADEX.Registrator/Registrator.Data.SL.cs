/*
 * Defines the request and response message pairs for a registrator service: domain and login
 * checks, current-domain lookup, login, registration and key resolution. Each request type carries
 * its own data-contract fields. Its Send method hands the inherited SendRequest the response type
 * it expects, then narrows the result to that type before invoking the callback. Every request
 * takes its address from the shared static DefaultUrl when it is constructed, so that field must
 * be set before any request is created.
 */
using System;
using System.Runtime.Serialization;
using CALTADEX.Communication;
using CALTADEX.Data;

namespace CALTADEX.Registrator
{
    /// <summary>
    /// Base for all registrator requests; apart from the inherited members, its only behaviour is
    /// seeding Url from DefaultUrl.
    /// </summary>
    [DataContract,
        Serializable]
    public class RegistratorRequest : CommunicationRequest
    {
        /// <summary>
        /// Shared by every request and read only in the constructor, so changing it later does not
        /// retarget requests that already exist.
        /// </summary>
        public static String DefaultUrl;

        public RegistratorRequest()
        {
            // Copies the value at construction time; if DefaultUrl is still null, Url starts out
            // null as well, and a caller can still overwrite Url before sending.
            Url = DefaultUrl;
        }
    }

    [DataContract,
        Serializable]
    public class RegistratorResponse : CommunicationResponse
    {
    }

    [DataContract]
    public class CheckDomainRequest : RegistratorRequest
    {
        [DataMember]
        public String Domain;

        public void Send(Action<CheckDomainResponse, Exception> OnComplete)
        {
            // The as cast turns a response object of any other type into null, so the callback can
            // receive a null response even when SendRequest produced an object.
            SendRequest(typeof(CheckDomainResponse), (Response, Exception) => OnComplete(Response as CheckDomainResponse, Exception));
        }

    }

    [DataContract]
    public class CheckDomainResponse : RegistratorResponse
    {
        [DataMember]
        public String Domain;

        [DataMember]
        public Boolean DomainInUse;

    }

    [DataContract]
    public class CheckLoginRequest : RegistratorRequest
    {
        [DataMember]
        public String Login;

        public void Send(Action<CheckLoginResponse, Exception> OnComplete)
        {
            SendRequest(typeof(CheckLoginResponse), (Response, Exception) => OnComplete(Response as CheckLoginResponse, Exception));
        }
    }

    [DataContract]
    public class CheckLoginResponse : RegistratorResponse
    {
        [DataMember]
        public String Login;

        [DataMember]
        public Boolean LoginInUse;
    }

    /// <summary>
    /// Declares no data members of its own, so only what the base request carries is serialized.
    /// </summary>
    [DataContract]
    public class GetCurrentDomainRequest : RegistratorRequest
    {

        public void Send(Action<GetCurrentDomainResponse, Exception> OnComplete)
        {
            SendRequest(typeof(GetCurrentDomainResponse), (Response, Exception) => OnComplete(Response as GetCurrentDomainResponse, Exception));
        }

    }

    [DataContract]
    public class GetCurrentDomainResponse : RegistratorResponse
    {
        [DataMember]
        public Client Client;

    }

    [DataContract]
    public class LoginRequest : RegistratorRequest
    {
        [DataMember]
        public String Login;

        [DataMember]
        public String Password;

        [DataMember]
        public Guid ActivationId;

        public void Send(Action<LoginResponse, Exception> OnComplete)
        {
            SendRequest(typeof(LoginResponse), (Response, Exception) => OnComplete(Response as LoginResponse, Exception));
        }

    }

    [DataContract]
    public class LoginResponse : RegistratorResponse
    {
        [DataMember]
        public String Login;

        [DataMember]
        public Guid APIKey;

        [DataMember]
        public Guid ClientId;
    }

    [DataContract]
    public class RegisterRequest : RegistratorRequest
    {
        [DataMember]
        public Client NewClient;

        [DataMember]
        public String ServiceCmd;
        
        /// <summary>
        /// Follows the same pattern as the other Send methods: the response is expected as
        /// RegisterResponse, and any other type reaches the callback as null.
        /// </summary>
        public void Send(Action<RegisterResponse, Exception> OnComplete)
        {
            SendRequest(typeof(RegisterResponse), (Response, Exception) => OnComplete(Response as RegisterResponse, Exception));
        }
    }

    [DataContract]
    public class RegisterResponse : RegistratorResponse
    {
        [DataMember]
        public Guid APIKey;

        [DataMember]
        public Guid ClientId;

        [DataMember]
        public Boolean LoginInUse;

        [DataMember]
        public Boolean DomainInUse;
    }

    [DataContract]
    public class ResolveKeyRequest : RegistratorRequest
    {
        [DataMember]
        public Guid APIKey;

        public void Send(Action<ResolveKeyResponse, Exception> OnComplete)
        {
            SendRequest(typeof(ResolveKeyResponse), (Response, Exception) => OnComplete(Response as ResolveKeyResponse, Exception));
        }
    }

    [DataContract]
    public class ResolveKeyResponse : RegistratorResponse
    {
        [DataMember]
        public Client Client;
    }
}
