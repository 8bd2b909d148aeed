/*
 * Checks GetParameters on a Uri. When a key appears twice, the last value wins, and values come
 * back percent-decoded: tag=a&tag=b%20c yields "b c".
 */
using System;
using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class QueryParametersTests
    {
        [Fact]
        public void RepeatedParameterKeepsTheLastValue()
        {
            var parameters = new Uri("http://localhost/page?tag=a&tag=b%20c&id=1").GetParameters();

            Assert.Equal("b c", parameters["tag"]);
            Assert.Equal("1", parameters["id"]);
        }
    }
}
