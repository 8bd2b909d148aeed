/*
 * Checks that DelegateCommand instances combined with += run in the order they were added, each
 * with the same parameter, when invoked through ICommand. Also checks that a parameterless
 * DelegateCommand can be built by adding a lambda to a null command.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Infragistics.Prototypes.Extensions.Commands;
using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class CommandPlumbingTests
    {
        [Fact]
        public void ChainedCommandsRunInOrderWithTheParameter()
        {
            var log = new List<string>();
            DelegateCommand<string> command = null;
            command += new DelegateCommand<string>(p => log.Add("do " + p));
            command += new DelegateCommand<string>(p => log.Add("record " + p));
            DelegateCommand plain = null;
            plain += () => log.Add("plain");

            ICommand asCommand = command;
            Assert.True(asCommand.CanExecute("x"));
            asCommand.Execute("x");
            plain.Execute();

            // "do x" before "record x" shows the chain runs in the order of the += calls.
            Assert.Equal(new[] { "do x", "record x", "plain" }, log);
        }
    }
}
