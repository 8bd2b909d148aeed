using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class SharePasswordTests
    {
        [Fact]
        public void HashedPasswordsAreMarkedAndPlainOnesAreNot()
        {
            var hashed = "secret".Hash(true);

            Assert.True(hashed.IsMd5Encoded());
            Assert.Equal("$md5$" + System.Convert.ToBase64String(MD5Core.GetHash("secret")), hashed);
            Assert.Equal("Xr4ilOzQ4PCOq3aQ0qbuaQ==", "secret".Hash(false));
            Assert.False("secret".IsMd5Encoded());
        }
    }
}
