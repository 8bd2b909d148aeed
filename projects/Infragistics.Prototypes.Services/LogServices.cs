/*
 * Creates one MultiWriter and installs it as the writer of LogFactory's default configuration, so
 * writers added later through AddWriter receive log output from the whole application. The Level
 * setter calls Update with the same MultiWriter, so changing the level keeps every writer added so
 * far.
 */
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services
{
    public class LogServices
    {
        private readonly MultiWriter _multiWriter;

        public LogServices()
        {
            _multiWriter = new MultiWriter(); // MultiWriter with no writers will do nothing

            // setting this up once for the whole app
            LogFactory.DefaultConfiguration.Update(
                LogFactory.DefaultConfiguration.Level,
                _multiWriter);
        }

        public LogLevel Level
        {
            get { return LogFactory.DefaultConfiguration.Level; }
            set
            {
                LogFactory.DefaultConfiguration.Update(
                    value,
                    _multiWriter);
            }
        }

        #region Public methods

        public void AddWriter(ILogWriter writer)
        {
            _multiWriter.Add(writer);
        }

        #endregion
    }
}
