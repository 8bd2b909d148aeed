/*
 * Exports project documents either as PNG renderings or as their saved files with related assets,
 * collecting the output in a FileContainerWrapper that is a plain folder or an archive. Each
 * public export opens documents detached through the environment services, then dispatches by
 * type: a page is rendered scene by scene and a flow as one thumbnail through the thumbnail
 * services, and the PNG bytes are added to the container under names built by GetExportFileName
 * and GetFullFileName. File-and-asset export recursively follows step content views, copies the
 * referenced images and serializes each document, then saves the container. A progress counter
 * shared by all callbacks of one export numbers the ExportProgressChangedEvent publications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Export;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Impl
{
	public class ExportServices
	{
		/// <summary>
		/// Used only by the Mac fallback lookup, which swaps the separator written before this
		/// folder name from the Mac form to the Windows form.
		/// </summary>
		private const string AssetsFolder = "assets";
		private readonly IEnvironmentServices _environmentServices;
		private readonly IThumbnailServices _thumbnailServices;
		private readonly IRepositoryServices _repositoryServices;
		private readonly IEventAggregator _eventAggregator;
		private readonly IDocumentTypeServices _documentTypeServices;
		/// <summary>
		/// Incremented by both notify methods and reset to zero by several public entry points; its
		/// value is the progress count carried in each published event.
		/// </summary>
		private int _progressCounter;

		public ExportServices(IEnvironmentServices environmentServices, IThumbnailServices thumbnailServices, IRepositoryServices repositoryServices, IEventAggregator eventAggregator, IDocumentTypeServices documentTypeServices)
		{
			_environmentServices = environmentServices;
			_repositoryServices = repositoryServices;
			_thumbnailServices = thumbnailServices;
			_eventAggregator = eventAggregator;
			_documentTypeServices = documentTypeServices;
		}

		/// <summary>
		/// Exports every scene of one page, or one flow, into a container with no path; the
		/// callback receives the bytes of a rendering together with the first entry of the
		/// container's Files.
		/// </summary>
		public void ExportAsImage(Project activeProject,  string folder, DocRef docRef, AsyncCallback<Tuple<byte[], string>> callback, bool raiseEvents = true, bool preventExistingFileNameCollision = false)
		{
			_progressCounter = 0;			
			// Capacity 0 and a null path, so the container only gathers names and bytes here and
			// is never saved by this method.
			var fileContainer = new FileContainerWrapper(FileContainerWrapper.FileContainerType.FileSystem, null, 0);
			ExportAsImage(activeProject,  folder, docRef, x =>
			{
				if (x.Succeeded)
					callback.Ok(Tuple.Create(x.Data, fileContainer.Files[0]));
				else
					callback.Error(x);
			}, new List<DocRef>(), fileContainer, raiseEvents, preventExistingFileNameCollision);
		}

		/// <summary>
		/// Exports a single scene of a page, and optionally one animation segment of it, with the
		/// given annotation setting; the scene is looked up by matching the state argument against
		/// each scene's Id.
		/// </summary>
		public void ExportAsImage(Project sourceProject,  string folder, DocRef docRef, string state, string animationSegment, bool includeAnnotations, AsyncCallback<Tuple<byte[], string>> callback)
		{
			var fileContainer = new FileContainerWrapper(FileContainerWrapper.FileContainerType.FileSystem, folder + FileExtensions.Separator, 1);
			File file = sourceProject.GetFile(docRef);
			_environmentServices.Open(file, RepositoryOptions.Detached, res =>
			{
				if (res.Succeeded)
				{
					var page = res.Data as Page;
					if (page != null)
					{
						var scene = page.Scenes.Find(s => s.Id == state);

						ExportAsImage(docRef, folder, scene, animationSegment, includeAnnotations,
							x =>
							{
								if (x.Succeeded)
									callback.Ok(Tuple.Create(x.Data, fileContainer.Files[0]));
								else
									callback.Error(x);
							}, new List<DocRef>(), fileContainer, true);
					}
				}
				else
					callback.Error(res);
			});
		}

		public Task<ExportServiceResult> ExportAsPdf(Project sourceProject, Dictionary<DocRef, IEnumerable<string>> selectedFiles, bool includeAnnotations, string folder, string fileName)
		{
			// A new PdfExporter is created on every call, so no exporter state is carried between
			// PDF exports.
			var pdfExporter = new PdfExporter(_environmentServices, _eventAggregator, _documentTypeServices);
			return pdfExporter.GenerateDocument(sourceProject, selectedFiles, includeAnnotations, folder, fileName);
		}

		public Task<ExportServiceResult> ExportAsImageAsync(Project sourceProject, string folder, Dictionary<DocRef, IEnumerable<string>> selectedFiles, string zipFileName, bool includeAnnotations)
		{
			// Adapt turns the callback-style ExportAsImage overload into a Task that completes
			// when the callback reports Ok or Error.
			return new Action<AsyncCallback<ExportServiceResult>>(m =>ExportAsImage(sourceProject, folder, selectedFiles, zipFileName, includeAnnotations, m)).Adapt<ExportServiceResult>().Task;
		}

		public void ExportAsImage(Project sourceProject,  string folder, Dictionary<DocRef, IEnumerable<string>> selectedFiles, string zipFileName, bool includeAnnotations, AsyncCallback<ExportServiceResult> callback)
		{
			var result = new ExportServiceResult();

			_progressCounter = 0;
			// An empty or null zipFileName gives a plain folder container, otherwise an archive at
			// folder, Separator, zipFileName. The capacity counts the selected scenes of each
			// document, or 1 when its list is empty: {A:[s1,s2], B:[]} gives 3.
			var zipFile = new FileContainerWrapper(string.IsNullOrEmpty(zipFileName) ? FileContainerWrapper.FileContainerType.FileSystem : FileContainerWrapper.FileContainerType.Archive, folder + FileExtensions.Separator + zipFileName, selectedFiles.Sum(pair => pair.Value.Any() ? pair.Value.Count() : 1));

			foreach (var kp in selectedFiles)
			{
				var file = sourceProject.GetFile(kp.Key);
				var selectedFileCopy = kp;
				_environmentServices.Open(file, RepositoryOptions.Detached, res =>
				{
					if (res.Succeeded)
					{
						var obj = res.Data;
						// All selected keys are passed as the other exported files so that
						// GetExportFileName can tell a .story and a .screen of the same name
						// apart, and the document's own scene list limits which scenes are
						// rendered.
						ExportAsImage(sourceProject, file.Content, folder, obj, includeAnnotations, res2 =>
						{
							if (res2.Succeeded)
							{
								result.MarkSuccess(file.Content);
							}
							else
							{
								result.MarkFailure(file.Content);
							}
						}, selectedFiles.Keys.ToList(), zipFile, selectedFileCopy.Value, preventExistingFileNameCollision:false);
					}
					else
					{
						NotifyExportProgressError(sourceProject, folder, SR.ExportErrorMessage);
						result.MarkFailure(file.Content);
					}
				});
			}
			// The outcome reflects the MarkSuccess and MarkFailure calls that have run when the
			// loop ends; failure is reported as a generic unhandled error.
			if (result.Succeeded)
				callback.Ok(result);
			else
				callback.Error(ServiceError.UnhandledError);
		}

		/// <summary>
		/// Writes the project file first, then each listed document together with the documents and
		/// images it references, into a folder or an archive chosen by zipFileName.
		/// </summary>
		public void ExportFileAndAssets(Project sourceProject,  string folder, IEnumerable<DocRef> files, AsyncCallback<ExportServiceResult> callback, string zipFileName)
		{
			var result = new ExportServiceResult();
			var filesList = files.ToList();

			_progressCounter = 0;

			var fileContainer = new FileContainerWrapper(string.IsNullOrEmpty(zipFileName) ? FileContainerWrapper.FileContainerType.FileSystem : FileContainerWrapper.FileContainerType.Archive, folder + FileExtensions.Separator + zipFileName, 0);
			
			// No data object is passed, so the project file is copied from disk, and only if it
			// exists there.
			ExportFile(sourceProject.ProjectFile, folder, fileContainer);
			
			foreach (DocRef file in filesList)
			{
				var f = sourceProject.GetFile(file);
				_environmentServices.Open(f, RepositoryOptions.Detached, res =>
				{
					if (res.Succeeded)
					{
						var obj = res.Data;
						ExportAsFileAndAssets(sourceProject, f.Content, folder, obj, res2 =>
						{
							if (res2.Succeeded)
							{
								// Once a failure is recorded, later successes are neither marked
								// nor counted as progress.
								if (result.Succeeded)
								{
									result.MarkSuccess(f.Content);
									NotifyExportProgressChanged(sourceProject, folder);
								}
							}
							else
							{
								NotifyExportProgressError(sourceProject, folder, SR.ExportErrorMessage);
								result.MarkFailure(f.Content);
							}
						}, filesList.ToList(), fileContainer);
					}
					else
					{
						NotifyExportProgressError(sourceProject, folder, SR.ExportErrorMessage);
						result.MarkFailure(f.Content);
					}
				});
			}
			// The container is saved and Ok reported only while the accumulated result is
			// successful.
			if (result.Succeeded)
			{
				fileContainer.Save();
				callback.Ok(result);
			}
		}

		private void ExportAsImage(Project activeProject, string folder, DocRef reference, AsyncCallback<byte[]> callback, List<DocRef> otherExportedFiles, FileContainerWrapper fileContainer, bool raiseEvents = true, bool preventExistingFileNameCollision = false)
		{
			var file = activeProject.GetFile(reference);

			_environmentServices.Open(file, RepositoryOptions.Detached, result =>
			{
				if (result.Succeeded)
				{
					var obj = result.Data;
					// Annotations are always included here and no scene filter is passed, so every
					// scene of a page is rendered.
					ExportAsImage(activeProject, reference, folder, obj, true, callback, otherExportedFiles, fileContainer, null, raiseEvents, preventExistingFileNameCollision);
				}
				else
				{
					NotifyExportProgressError(activeProject, folder, SR.ExportErrorMessage);
					callback.Error(result);
				}
			});
		}

		/// <summary>
		/// Dispatches on the exact runtime type, so a subclass of Page or Flow matches neither
		/// branch.
		/// </summary>
		private void ExportAsImage(Project activeProject, DocRef reference, string folder, DataObject obj, bool includeAnnotations, AsyncCallback<byte[]> callback, List<DocRef> otherExportedFiles, FileContainerWrapper fileContainer, IEnumerable<string> selectedScenes = null, bool raiseEvents = true, bool preventExistingFileNameCollision = false)
		{
			if (obj.GetType() == typeof(Page))
			{
				var page = (Page)obj;
				var result = new ExportServiceResult();
				foreach (var scene in page.Scenes)
				{
					// A null selection exports every scene; otherwise only scenes whose Id is
					// listed.
					if (selectedScenes == null || selectedScenes.Contains(scene.Id))
					{
						var scene1 = scene;
						ExportAsImage(reference, folder, scene, null, includeAnnotations, res =>
						{
							// With a scene selection, progress is published once per scene;
							// without one, only when the callback for the page's last scene runs,
							// giving one step per page.
							if (raiseEvents)
							{
								if (selectedScenes != null)
									NotifyExportProgressChanged(activeProject, folder);
								else if (scene1 == page.Scenes.Last())
									NotifyExportProgressChanged(activeProject, folder);
							}
							if (res.Succeeded)
								result.MarkSuccess(reference);
							else
							{
								result.MarkFailure(reference);
								callback.Error(res);
							}
								
							// Ok is invoked for each successful scene as long as no scene has
							// failed, so a page with several scenes can call back several times.
							if (result.Succeeded)
								callback.Ok(res.Data);
						}, otherExportedFiles, fileContainer, preventExistingFileNameCollision);
					}
				}
			}
			if (obj.GetType() == typeof(Flow))
			{
				ExportFlowAsImage(reference, folder, x =>
				{
					if (raiseEvents)
						NotifyExportProgressChanged(activeProject, folder);
					callback(x);
				}, otherExportedFiles, fileContainer, preventExistingFileNameCollision);				
			}
		}

		/// <summary>
		/// Recursively exports a document, the documents its steps show and the images it uses.
		/// Child failures are forwarded to this callback as errors, while child successes are not
		/// reported; Ok follows the document's own images and file.
		/// </summary>
		private void ExportAsFileAndAssets(Project activeProject, DocRef reference, string folder, DataObject obj, AsyncCallback callback, List<DocRef> allFiles, FileContainerWrapper fileContainer)
		{
			IEnumerable<string> relatedImages;
			IEnumerable<DocRef> relatedFiles;
			GetRelatedContent(activeProject, obj, out relatedImages, out relatedFiles);

			var relatedFilesList = relatedFiles.ToList();
			foreach (DocRef rf in relatedFilesList)
			{
				if (!allFiles.Contains(rf))
				{
					{
						var f = activeProject.GetFile(rf);
						if (f != null)
						{
							// The reference is recorded before the document is opened, so a cycle
							// such as A showing B and B showing A stops after one visit to each.
							allFiles.Add(rf);
							_environmentServices.Open(f, RepositoryOptions.Detached, res =>
							{
								if (res.Succeeded)
								{
									var o = res.Data;
									ExportAsFileAndAssets(activeProject, f.Content, folder, o, res2 =>
									{
										if (!res2.Succeeded)
											callback.Error(res2.Exception);
									}, allFiles, fileContainer);
								}
							});
						}
					}
				}
			}

			// assets
			try
			{
				foreach (var at in relatedImages)
				{
					// Normalizes separators in the image path for the current platform before
					// looking it up in the project.
					var rootedPath = EnvironmentHelper.IsMac ? at.Replace(FileExtensions.WinSeparator, FileExtensions.Separator) : at.Replace(FileExtensions.MacSeparator, FileExtensions.Separator);
					var imageFile = activeProject.GetFile(new DocRef(rootedPath));
					// On Mac, a path not found is retried with the separator before the assets
					// folder in Windows form.
					if (imageFile == null && EnvironmentHelper.IsMac)
					{
						imageFile = activeProject.GetFile(new DocRef(rootedPath.Replace(FileExtensions.MacSeparator + AssetsFolder, FileExtensions.WinSeparator + AssetsFolder)));
					}
					
					// Images that cannot be resolved in the project are skipped without an error.
					if (imageFile != null)
					{
						ExportFile(imageFile, folder, fileContainer);
					}
				}

				// The document itself is serialized from the opened data object rather than copied
				// from disk.
				ExportFile(activeProject.GetFile(reference), folder, fileContainer, obj);
				
				callback.Ok();
			}
			catch (Exception ex)
			{
				// Any exception from an image or the document file ends this document's export
				// with an error, after images already added stay in the container.
				callback.Error (ex);
			}
		}

		/// <summary>
		/// Adds one file to the container under folder plus its relative path. Writing Separator as
		/// /, a RelativePath of /pages/a.screen gives the target folder/pages/a.screen and the
		/// container path pages; /a.screen gives an empty container path.
		/// </summary>
		private void ExportFile(File file, string folder, FileContainerWrapper fileContainer, DataObject obj = null)
		{
			var newFileName = GetNewFileName(file, folder);
			// Drops the leading separator, so RelativePath must be non-empty.
			var relativePath = file.RelativePath.Substring(1);
			relativePath = relativePath.LastIndexOf(FileExtensions.Separator, StringComparison.InvariantCulture) > 0 ? relativePath.Substring(0, relativePath.LastIndexOf(FileExtensions.Separator, StringComparison.InvariantCulture)) : string.Empty;
			if (obj != null)
			{
				using (var stream = new MemoryStream())
				using (var writer = new StreamWriter(stream))
				{
					// A deep clone is serialized; Flush is needed before ToArray, or bytes still
					// buffered in the writer would be missing.
					_repositoryServices.SaveToStream(obj.Clone<DataObject>(true), writer, null);
					writer.Flush();
					fileContainer.AddFile(newFileName, file.Name, relativePath, stream.ToArray());
				}
			}
			else if (System.IO.File.Exists(file.FullName))
			{
				fileContainer.AddFile(newFileName, file.Name, relativePath, System.IO.File.ReadAllBytes(file.FullName));
			}
		}

		/// <summary>
		/// Creates missing parent directories first, walking up until a parent exists or the root
		/// is reached.
		/// </summary>
		public static void CreateDirectory(DirectoryInfo directory)
		{
			if (directory.Parent != null && !directory.Parent.Exists)
			{
				CreateDirectory(directory.Parent);
			}

			directory.Create();
		}

		private string GetNewFileName(File file, string folder)
		{
			return Path.Combine(folder, file.RelativePath.Substring(1));
		}

		// This is a generic method used in Export project and System level export
		private void ExportAsImage(DocRef reference,  string folder, Scene scene, string animationSegment, bool includeAnnotations, AsyncCallback<byte[]> callback, List<DocRef> otherExportedFiles, FileContainerWrapper zipFile, bool preventExistingFileNameCollision = false)
		{
			// Renders the scene at default size, without cache, viewport clipping or server-side
			// rendering. The continuation runs on the caller's synchronization context, so a
			// context must be current when this is called.
			_thumbnailServices.GetThumbnailBytes(reference, new ViewThumbnailRenderOptions(scene.Id, animationSegment, -1, -1, ImageFormat.Png) { UseCache = false, IncludeAnnotations = includeAnnotations, ClipToViewport = false, UseServerSideRendering = false}).ContinueWith(t =>
			{
			    var fullFileName = string.Empty;
				// A faulted task also counts as completed; reading its Result then throws inside
				// the try block and is reported as an error.
				if (t.IsCompleted && !t.IsCanceled)
				{
					try
					{
						int iVariant = 0;
						string exportFileName;
						string relativePath;
						do
						{
							int animationIndex = -1;
							if (!string.IsNullOrEmpty(animationSegment))
							{
								// The animation index is the 1-based position of the matching key
								// frame, found only when there are two or more key frames: with
								// key frames k1, k2, k3 and segment k2 the name gets " - Seg2".
								// Otherwise it stays -1 and no Seg part is added.
								if (scene.KeyFrames.Count > 1)
								{
									for (int i = 0; i < scene.KeyFrames.Count; i++)
									{
										var animSeg = scene.KeyFrames[i];
										if (animSeg.Id == animationSegment)
										{
											animationIndex = i + 1;
											break;
										}
									}
								}
							}
							fullFileName = GetFullFileName(reference, folder, otherExportedFiles, iVariant, scene.Title, animationIndex, preventExistingFileNameCollision);
							exportFileName = GetExportFileName(reference, otherExportedFiles, iVariant, scene.Title, animationIndex);
							relativePath = string.Empty;
							// Variants are tried from 0 (no suffix), then _1, _2 and so on, until
							// the container has no entry with the same names; the relative path is
							// empty, so images land at the container root.
							iVariant++;
						} while (zipFile.ContainsFile(fullFileName, exportFileName, relativePath));
						
						// add the file to the list to write it later when the zipfile is saved
						zipFile.AddFile(fullFileName, exportFileName, relativePath, t.Result);
					}
					catch (Exception ex)
					{
						_Log.Error(ex, "File {0} could not be written", fullFileName);
						callback.Invoke(AsyncResult<byte[]>.Error(ex));
						return;
					}

					// make any callback available, so the wizard client can handle the finishing of the whole operation
					callback.Invoke(AsyncResult<byte[]>.Ok(t.Result));
				}
				else
				{ 
					// A cancelled thumbnail task ends here with a generic unhandled error.
					_Log.Error("PNG generation failed for file {0}", reference.FullName);
					callback.Error(ServiceError.UnhandledError);
				}
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		// Exports a flow png thumbnail as an image
		private void ExportFlowAsImage(DocRef reference, string folder, AsyncCallback<byte[]> callback, List<DocRef> otherExportedFiles, FileContainerWrapper zipFile, bool preventExistingFileNameCollision = false)
		{
			// Same naming and collision loop as for scenes, but with no scene or segment in the
			// name.
			_thumbnailServices.GetThumbnailBytes(reference, new ThumbnailRenderOptions(-1, -1, ImageFormat.Png) { UseCache = false, UseServerSideRendering = false })
				.ContinueWith(t =>
				{
					var fullFileName = string.Empty;

					if (t.IsCompleted && !t.IsCanceled)
					{
						try
						{
							var iVariant = 0;
							string exportFileName;
							string relativePath;
							do
							{
								fullFileName = GetFullFileName(reference, folder, otherExportedFiles, iVariant, preventExistingFileNameCollision: preventExistingFileNameCollision);
								exportFileName = GetExportFileName(reference, otherExportedFiles, iVariant);
								relativePath = string.Empty;
								iVariant++;
							} while (zipFile.ContainsFile(fullFileName, exportFileName, relativePath));
							
							// add the file to the list to write it later when the zipfile is saved
							zipFile.AddFile(fullFileName, exportFileName, relativePath, t.Result);
						}
						catch (Exception ex)
						{
							_Log.Error(ex, "File {0} could not be written", fullFileName);
							callback.Invoke(AsyncResult<byte[]>.Error(ex));
							return;
						}
					
						callback.Invoke(AsyncResult<byte[]>.Ok(t.Result));
					}
					else
					{
						_Log.Error("File {0} could not be written", fullFileName);
						callback.Error(ServiceError.UnhandledError);
					}
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Builds the target path for a PNG. Names failing the length check are cut to 250
		/// characters, with the variant number and .png appended again. With collision prevention,
		/// an existing name.png becomes "name copy.png", then "name copy2.png", "name copy3.png"
		/// and so on, until no file with that name exists on disk.
		/// </summary>
		private string GetFullFileName(DocRef reference, string folder, List<DocRef> otherExportedFiles, int iVariant, string scene = null, int animationSegmentIndex = -1, bool preventExistingFileNameCollision = false)
		{
			string fullFileName = Path.Combine(folder, GetExportFileName(reference, otherExportedFiles, iVariant, scene, animationSegmentIndex).Trim());
			if(!FileExtensions.IsValidFileNameLength(fullFileName))
			{
				fullFileName = fullFileName.Substring(0,250) + (iVariant > 0 ? iVariant.ToString(CultureInfo.InvariantCulture) : string.Empty) + ".png";			
			}
			if(preventExistingFileNameCollision && FileSystem.FileExists(fullFileName))
			{
				// Removes everything from the last ".png" onward before appending " copy".
				var tempFileName = fullFileName.Remove(fullFileName.LastIndexOf(".png", StringComparison.Ordinal)) + " copy";
				fullFileName = tempFileName + ".png";
				if(FileSystem.FileExists(fullFileName))
				{
					var i = 2;
					do
					{
						fullFileName = tempFileName + i + ".png";
						i++;
					} 
					while(FileSystem.FileExists(fullFileName));
				}				
			}
			return fullFileName;
		}

		private void NotifyExportProgressChanged(Project activeProject, string folder)
		{
			_progressCounter++;
			// Publishes the current count with no error text; the error version differs only in
			// carrying a message.
			_eventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(activeProject, _progressCounter, folder, null));
		}

		private void NotifyExportProgressError(Project activeProject, string folder, string error)
		{
			_progressCounter++;
			_eventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(activeProject, _progressCounter, folder, error));
		}

		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ExportServices));

		/// <summary>
		/// Builds a PNG name from the document path. For segments flows and main.screen below
		/// RootPath, scene Home, index 2 and variant 1, it gives "flows - main - Home -
		/// Seg2_1.png". If flows/main.story is also exported, " - screen" follows Seg2.
		/// </summary>
		public static string GetExportFileName(DocRef file, List<DocRef> otherExportedFiles, int iVariant, string sceneName = null, int animationSegmentIndex = -1)
		{
			string[] rts;

			if (file.RootPath != null)
			{
				// Skips RootPath and the separator after it, then splits on the first character of
				// Separator.
				rts = file.FullName.Substring(file.RootPath.Length + 1).Split(FileExtensions.Separator.ToCharArray()[0]);
			}
			else
			{
				var lastSeparator = file.FullName.LastIndexOf(FileExtensions.Separator, StringComparison.InvariantCulture);
				// Without a root path, only the last path segment is used, so no folder prefix is
				// added.
				rts = new[] { lastSeparator >= 0 ? file.FullName.Substring(lastSeparator + 1) : file.FullName };
			}

			string ext = string.Empty;

			// Every segment except the last becomes a prefix followed by " - ".
			if (rts.Any() && rts[0] != file.RootPath)
			{
				for (int i = 0; i < rts.Count() - 1; i++)
				{
					ext += rts[i] + " - ";
				}
			}

			string postExt = string.Empty;

			// A .story file gets " - storyboard" when a .screen of the same name is exported too;
			// any other file is treated as a screen.
			if (file.FullName.EndsWith(".story"))
			{
				var collideName = file.FullName.Replace(".story", ".screen");

				if (otherExportedFiles.Any(f => f.FullName == collideName))
				{
					postExt = " - storyboard";
				}
				ext += rts.Last().Replace(".story", string.Empty);
			}
			else
			{
				string collideName = file.FullName.Replace(".screen", ".story");

				if (otherExportedFiles.Any(f => f.FullName == collideName))
				{
					postExt = " - screen";
				}
				ext += rts.Last().Replace(".screen", string.Empty);
			}

			ext += (string.IsNullOrEmpty(sceneName) ? string.Empty : " - " + EncodeSceneName(sceneName.Trim())) + ((animationSegmentIndex == -1) ? string.Empty : " - Seg" + animationSegmentIndex) + postExt;

			// Variant 0 adds no suffix, so the first name tried has no underscore.
			if (iVariant > 0)
				ext += "_" + iVariant;
			ext += ".png";
			return ext;
		}

		/// <summary>
		/// Collects the images used by the document through the image services, falling back to an
		/// empty list on null, and the distinct content views of its steps. Both are materialized
		/// as lists.
		/// </summary>
		public static void GetRelatedContent(Project project, DataObject obj, out IEnumerable<string> relatedImages, out IEnumerable<DocRef> relatedFiles, IEnvironmentServices services)
		{
			var doc = new DataDocument(obj);
			var images = services.ImageServices.GetImagesOfDocuments(project, new List<DataDocument>() { doc }) ?? new List<string>();
			var steps = doc.GetObjects<Step>().Where(s => s.ContentView != null).Select(st => st.ContentView);

			relatedImages = images.ToList();
			relatedFiles = steps.Distinct().ToList();
		}

		private void GetRelatedContent(Project project, DataObject obj, out IEnumerable<string> relatedImages, out IEnumerable<DocRef> relatedFiles)
		{
			// Instance shortcut that passes this service's environment services.
			GetRelatedContent(project, obj, out relatedImages, out relatedFiles, _environmentServices);
		}

		/// <summary>
		/// Replaces every reserved character and every character invalid in paths with an
		/// underscore, so the scene title can be used inside a file name.
		/// </summary>
		private static string EncodeSceneName(string sceneName)
		{
			string[] reserved = FileExtensions.ReservedChars;
			var readableSceneName = sceneName;
			reserved.ForEach(c => readableSceneName = readableSceneName.Replace(c, "_"));
			
			Path.GetInvalidPathChars().ForEach(c => readableSceneName = readableSceneName.Replace(c, '_'));
			
			return readableSceneName;
		}
	}
}
