using System.Linq;
using Infragistics.Prototypes.Model.Flows;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void StepsConnectedBothWaysAreEachOthersNextStep()
		{
			// Home connected to Plant, then Plant back to Home: the one connector turns bidirectional.
			var flow = new Flow { Items = { new Step { Title = "Home" }, new Step { Title = "Plant" } } };
			var home = (Step)flow.Items[0];
			var plant = (Step)flow.Items[1];
			home.ConnectTo(plant);
			plant.ConnectTo(home);
			Assert.Same(plant, home.GetAllNextSteps().Single());
			Assert.Same(home, plant.GetAllNextSteps().Single());
		}
	}
}
