/*
 * Checks that MergeFiles moves every file of the given project into the receiving one, in their
 * order, and leaves the source project with no files. The portable module is configured before any
 * project is created.
 */
using System.Linq;
using Infragistics.Prototypes.Model.Files;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void MergingAProjectMovesEveryOneOfItsScreens()
		{
			// As EnvironmentServices' existingProject.MergeFiles(newProject): the open project takes the new copy's files.
			Infragistics.UX.Portable.Module.Configure();
			var existing = Project.CreateProject("1.0");
			var copy = Project.CreateProject("1.0");
			foreach (var name in new[] { "Home.screen", "Details.screen", "Cart.screen" })
				new File(copy, name, new DocRef(name), true);

			existing.MergeFiles(copy);

			Assert.Equal(new[] { "Home.screen", "Details.screen", "Cart.screen" }, existing.Files.Select(f => f.Name));
			// Moving, not copying: the source must end up empty.
			Assert.Empty(copy.Files);
		}
	}
}
