// Stands in for the delivery client's sign-in service (/dl/reg, a plain stand-in): the users of users.txt in the data folder sign in; registration and activation are not served.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALTADEX.Communication;
using CALTADEX.Registrator;

namespace DeliveryServer
{
    public class RegistrationService : IDeliveryService
    {
        private static readonly object FileLock = new object();
        private readonly string _data;

        public RegistrationService(string data)
        {
            _data = data;
        }

        public CommunicationResponse Answer(CommunicationRequest request)
        {
            var login = request as LoginRequest;
            if (login != null)
            {
                // An activation link's id would come from a registration, which isn't served here: no id is valid.
                if (login.ActivationId != Guid.Empty)
                    return new LoginResponse { ErrorDescription = "Unknown activation id" };
                var user = Users(_data).FirstOrDefault(u => Same(u.Login, login.Login) && u.Password == login.Password);
                // The Login page reads an empty key as a wrong login or password.
                return user == null ? new LoginResponse { Login = login.Login } : new LoginResponse { Login = user.Login, APIKey = user.APIKey, ClientId = user.ClientId };
            }
            var check = request as CheckLoginRequest;
            if (check != null)
                return new CheckLoginResponse { Login = check.Login, LoginInUse = Users(_data).Any(u => Same(u.Login, check.Login)) };
            var register = request as RegisterRequest;
            if (register != null)
            {
                if (register.NewClient != null && Users(_data).Any(u => Same(u.Login, register.NewClient.Login)))
                    return new RegisterResponse { LoginInUse = true };
                return new RegisterResponse { ErrorDescription = "Registration is not served here: the login is added to users.txt of the server's data folder" };
            }
            return null;
        }

        /// <summary>The client id of the user whose API key this is, or null for an unknown key.</summary>
        public static Guid? ClientOf(string data, Guid apiKey)
        {
            var user = Users(data).FirstOrDefault(u => u.APIKey == apiKey && apiKey != Guid.Empty);
            return user == null ? (Guid?)null : user.ClientId;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private class User
        {
            public string Login, Password;
            public Guid APIKey, ClientId;
        }

        /// <summary>
        /// users.txt: one "login;password" a line (# starts a comment). A user's API key and client id are
        /// made at the first read and kept on its line ("login;password;api key;client id").
        /// </summary>
        private static List<User> Users(string data)
        {
            var file = Path.Combine(data, "users.txt");
            lock (FileLock)
            {
                var users = new List<User>();
                if (!File.Exists(file)) return users;
                var lines = File.ReadAllLines(file);
                bool changed = false;
                for (int i = 0; i < lines.Length; i++)
                {
                    var parts = lines[i].Split(';');
                    if (lines[i].TrimStart().StartsWith("#") || parts.Length < 2) continue;
                    var user = new User { Login = parts[0].Trim(), Password = parts[1].Trim() };
                    if (parts.Length < 4 || !Guid.TryParse(parts[2], out user.APIKey) || !Guid.TryParse(parts[3], out user.ClientId))
                    {
                        user.APIKey = Guid.NewGuid();
                        user.ClientId = Guid.NewGuid();
                        lines[i] = string.Join(";", user.Login, user.Password, user.APIKey, user.ClientId);
                        changed = true;
                    }
                    users.Add(user);
                }
                if (changed) File.WriteAllLines(file, lines);
                return users;
            }
        }
    }
}
