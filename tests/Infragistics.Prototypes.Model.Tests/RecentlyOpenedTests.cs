using System;
using System.IO;
using Infragistics.Prototypes.Services;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void OpenARecentProjectWhoseFolderWasDeleted()
		{
			var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			var folder = Path.Combine(root, "Projects", "Garden");
			var repository = CreateRepository(root, new DocumentTypeServices());
			// Saved and closed (as EnvironmentServices.CloseProject closes it in the repository), then its folder deleted.
			var reference = SaveProject(repository, folder, "Garden").Reference;
			repository.Close(reference, true);
			Directory.Delete(folder, true);

			// The recent projects list makes the file from the reference the profile keeps (RecentlyOpenedItemViewModel);
			// EnvironmentServices.OpenProject loads it, ShellServices hands on its error code, and the list shows its
			// "not found" dialog for FilePathNotFound (RecentlyOpenedViewModel.OpenProject).
			var file = File.Create(Path.GetDirectoryName(reference.FullName), Path.GetFileNameWithoutExtension(reference.FullName), Path.GetExtension(reference.FullName));
			AsyncResult<LoadResult> opened = null;
			repository.Load(file, RepositoryOptions.Tracked, result => opened = result);
			Assert.False(opened.Succeeded);
			Assert.True(opened.Is(ServiceError.FilePathNotFound));
			Directory.Delete(root, true);
		}
	}
}
