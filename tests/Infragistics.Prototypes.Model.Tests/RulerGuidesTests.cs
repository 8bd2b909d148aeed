using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void AShownGuideStaysShownWhenTheRulersBindItAndWhileItIsDragged()
		{
			// A screen with a guide at 120, shown (as a guide dropped from the ruler is), in its own gesture.
			var editor = SceneEditor.WithUndoSupport(new DataDocument(NewPage()), DataTransactions.CreateUndoManager(), null);
			var guide = new Guide { Position = 120 };
			InTransaction(editor)(() => editor.SceneView.Content.GuidesInfo.Guides.Add(guide));
			var services = DesignerServices(editor, out var exported, out _);
			exported[typeof(InteractiveOperationsServices)] = new InteractiveOperationsServices(services);

			// Bound as 022's RulersAndGuidesAdorner.BindGuide binds it when the screen opens.
			var viewModel = new GuideViewModel(guide, services, true);
			viewModel.Bind();
			Assert.True(guide.Show);
			Assert.True(viewModel.Enabled);
			Assert.Equal(120, viewModel.Position);

			// Dragged (GuideViewModel.Element.UpdatePosition sets Position), then dropped: it moves and stays shown.
			viewModel.Position = 200;
			viewModel.UpdateModelPosition();
			Assert.True(guide.Show);
			Assert.Equal(200, guide.Position);

			// Hidden through the view model (its Enabled), the guide is hidden.
			viewModel.Enabled = false;
			Assert.False(guide.Show);
		}
	}
}
