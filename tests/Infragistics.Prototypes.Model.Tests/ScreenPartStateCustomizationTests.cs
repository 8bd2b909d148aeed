using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void OpenAScreenWhosePartInstanceAddsALabelInAPartState()
		{
			// As SaveAScreenWhosePartInstanceCustomizesAPartStateAndOpenItAgain, the customization of the part's "Pressed"
			// state adding a label; the screen's scene graph takes the label in once, owned by the screen's main key frame.
			var label = new Label { Text = "Pressed" };
			var instance = new ScreenPartInstance { SceneCustomizations = { new SceneCustomization { Customizes = "Pressed",
				Operations = { new Add { Target = "Content", Property = Content.LayersProperty, Item = label } } } } };
			var page = NewPage();
			page.Content.Layers[0].Children.Add(instance);

			var graph = new SceneGraph(page);

			Assert.Same(page.MainKeyFrame, graph.GetOwner(label));
		}
	}
}
