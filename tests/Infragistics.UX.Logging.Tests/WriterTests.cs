/*
 * Tests two writers fed by a LogBase: the buffer's fixed capacity and its handling of messages
 * that contain braces, and the console writer's split between standard output and standard error.
 * The console test swaps Console.Out and Console.Error for string writers and restores them in
 * finally, so later code writes to the real streams even if logging throws.
 */
using System;
using System.IO;
using Infragistics.UX.Logging;
using Xunit;

namespace Infragistics.UX.Logging.Tests
{
    public class WriterTests
    {
        [Fact]
        public void BufferKeepsTheLastCapacityLinesAndMessagesWithBraces()
        {
            var buffer = new BufferWriter(2);
            var log = new LogBase("Test", new LogConfiguration(LogLevel.Info, buffer));

            log.Info("first");
            log.Info("second");
            // Holds braces yet comes with no arguments; it must be kept as written and not be
            // treated as a format string.
            log.Info("data {\"a\": 1}");

            // Capacity 2 with three messages: "first" is dropped and the two latest remain, oldest
            // first.
            Assert.Equal(2, buffer.Content.Length);
            Assert.Contains("second", buffer.Content[0]);
            Assert.Contains("data {\"a\": 1}", buffer.Content[1]);
        }

        [Fact]
        public void ConsoleSendsOnlyErrorAndFatalToTheErrorStream()
        {
            TextWriter oldOut = Console.Out, oldError = Console.Error;
            var output = new StringWriter();
            var error = new StringWriter();
            try
            {
                Console.SetOut(output);
                Console.SetError(error);
                var log = new LogBase("Test", new LogConfiguration(LogLevel.Debug, new ConsoleWriter()));

                log.Debug("debug line");
                log.Info("info line");
                log.Error("error line");
                log.Fatal("fatal line");
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetError(oldError);
            }

            Assert.Contains("debug line", output.ToString());
            Assert.Contains("info line", output.ToString());
            Assert.DoesNotContain("error line", output.ToString());
            Assert.Contains("error line", error.ToString());
            Assert.Contains("fatal line", error.ToString());
            Assert.DoesNotContain("info line", error.ToString());
        }
    }
}
