namespace Infragistics.UX.Logging
{
    using System;

    /// <summary>
    /// Factory methods for loggers
    /// </summary>
#if INTERNAL
    internal class LogFactory {
#else
    public class LogFactory {
#endif
        private static readonly LogConfiguration _DefaultConfiguration = new LogConfiguration(LogLevel.Fatal, new NullWriter());

        #region Static properties

        public static LogConfiguration DefaultConfiguration
        {
            get
            {
                return _DefaultConfiguration;
            }
        }

        #endregion // Static properties

        #region Public Methods

        public static ILog GetLogger(Type type)
        {
            return new LogBase(type.Name, _DefaultConfiguration);
        }

        public static ILog GetLogger()
        {
            return new LogBase(string.Empty, _DefaultConfiguration);
        }
        #endregion // Public Methods
    }
}
