using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Recovery;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void FixingAScreenRemovesAStateBasedOnAMissingStateAndTheStateBasedOnIt()
		{
			// A screen whose state "Pressed" is based on a state that is gone, and "Released" is based on "Pressed".
			var page = NewPage();
			page.Scenes.Add(new Scene { Id = "Pressed", Title = "Pressed", BasedOn = "Gone", KeyFrames = { new KeyFrame() } });
			page.Scenes.Add(new Scene { Id = "Released", Title = "Released", BasedOn = "Pressed", KeyFrames = { new KeyFrame() } });

			// Fixed as 022's SceneEditorServices fixes a screen it opens.
			var result = new DocumentFixer().Fix(page, new FixReport());

			// Both states go; the initial one stays.
			Assert.Equal(FixResult.Fixed, result.FixResult);
			Assert.Equal(new[] { "Initial" }, page.Scenes.Select(s => s.Title));
		}

		[Fact]
		public void FixingAScreenWhoseTwoStatesAreBasedOnEachOtherReportsThatItCannotBeFixed()
		{
			// A screen whose state "Hover" is based on the initial one, and whose states "Open" and "Closed" are based on each other.
			var page = NewPage();
			page.Scenes.Add(new Scene { Id = "Hover", Title = "Hover", BasedOn = page.Scenes[0].Id, KeyFrames = { new KeyFrame() } });
			page.Scenes.Add(new Scene { Id = "Open", Title = "Open", BasedOn = "Closed", KeyFrames = { new KeyFrame() } });
			page.Scenes.Add(new Scene { Id = "Closed", Title = "Closed", BasedOn = "Open", KeyFrames = { new KeyFrame() } });

			var report = new FixReport();
			var result = new DocumentFixer().Fix(page, report);

			// The circle is reported, and no state is taken away.
			Assert.Equal(FixResult.CannotFix, result.FixResult);
			Assert.Equal(Views.Recovery.ErrorKind.BasedOnCycle, report.UnfixedErrors.Single().Kind);
			Assert.Equal(new[] { "Initial", "Hover", "Open", "Closed" }, page.Scenes.Select(s => s.Title));
		}

		[Fact]
		public void FixingAScreenWhoseStatesAreBasedOnEachOtherAndOneHasAMissingParentReportsThatItCannotBeFixed()
		{
			// A screen whose states "Open" and "Closed" are based on each other, and "Open" is reached from a state that is gone.
			var page = NewPage();
			page.Scenes.Add(new Scene { Id = "Open", Title = "Open", ParentScene = "Gone", BasedOn = "Closed", KeyFrames = { new KeyFrame() } });
			page.Scenes.Add(new Scene { Id = "Closed", Title = "Closed", BasedOn = "Open", KeyFrames = { new KeyFrame() } });

			var report = new FixReport();
			var result = new DocumentFixer().Fix(page, report);

			// The circle is reported, and no state is taken away.
			Assert.Equal(FixResult.CannotFix, result.FixResult);
			Assert.Equal(new[] { "Initial", "Open", "Closed" }, page.Scenes.Select(s => s.Title));
		}
	}
}
