/*
 * Builds a PDF export model: a table of contents made of flow entries and scene entries, which can
 * later be given a size and a lazily rendered bitmap. The async overload opens each selected
 * document detached, adds flows in file-name order, then walks pages in screen-flow order. Each
 * page becomes a scene tree plus disconnected-state trees. AddScenesForTableOfContents and
 * AddChildrenScenesForTableOfContents recurse over these trees, either nesting entries or keeping
 * them flat, and scene graphs are cached per view for the builder's lifetime. Only the async
 * overload calls LoadImages, which measures each entry and attaches a one-shot render closure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.NavigationFlow;

namespace Infragistics.Prototypes.Services.Export
{
    public class PdfExporterModelBuilder
    {
        private readonly IEnvironmentServices _environmentServices;
        private readonly IDocumentTypeServices _documentTypeServices;
        private readonly NavigationFlowHelperService _navigationFlowService;
        /// <summary>
        /// Scene graphs keyed by view, filled lazily by GetSceneGraph and never cleared, so every
        /// export run by one builder shares them.
        /// </summary>
        private readonly Dictionary<View, SceneGraph> _sceneGraphCache;

        /// <summary>
        /// Falls back to a new DocumentTypeServices for measuring and rendering.
        /// </summary>
        public PdfExporterModelBuilder(IEnvironmentServices environmentServices)
            : this(environmentServices, new DocumentTypeServices())
        {
        }

        public PdfExporterModelBuilder(IEnvironmentServices environmentServices, IDocumentTypeServices documentTypeServices)
        {
            _environmentServices = environmentServices;
            _documentTypeServices = documentTypeServices;
            _navigationFlowService = new NavigationFlowHelperService(_environmentServices);
            _sceneGraphCache = new Dictionary<View, SceneGraph>();
        }

        /// <summary>
        /// The same selectedItems are applied to every page, and root scenes are not forced in.
        /// Objects that are neither Page nor Flow are skipped. No images are loaded here, so
        /// entries get no size or bitmap.
        /// </summary>
        public PdfExportModel GetPdfExportModel(IEnumerable<DataObject> project, string name, string[] selectedItems)
        {
            var pdfModel = new PdfExportModel { Name = name };
            foreach (var dataObject in project)
            {
                var page = dataObject as Page;
                if (page != null)
                {
                    ExportPage(null, page, selectedItems, pdfModel, false);
                }
                else
                {
                    // Any object that is not a Page is handed on when it is a flow.
                    var flow = dataObject as Flow;
                    if (flow != null)
                        ExportFlow(null, flow, pdfModel);
                }
            }
            // Sorting happens once, after all pages and flows have been added.
            pdfModel.SortModel();
            return pdfModel;
        }

        /// <summary>
        /// Flows are added first, then pages in screen-flow order, and image loading comes last.
        /// </summary>
        public async Task<PdfExportModel> GetPdfExportModel(Project project, Dictionary<DocRef, IEnumerable<String>> selectedFiles, Boolean includeAnnotations)
        {
            var pdfModel = new PdfExportModel { Name = project.Name };
            // Ordered by bare file name without its directory, so flows appear alphabetically
            // whatever the dictionary order. Only flows are exported in this loop.
            foreach (var selectedFile in selectedFiles.OrderBy(c => new FileInfo(c.Key.FullName).Name))
            {
                var documentRootContent = await _environmentServices.OpenAsync(project.GetFile(selectedFile.Key), RepositoryOptions.Detached);
                var flow = documentRootContent as Flow;
                if (flow != null)
                    ExportFlow(selectedFile.Key, flow, pdfModel);
            }


            // Pages follow the navigation flow's screen order, not the order of selectedFiles.
            var screenList = await _navigationFlowService.GetScreenListOrderByScreenFlow(project);

            foreach (var file in screenList)
            {
                IEnumerable<string> selectedScenes;
                // A page is exported only if its document is a key of selectedFiles.
                if (!selectedFiles.TryGetValue(file.File.Content, out selectedScenes))
                    continue;

                // Each page gets its own temporary model, so SortModel reorders only that page's
                // entries. They are then appended after the flows in screen-flow order, and the
                // main model itself is not sorted.
                var page = new PdfExportModel { Name = project.Name };
                // Because the lookup above succeeded, selectedFiles.Count > 0 is always true here,
                // so root scenes are forced in. The cast assumes the screen's data object is a
                // Page.
                ExportPage(file.File.Content, (Page)file.DataObject, selectedScenes, page, selectedFiles.Count > 0);
                page.SortModel();
                page.TableOfContents.ForEach(e => pdfModel.TableOfContents.Add(e));
            }

            // Runs after the table of contents is complete, so LoadImages knows the total entry
            // count for progress.
            await LoadImages(pdfModel, includeAnnotations);

            return pdfModel;
        }

        /// <summary>
        /// Mutates the page: it forces a Browser device and retitles the default scene. It then
        /// appends entries from the main scene tree and from each disconnected-state tree to one
        /// list, all without a parent entry.
        /// </summary>
        private void ExportPage(DocRef docRef, Page page, IEnumerable<String> selectedScenes, PdfExportModel pdfModel, Boolean forceIncludeRootScene)
        {
            var listOfEntries = pdfModel.TableOfContents;

            page.Device = new DeviceInfo { Id = "Browser" };
            // With a DocRef the title becomes the file name without extension, so "Home.page"
            // gives "Home".
            page.DefaultScene.Title = docRef == null ? page.Name : Path.GetFileNameWithoutExtension(docRef.FullName);

            var sceneBuilder = new SceneTreeBuilder();
            var treeItem = sceneBuilder.GetSceneTree(page);
            // Materialized once so that the repeated Any, Contains and Count calls during
            // recursion do not re-enumerate the source.
            var selectedScenesList = selectedScenes.ToList();
            AddScenesForTableOfContents(null, docRef, listOfEntries, treeItem, selectedScenesList, forceIncludeRootScene);

            var disconnectedStates = new SceneTreeBuilder().GetDisconnectedStates(page);
            foreach (var disconnectedState in disconnectedStates)
            {
                AddScenesForTableOfContents(null, docRef, listOfEntries, disconnectedState, selectedScenesList, forceIncludeRootScene);
            }
        }

        /// <summary>
        /// A flow contributes a single entry and no scenes; the name comes from the file when a
        /// DocRef exists.
        /// </summary>
        private void ExportFlow(DocRef docRef, Flow flow, PdfExportModel pdfModel)
        {
            var name = docRef == null ? flow.Name : Path.GetFileNameWithoutExtension(docRef.FullName);
            pdfModel.TableOfContents.Add(new PdfExportTableOfContentsFlowEntry { DocRef = docRef, Name = name,  Document = flow });
        }

        /// <summary>
        /// Raised twice per entry, before and after it. With 2 entries it reports (2,0), (2,1),
        /// (2,1), (2,2).
        /// </summary>
        public event EventHandler<ModelBuilderProgressEventArgs> Progress;

        private async Task LoadImages(PdfExportModel model, Boolean includeAnnotations)
        {
            // Keyed by ThumbnailId, so entries sharing an id are measured only once.
            var sizeCache = new Dictionary<string, Size>();
            var totalCount = model.GetEntryList().Count();
            var count = 0;
            // Captured by every render closure; it holds the last rendered bitmap so that a later
            // render can reuse it.
            WriteableBitmap bitmapCache = null;
            foreach (var entry in model.GetEntryList())
            {
                if (Progress != null)
                    Progress(this, new ModelBuilderProgressEventArgs(totalCount, count));

                var localEntry = entry;
                // Scene entries are measured as views; every other entry is measured as a
                // navigation flow.
                var documentServices = _documentTypeServices.GetDocumentServices(localEntry is PdfExportTableOfContentsSceneEntry ? DocumentType.View : DocumentType.NavigationFlow);
                Size size;
                if (!sizeCache.TryGetValue(localEntry.ThumbnailId, out size))
                {
                    // Measured on a deep clone, so the entry's own document is left untouched.
                    size = await documentServices.GetRenderedElementSizeAsync(Clone(localEntry.Document), GetRenderOptions(localEntry, includeAnnotations));
                    sizeCache.Add(localEntry.ThumbnailId, size);
                }
                // The cast truncates: a width of 120.7 becomes 120, and the cached bitmap is
                // matched against these integer sizes.
                localEntry.ImageWidth = (Int32)size.Width;
                localEntry.ImageHeight = (Int32)size.Height;
                // Nothing is rendered now; the closure renders when the consumer invokes it.
                localEntry.ScreenShootBitmap = () =>
                                                   {
                                                       WriteableBitmap currentBitmap = null;
                                                       // The previous bitmap is offered only when its pixel
                                                       // size equals this entry's; otherwise null is
                                                       // passed.
                                                       if (bitmapCache != null && bitmapCache.PixelWidth == localEntry.ImageWidth && bitmapCache.PixelHeight == localEntry.ImageHeight)
                                                           currentBitmap = bitmapCache;
                                                       var bitmap = documentServices.RenderBitmapFunc(Clone(localEntry.Document), GetRenderOptions(localEntry, includeAnnotations), currentBitmap)();
                                                       bitmap.SetWhiteTransparency();
                                                       // The bitmap just returned becomes the candidate for
                                                       // the next render of the same size.
                                                       bitmapCache = bitmap;

                                                       // Clearing both properties makes the closure
                                                       // one-shot: it drops the document reference, and the
                                                       // property no longer yields a renderer afterwards.
                                                       localEntry.Document = null;
                                                       localEntry.ScreenShootBitmap = null;
                                                       

                                                       return bitmap;
                                                   };

                count++;
                if (Progress != null)
                    Progress(this, new ModelBuilderProgressEventArgs(totalCount, count));
            }
        }

        /// <summary>
        /// Deep-clones the content and copies the document id onto the clone, so the copy keeps the
        /// original's identity.
        /// </summary>
        private static IDocument Clone(IDocument document)
        {
            var cloneDocType = (IDocument)document.Content.Clone(true);
            DocRef.SetDocumentId(cloneDocType.Content, DocRef.GetDocumentId(document.Content));
            return cloneDocType;
        }

        /// <summary>
        /// Scene entries get view options aimed at their scene id, with annotations as requested
        /// and no viewport clipping. Other entries get default options.
        /// </summary>
        private static ThumbnailRenderOptions GetRenderOptions(PdfExportTableOfContentsEntry entry, Boolean includeAnnotations)
        {
            var tmb = entry is PdfExportTableOfContentsSceneEntry
                          ? new ViewThumbnailRenderOptions(((PdfExportTableOfContentsSceneEntry) entry).Scene.Id)
                                {
                                    IncludeAnnotations = includeAnnotations,
                                    ClipToViewport = false,
                                    UseCache = false,
                                    UseServerSideRendering = false
                                }
                          : new ThumbnailRenderOptions();

            // Set again here because the flow branch would otherwise keep its default.
            tmb.UseCache = false;

            return tmb;
        }

        /// <summary>
        /// An empty selection includes every scene. Otherwise a scene is included if its id was
        /// selected, or if it is the root and either the force flag is set or more than one id was
        /// selected. For example, with the selection {"a"} and no force, the root is included only
        /// if its id is "a".
        /// </summary>
        private bool ShouldIncludeScene(Scene scene, ICollection<String> selectedScenes, Boolean forceIncludeRootScene)
        {
            return !selectedScenes.Any() || selectedScenes.Contains(scene.Id) || (scene.IsRootScene && (forceIncludeRootScene || selectedScenes.Count > 1));
        }

        /// <summary>
        /// Wraps the view in a new DataDocument on first request.
        /// </summary>
        private SceneGraph GetSceneGraph(View ownerView)
        {
            SceneGraph sceneGraph;
            if (!_sceneGraphCache.TryGetValue(ownerView, out sceneGraph))
            {
                sceneGraph = new SceneGraph(new DataDocument(ownerView));
                _sceneGraphCache.Add(ownerView, sceneGraph);
            }
            return sceneGraph;
        }

        /// <summary>
        /// A switch-to transition or a childless item yields one leaf entry. A switch-to item is
        /// not descended into even if it has children.
        /// </summary>
        private void AddScenesForTableOfContents(PdfExportTableOfContentsSceneEntry parent, DocRef docRef, ICollection<PdfExportTableOfContentsEntry> listOfEntries, SceneTreeItem treeItem, ICollection<String> selectedScenes, Boolean forceIncludeRootScene)
        {
            var scene = treeItem.Item;
            var sceneGraph = GetSceneGraph(scene.OwnerView);
            var sceneInstance = sceneGraph.GetSceneInstance(scene);
            if ((treeItem.Transition != null && treeItem.Transition.IsSwitchTo))
            {
                listOfEntries.Add(CreateEntry(parent, docRef, listOfEntries, scene, treeItem.Transition, sceneInstance, false, ShouldIncludeScene(scene, selectedScenes, forceIncludeRootScene)));
            }
            else if (treeItem.Children.Count == 0)
            {
                listOfEntries.Add(CreateEntry(parent, docRef, listOfEntries, scene, treeItem.Transition, sceneInstance, false, ShouldIncludeScene(scene, selectedScenes, forceIncludeRootScene)));
            }
            else
            {
                // The incoming parent is passed on unchanged.
                AddChildrenScenesForTableOfContents(parent, docRef, listOfEntries, sceneGraph, treeItem, selectedScenes, forceIncludeRootScene);
            }
        }

        /// <summary>
        /// For each child, an entry for this item's own scene is created, so a scene with three
        /// children yields three entries.
        /// </summary>
        private void AddChildrenScenesForTableOfContents(PdfExportTableOfContentsSceneEntry parent, DocRef docRef, ICollection<PdfExportTableOfContentsEntry> listOfEntries, SceneGraph sceneGraph, SceneTreeItem treeItem, ICollection<String> selectedScenes, Boolean forceIncludeRootScene)
        {
            var scene = treeItem.Item;
            var sceneInstance = sceneGraph.GetSceneInstance(scene);
            foreach (var child in treeItem.Children)
            {
                // Non-root scenes with several children are flagged as duplicated in the table of
                // contents.
                var currentEntry = CreateEntry(parent, docRef, listOfEntries, scene, treeItem.Transition, sceneInstance, treeItem.Children.Count > 1 && !scene.IsRootScene, ShouldIncludeScene(scene, selectedScenes, forceIncludeRootScene));
                listOfEntries.Add(currentEntry);
                // A child goes into the new entry's NestedEntries when the tree branches here,
                // when the instance has no parent, or when the transition is disconnected.
                // Otherwise it stays in the same list, keeping single chains flat.
                if (treeItem.Children.Count > 1 || sceneInstance.Parent == null || (treeItem.Transition != null && treeItem.Transition.IsDisconnected))
                {
                    AddScenesForTableOfContents(currentEntry, docRef, currentEntry.NestedEntries, child, selectedScenes, forceIncludeRootScene);
                }
                else
                {
                    AddScenesForTableOfContents(currentEntry, docRef, listOfEntries, child, selectedScenes, forceIncludeRootScene);
                }
            }
        }

        /// <summary>
        /// Describes parentScene and stores sceneInstance.Scene as the entry's scene. The file
        /// prefix is dropped for root scenes or without a DocRef, so "Login.page" with title
        /// "Error" gives "Login - Error".
        /// </summary>
        private static PdfExportTableOfContentsSceneEntry CreateEntry(PdfExportTableOfContentsSceneEntry parent, DocRef docRef, IEnumerable<PdfExportTableOfContentsEntry> listOfEntries, Scene parentScene, SceneTransition parentTransition, SceneInstance sceneInstance, Boolean duplicatedInToc, Boolean isVisible)
        {
            var scene = sceneInstance.Scene;
            var displayName = (parentScene.IsRootScene || docRef == null ? String.Empty : Path.GetFileNameWithoutExtension(docRef.FullName) + " - ") + parentScene.Title;

            if (parentTransition != null && parentTransition.IsDisconnected)
            {
                DataContract.Assert(parent == null);
                // Disconnected entries already in this list are counted, so default-named states
                // are numbered 1, 2, 3 in order of insertion.
                var disconnectedStateIndex = listOfEntries.Count(e => e.IsDisconnected) + 1;

                // Unlike the normal branch, this name uses the instance's own scene title,
                // prefixed by the default scene's title.
                var name = scene.Title == SceneEditor.DisconnectedStateDefaultName
                    ? scene.OwnerView.DefaultScene.Title + " - " + "Disconnected State " + disconnectedStateIndex
                    : scene.OwnerView.DefaultScene.Title + " - " + scene.Title;

                return new PdfExportTableOfContentsSceneEntry
                    {
                        Name = name,
                        Document = scene.OwnerView,
                        DisplayName = displayName,
                        DocRef = docRef,
                        IsDuplicatedInToc = false,
                        IsDisconnected = true,
                        Scene = scene,
                        IsVisible = isVisible
                    };
            }

            // The entry's name is the parent scene's title; its block names are filled in only
            // when there is a transition.
            var entry = new PdfExportTableOfContentsSceneEntry
                {
                    Parent = parent,
                    Name = parentScene.Title,
                    DisplayName = displayName,
                    DocRef = docRef,
                    Document = parentScene.OwnerView,
                    IsDuplicatedInToc = duplicatedInToc,
                    Scene = sceneInstance.Scene,
                    IsVisible = isVisible
                };

            if (parentTransition != null)
            {
                entry.Interaction = parentTransition.EventName;
                // Also sets the name blocks and the default name from the title and the
                // transition.
                SetEntryName(parentScene, parentTransition, entry);
            }

            return entry;
        }

        /// <summary>
        /// Splits the title into a prefix and the remainder. With the title "Got to Settings" and
        /// the prefix "Got to", the second block is "Settings". An empty prefix always matches, so
        /// the second block becomes the whole trimmed title.
        /// </summary>
        private static void SetEntryName(Scene parentScene, SceneTransition parentTransition, PdfExportTableOfContentsSceneEntry rootSceneEntry)
        {
            rootSceneEntry.TocEntryFirstBlock = GetEntryFirstBlock(parentScene, parentTransition);
            if (parentScene.Title.StartsWith(rootSceneEntry.TocEntryFirstBlock))
            {
                rootSceneEntry.TocEntrySecondBlock = parentScene.Title.Substring(rootSceneEntry.TocEntryFirstBlock.Length).Trim();
                rootSceneEntry.DefaultName = parentScene.Title;
            }
            else
            {
                // Without a matching prefix, the default name comes from the transition rather
                // than from the title.
                rootSceneEntry.DefaultName = parentTransition.DefaultTargetStateName;
            }
        }

        /// <summary>
        /// A disconnected transition has no prefix. Otherwise it returns the first candidate that
        /// starts the title, or empty if none does.
        /// </summary>
        private static String GetEntryFirstBlock(Scene parentScene, SceneTransition parentTransition)
        {
            if (parentTransition.IsDisconnected)
                return String.Empty;

            foreach (var pastForm in parentTransition.DataEvent.GetPastFormForAllDevices(parentScene.Title))
            {
                // Unless the event's metadata sets AppliesOverTrigger, the candidate is the
                // literal "Got to" on every pass instead of the past form.
                var prefix = parentTransition.DataEvent.GetMetadata<DesignEventMetadata>().AppliesOverTrigger ? pastForm : "Got to";
                if (parentScene.Title.StartsWith(prefix))
                    return prefix;
            }
            return String.Empty;
        }
    }
}
