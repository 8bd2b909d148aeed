/*
 * Checks that CreateWith picks the Greeting constructor whose parameter type fits the argument
 * given: a string reaches the name constructor, an int the count one.
 */
using Infragistics.Models.Data.Adapters;
using Xunit;

namespace Infragistics.Models.Data.Tests
{
	public class DependenciesFactoryTests
	{
		public class Greeting
		{
			public readonly string Text;
			public Greeting(string name) { Text = "Hello " + name; }
			public Greeting(int count) { Text = count + " greetings"; }
		}

		[Fact]
		public void CreateWithTakesTheConstructorThatFitsEachCallsArguments()
		{
			var factory = new DependenciesFactory();

			Assert.Equal("Hello Ann", factory.CreateWith<Greeting>("Ann").Text);
			Assert.Equal("3 greetings", factory.CreateWith<Greeting>(3).Text);
		}
	}
}
