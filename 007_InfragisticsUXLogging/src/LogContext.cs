namespace Infragistics.UX.Logging {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Implements a log context
    /// </summary>
#if INTERNAL
    internal class LogContext {
#else
    public class LogContext {
#endif
        private readonly string _source;
        private readonly string _sessionId;
        private readonly DateTime _utcTimeStamp;
        private readonly string _supportKey;
        private readonly string _buildInfo;
        private readonly string _exceptionMessage;
        private readonly string _stackTrace;

        private Dictionary<string, string> _keywords;


        /// <summary>
        /// Instantiates a new instance of the <see cref="LogContext" /> class.
        /// </summary>
        /// <param name="source">Context source name</param>
        /// <param name="sessionId">Logging session identifier</param>
        /// <param name="utcTimeStamp">Zulu time stamp</param>
        /// <param name="supportKey">Support key</param>
        public LogContext(string source, string sessionId, DateTime utcTimeStamp, string supportKey, string buildInfo, string exceptionMessage, string stackTrace) {
            _source = source;
            _sessionId = sessionId;
            _utcTimeStamp = utcTimeStamp;
            _supportKey = supportKey;
            _buildInfo = buildInfo;
            _exceptionMessage = exceptionMessage;
            _stackTrace = stackTrace;
        }


        public string ExceptionMessage {
            get {
                return _exceptionMessage ?? string.Empty;
            }
        }

        public string StackTrace {
            get {
                return _stackTrace ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the context source
        /// </summary>
        public string Source {
            get {
                return _source ?? string.Empty;
            }
        }


        /// <summary>
        /// Gets the logging session identifier
        /// </summary>
        public string SessionId {
            get {
                return _sessionId ?? string.Empty;
            }
        }


        /// <summary>
        /// Gets the log entry time stamp
        /// </summary>
        public DateTime Timestamp {
            get {
                return _utcTimeStamp;
            }
        }


        /// <summary>
        /// Gets the Support key
        /// </summary>
        public string SupportKey {
            get {
                return _supportKey ?? string.Empty;
            }
        }


        /// <summary>
        /// Gets the Build Info
        /// </summary>
        public string BuildInfo {
            get {
                return _buildInfo ?? string.Empty;
            }
        }


        /// <summary>
        /// Gets the collection of registered keywords
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Entries {
            get {
                IEnumerable<KeyValuePair<string, string>> entries = _keywords;
                return entries ?? new KeyValuePair<string, string>[0];
            }
        }


        /// <summary>
        /// Sets the value of a keyword, creating it if it doesn't already exist.
        /// </summary>
        /// <param name="key">Keyword name</param>
        /// <param name="value">Keyword value</param>
        public void Set(string key, string value) {
            if (_keywords == null) {
                _keywords = new Dictionary<string, string>();
            }
            _keywords[key] = value;
        }

        /// <summary>
        /// Gets the value of a keyword. Use <paramref name="emptyIfNotFound" /> to choose between an empty
        /// string and <see langword="null" /> if the keyword isn't registered in the current context.
        /// </summary>
        /// <param name="key">Keyword name</param>
        /// <param name="emptyIfNotFound">Return an empty string instead of null when the keyword is missing</param>
        /// <returns>Keyword value</returns>
        public string Get(string key, bool emptyIfNotFound = true) {
            string val;
            if (_keywords != null && _keywords.TryGetValue(key, out val)) {
                return val;
            }
            if (emptyIfNotFound) {
                return string.Empty;
            }
            return null;
        }
    }
}
