/*
 * Checks that a binding error built without an exception turns, through ToString, into exactly the
 * shared BindingErrorMsg resource text.
 */
namespace Infragistics.Reports.Engine.Tests
{
    using Xunit;

    public class BindingEngineErrorTests
    {
        [Fact]
        public void ABindingErrorWithoutAnExceptionReportsTheBindingErrorMessage()
        {
            var error = new BindingEngineError("=Fields.Amount", new Label { Name = "Amount" }, ErrorSeverity.Error);

            Assert.Equal(Infragistics.Reports.SR.BindingErrorMsg, error.ToString());
        }
    }
}
