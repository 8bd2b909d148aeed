// Stands in for Mindscape.Raygun4Net.RaygunClient: keeps the key and user, sends nothing anywhere.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mindscape.Raygun4Net
{
    public class RaygunClient
    {
        public RaygunClient(string apiKey)
        {
            ApiKey = apiKey;
        }

        public string ApiKey { get; private set; }

        public string User { get; set; }

        public void Send(Exception exception, IList<string> tags, IDictionary userCustomData)
        {
        }
    }
}
