/*
 * Checks that a message must pass two filters, the logger's configured level and the writer's own
 * level. With the logger at Info and the buffer at Warn, the logger drops the debug message and
 * the writer drops the info message, so only warn and error reach the buffer.
 */
using Infragistics.UX.Logging;
using Xunit;

namespace Infragistics.UX.Logging.Tests
{
    public class LogLevelTests
    {
        [Fact]
        public void LoggerAndWriterPassOnlyWhatTheirLevelsAllow()
        {
            var buffer = new BufferWriter(10) { Level = LogLevel.Warn };
            var log = new LogBase("Test", new LogConfiguration(LogLevel.Info, buffer));

            log.Debug("debug {0}", 1);
            log.Info("info {0}", 2);
            log.Warn("warn {0}", 3);
            log.Error("error {0}", 4);

            Assert.False(log.IsEnabled(LogLevel.Debug));
            Assert.True(log.IsEnabled(LogLevel.Info));
            Assert.Equal(2, buffer.Content.Length);
            Assert.Contains("warn 3", buffer.Content[0]);
            Assert.Contains("error 4", buffer.Content[1]);
        }
    }
}
