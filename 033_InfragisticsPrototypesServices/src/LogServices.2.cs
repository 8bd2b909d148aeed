/*
 * Routes all logging through one MultiWriter installed as the writer of the shared default log
 * configuration. Writers added later join that instance, so they receive output without the
 * configuration being changed again.
 */
using Infragistics.UX.Logging;
 
namespace Infragistics.Prototypes.Services
{
    public class LogServices
    {
        private readonly MultiWriter _multiWriter;

        public LogServices()
        {
            _multiWriter = new MultiWriter();
            // Keeps the current level and only swaps in the aggregate writer.
            LogFactory.DefaultConfiguration.Update(LogFactory.DefaultConfiguration.Level, _multiWriter);
        }

        public LogLevel Level
        {
            get { return LogFactory.DefaultConfiguration.Level; }
            set
            {
                // Passing the same MultiWriter again keeps every writer added so far when the
                // level changes.
                LogFactory.DefaultConfiguration.Update(value, _multiWriter);
            }
        }

        public void AddWriter(ILogWriter writer)
        {
            _multiWriter.Add(writer);
        }
    }
}
