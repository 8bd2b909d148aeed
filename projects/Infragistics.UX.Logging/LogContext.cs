/*
 * Carries the per-call facts a formatter or writer may use: source, session id, timestamp, support
 * key, build info and exception text, all fixed at construction. It also holds an optional set of
 * key-value entries that can be added later. Every string getter turns null into an empty string,
 * so consumers need no null checks. The entry dictionary is created only on the first Set, so
 * contexts without entries allocate none.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.UX.Logging
{
    public class LogContext
    {
        private readonly string _source;
        private readonly string _sessionId;
        private readonly DateTime _utcTimeStamp;
        private readonly string _supportKey;
        private readonly string _buildInfo;

        private readonly string _exceptionMessage;
        private readonly string _stackTrace;

        private Dictionary<string, string> _keywords;

        /// <summary>
        /// LogBase passes DateTime.UtcNow as the timestamp and exception.ToString() as the stack
        /// trace.
        /// </summary>
        public LogContext(string source, string sessionId, DateTime utcTimeStamp, string supportKey, string buildInfo, string exceptionMessage, string stackTrace)
        {
            _source = source;
            _sessionId = sessionId;
            _utcTimeStamp = utcTimeStamp;
            _supportKey = supportKey;
            _buildInfo = buildInfo;
            _exceptionMessage = exceptionMessage;
            _stackTrace = stackTrace;
        }

        /// <summary>
        /// Gets the exception message or an empty string if no exception message is associated with the log context.
        /// </summary>
        public string ExceptionMessage
        {
            get { return _exceptionMessage ?? string.Empty; }
        }
        /// <summary>
        /// Gets the stack trace or an empty string if no stack trace is associated to the log context.
        /// </summary>
        public string StackTrace
        {
            get { return _stackTrace ?? string.Empty; }
        }
        public string Source
        {
            get
            {
                return _source ?? string.Empty;
            }
        }

        public string SessionId
        {
            get
            {
                return _sessionId ?? string.Empty;
            }
        }

        /// <summary>
        /// Returned as given; LogBase supplies a UTC time.
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                return _utcTimeStamp;
            }
        }

        public string SupportKey
        {
            get
            {
                return _supportKey ?? string.Empty;
            }
        }

        public string BuildInfo
        {
            get
            {
                return _buildInfo ?? string.Empty;
            }
        }

        /// <summary>
        /// With no entries yet, an empty array is returned instead of null.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Entries
        {
            get
            {
                return _keywords ?? new KeyValuePair<string, string>[0] as IEnumerable<KeyValuePair<string, string>>;
            }
        }

        /// <summary>
        /// Setting an existing key overwrites its value. Keys compare with the dictionary's default
        /// case-sensitive string comparison.
        /// </summary>
        public void Set(string key, string value)
        {
            if (_keywords == null)
            {
                _keywords = new Dictionary<string, string>();
            }

            _keywords[key] = value;
        }

        /// <summary>
        /// A missing key yields an empty string, or null when emptyIfNotFound is false. The null
        /// form lets callers tell a stored empty value from an absent key.
        /// </summary>
        public string Get(string key, bool emptyIfNotFound = true)
        {
            string value;

            if (_keywords != null && _keywords.TryGetValue(key, out value))
            {
                return value;
            }

            return emptyIfNotFound ? string.Empty : null;
        }
    }
}
