/*
 * Builds a PDF export model, which is a table of contents of flow entries and scene entries, from
 * project content. One entry point takes loose data objects. The other opens the selected
 * storyboard files, orders screens by the navigation flow, and then attaches image sizes and
 * deferred renderers to each entry through LoadImages. ExportView walks each screen's scene tree
 * with AddScenesForTableOfContents and AddChildrenScenesForTableOfContents, which call each other
 * and create entries through CreateEntry. Scene graphs are cached per View in _sceneGraphCache for
 * the lifetime of the builder instance. Progress is raised only while images are being prepared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.NavigationFlow;
using Infragistics.UX.Logging;
using DataObject = Infragistics.Models.Data.DataObject;

namespace Infragistics.Prototypes.Services.Export
{
    public class PdfExporterModelBuilder
    {
        /// <summary>
        /// Used only to log storyboard files that fail to open during the project export.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(PdfExporterModelBuilder));

        private readonly IEnvironmentServices _environmentServices;
        private readonly IDocumentTypeServices _documentTypeServices;
        private readonly NavigationFlowHelperService _navigationFlowService;

        /// <summary>
        /// Keyed by View reference and filled lazily by GetSceneGraph. Nothing here clears it, so a
        /// reused builder keeps every graph it has built.
        /// </summary>
        private readonly Dictionary<View, SceneGraph> _sceneGraphCache = new Dictionary<View, SceneGraph>();

        /// <summary>
        /// Falls back to a new DocumentTypeServices, which LoadImages uses to find a renderer for
        /// each entry's document type.
        /// </summary>
        public PdfExporterModelBuilder(IEnvironmentServices environmentServices)
            : this(environmentServices, new DocumentTypeServices())
        {
        }

        public PdfExporterModelBuilder(IEnvironmentServices environmentServices, IDocumentTypeServices documentTypeServices)
        {
            _environmentServices = environmentServices;
            _documentTypeServices = documentTypeServices;

            // Used only by the project overload, both to create the view context and to order
            // screens by navigation flow.
            _navigationFlowService = new NavigationFlowHelperService(_environmentServices);
        }

        /// <summary>
        /// This overload never calls LoadImages, so its entries get no image size or
        /// ScreenShootBitmap. Passing a null DocRef makes titles come from the object names rather
        /// than file names.
        /// </summary>
        public PdfExportModel GetPdfExportModel(IEnumerable<DataObject> project, string name, string[] selectedItems, IViewContext viewContext)
        {
            PdfExportModel pdfModel = new PdfExportModel { Name = name };
            foreach (var dataObject in project)
            {
                View view = dataObject as View;
                if (view != null) // is View (Screen) obj
                {
                    // Root-scene forcing is off here, so the root scene is included only when
                    // selectedItems is empty, contains its id, or has more than one item.
                    ExportView(null, view, selectedItems, pdfModel, false, viewContext);
                }
                else // a Flow is exported; anything else is skipped
                {
                    Flow flow = dataObject as Flow;
                    if (flow != null)
                    {
                        ExportFlow(null, flow, pdfModel);
                    }
                }
            }

            // Sorting runs once, after every view and flow has been added to the same model.
            pdfModel.SortModel();
            return pdfModel;
        }

        /// <summary>
        /// Works in three passes: flow entries from storyboard files ordered by file name, then
        /// screen entries in navigation-flow order, then image measurement.
        /// </summary>
        public async Task<PdfExportModel> GetPdfExportModel(Project project, Dictionary<DocRef, IEnumerable<string>> selectedFiles, bool includeAnnotations)
        {
            PdfExportModel pdfModel = new PdfExportModel { Name = project.Name };
            // Orders by file name only, without the directory. For example, "b/Alpha" comes before
            // "a/Beta".
            IEnumerator<KeyValuePair<DocRef, IEnumerable<string>>> enumerator = selectedFiles.OrderBy(c => new FileInfo(c.Key.FullName).Name).GetEnumerator();

            while (enumerator.MoveNext())
            {
                KeyValuePair<DocRef, IEnumerable<string>> pair = enumerator.Current;

                // Non-storyboard keys are skipped here; screens are matched against the same
                // dictionary later by DocRef.
                var file = project.GetFile(pair.Key);
                if (file.IsStoryboard)
                {
                    DataObject dataObject;
                    try
                    {
                        // If opening fails, the error is logged at debug level and that file is
                        // left out, while the rest of the export continues.
                        dataObject = await this._environmentServices.OpenAsync(project.GetFile(pair.Key), RepositoryOptions.Detached);
                    }
                    catch (Exception e)
                    {
                        PdfExporterModelBuilder._Log.Debug("Unable to open file '{0}' for export: {1}.", pair.Key, e);
                        continue;
                    }

                    var flow = dataObject as Flow;
                    if (flow != null)
                    {
                        ExportFlow(pair.Key, flow, pdfModel);
                    }
                }
            }

            // One context is shared by the screen ordering and by every ExportView call below.
            IViewContext viewContext = _navigationFlowService.CreateContext(project);

            var screenListOrderByScreenFlow = await _navigationFlowService.GetScreenListOrderByScreenFlow(project, viewContext);
            foreach (FileDataObject<View> screen in screenListOrderByScreenFlow)
            {
                IEnumerable<string> scenes;
                // Screens whose file is not a key are skipped. The value holds the selected scene
                // ids for that screen.
                if (selectedFiles.TryGetValue(screen.File.Content, out scenes))
                {
                    // Each screen gets a temporary model so that SortModel orders only that
                    // screen's entries. Screens therefore stay in flow order while entries inside
                    // a screen are sorted. The force flag is always true here because the lookup
                    // just succeeded.
                    PdfExportModel thisScreensPdfModel = new PdfExportModel { Name = project.Name };
                    ExportView(screen.File.Content, screen.DataObject, scenes, thisScreensPdfModel, selectedFiles.Count > 0, viewContext);
                    thisScreensPdfModel.SortModel();
                    // Flow entries added in the first pass stay ahead of all screen entries, and
                    // the combined model is not re-sorted afterwards.
                    thisScreensPdfModel.TableOfContents.ForEach(e => pdfModel.TableOfContents.Add(e));
                }
            }

            // Covers every entry, flows included, and returns only after each size has been
            // measured.
            await LoadImages(pdfModel, includeAnnotations);
            return pdfModel;
        }

        /// <summary>
        /// Mutates the passed view by setting its Device to "Browser" and retitling its default
        /// scene before the tree is built. The main scene tree and each disconnected state are
        /// walked as separate top-level trees into the same list, with no parent.
        /// </summary>
        private void ExportView(DocRef docRef, View view, IEnumerable<string> selectedScenes, PdfExportModel pdfModel, bool forceIncludeRootScene, IViewContext viewContext)
        {
            IList<PdfExportTableOfContentsEntry> tableOfContentsList = pdfModel.TableOfContents;
            view.Device = new DeviceInfo()
            {
                Id = "Browser"
            };
            // For example, a DocRef of "Login.screen" gives the title "Login". CreateEntry later
            // uses this title to name disconnected states.
            view.DefaultScene.Title = docRef == null ? view.Name : Path.GetFileNameWithoutExtension(docRef.FullName);
            SceneTreeItem sceneTree = new SceneTreeBuilder().GetSceneTree(view, viewContext);

            // Materialized once so that the repeated Any, Contains and Count calls in
            // ShouldIncludeScene do not re-enumerate the source.
            List<string> selectedScenesList = selectedScenes.ToList();

            AddScenesForTableOfContents(null, docRef, tableOfContentsList, sceneTree, selectedScenesList, forceIncludeRootScene, viewContext);
            foreach (SceneTreeItem sceneTreeItem in new SceneTreeBuilder().GetDisconnectedStates(view, viewContext))
                AddScenesForTableOfContents(null, docRef, tableOfContentsList, sceneTreeItem, selectedScenesList, forceIncludeRootScene, viewContext);
        }

        /// <summary>
        /// A flow becomes a single entry with no nested scenes, titled by file name when a DocRef
        /// exists and by flow name otherwise.
        /// </summary>
        private void ExportFlow(DocRef docRef, Flow flow, PdfExportModel pdfModel)
        {
            string flowTitle = docRef == null ? flow.Name : Path.GetFileNameWithoutExtension(docRef.FullName);
            pdfModel.TableOfContents.Add(new PdfExportTableOfContentsFlowEntry
            {
                DocRef = docRef,
                Name = flowTitle,
                Document = flow
            });
        }

        /// <summary>
        /// Measures each entry's size eagerly but defers the actual rendering to the
        /// ScreenShootBitmap delegate. Progress fires before and after each entry. With 3 entries
        /// the events are (3,0), (3,1), (3,1), (3,2), (3,2), (3,3).
        /// </summary>
        private async Task LoadImages(PdfExportModel model, bool includeAnnotations)
        {
            // Shared by all the delegates and holds the most recently rendered bitmap. It is
            // passed as the existing bitmap to the next render whose pixel size matches.
            System.Windows.Media.Imaging.WriteableBitmap bitmapCache = null;
            // Keyed by ThumbnailId, so entries sharing an id are measured once and reuse the first
            // measured size.
            Dictionary<string, System.Windows.Size> cachedSizes = new Dictionary<string, System.Windows.Size>();

            // GetEntryList is enumerated here for the count and again for the loop.
            int imagesLoadingCount = model.GetEntryList().Count();
            int imagesLoaded = 0;

            foreach (PdfExportTableOfContentsEntry entry in model.GetEntryList())
            {
                if (Progress != null)
                {
                    Progress(this, new ModelBuilderProgressEventArgs(imagesLoadingCount, imagesLoaded));
                }

                // Chosen per entry by document type and captured by the delegate below.
                IDocumentServices documentServices = _documentTypeServices.GetDocumentServices(entry.Document.DocumentType);

                System.Windows.Size renderedElementSize;
                if (!cachedSizes.TryGetValue(entry.ThumbnailId, out renderedElementSize))
                {
                    // Measurement runs on a clone, so the entry's own document is not handed to
                    // the renderer.
                    renderedElementSize = await documentServices.GetRenderedElementSizeAsync(Clone(entry.Document), GetRenderOptions(entry, includeAnnotations));
                    cachedSizes.Add(entry.ThumbnailId, renderedElementSize);
                }

                // Fractions are truncated by the int cast. For example, 1024.7 becomes 1024.
                entry.ImageWidth = (int)renderedElementSize.Width;
                entry.ImageHeight = (int)renderedElementSize.Height;
                // After a render, the delegate clears both Document and ScreenShootBitmap on the
                // entry. This means the entry's own property yields a bitmap once.
                entry.ScreenShootBitmap = () =>
                {
                    WriteableBitmap renderBitmap = null;
                    // Reuse depends only on the pixel dimensions matching the sizes measured
                    // above.
                    if (bitmapCache != null && bitmapCache.PixelWidth == entry.ImageWidth && bitmapCache.PixelHeight == entry.ImageHeight)
                    {
                        renderBitmap = bitmapCache;
                    }

                    WriteableBitmap bitmap = documentServices.RenderBitmapFunc(Clone(entry.Document), GetRenderOptions(entry, includeAnnotations), renderBitmap)();

                    // Runs on every rendered bitmap before it is cached and returned.
                    WriteableBitmapExtensions.SetWhiteTransparency(bitmap);
                    bitmapCache = bitmap;

                    // Now that it's rendered, we don't need to keep holding the document, defending against an Holder<View> implementation that holds the View.
                    entry.Document = null;
                    entry.ScreenShootBitmap = null;

                    return bitmap;
                };
                imagesLoaded++;

                if (Progress != null)
                {
                    Progress(this, new ModelBuilderProgressEventArgs(imagesLoadingCount, imagesLoaded));
                }
            }
        }

        // Cloning a documents once for generating a thumbnail so we do not hold referecens to the original document to release memory after each call of screenshoot()
        private static IDocument Clone(IDocument document)
        {
            // Passes true to Content.Clone, then copies the source content's document id onto the
            // clone's content so that both carry the same id.
            IDocument clonedContent = (IDocument)document.Content.Clone(true);
            DocRef.SetDocumentId(clonedContent.Content, DocRef.GetDocumentId(document.Content));
            return clonedContent;
        }

        /// <summary>
        /// Scene entries get view options keyed by their scene id, with annotations per the flag,
        /// no viewport clipping and no server-side rendering. Every other entry, such as a flow,
        /// gets default options.
        /// </summary>
        private static ThumbnailRenderOptions GetRenderOptions(PdfExportTableOfContentsEntry entry, bool includeAnnotations)
        {
            ThumbnailRenderOptions renderOptions = entry is PdfExportTableOfContentsSceneEntry ?
               new ViewThumbnailRenderOptions(((PdfExportTableOfContentsSceneEntry)entry).Scene.Id, null)
               {
                   IncludeAnnotations = includeAnnotations,
                   ClipToViewport = false,
                   UseCache = false,
                   UseServerSideRendering = false // Always client-side rendering
               } : new ThumbnailRenderOptions();

            // For PDF-Export we need new rendering every time, otherwise if the image is cached it will not display annotations.
            renderOptions.UseCache = false;
            return renderOptions;
        }

        /// <summary>
        /// For example, with selection {"s2"}, the root scene is included only when
        /// forceIncludeRootScene is true. With {"s2","s3"}, the root is always included.
        /// </summary>
        private bool ShouldIncludeScene(Scene scene, ICollection<string> selectedScenes, bool forceIncludeRootScene)
        {
            // If there are selectedScenes then we will always include them. If we don't have a selectedScenes property
            // then we consider every scene to be selected. If we have more since more than one selection, then we
            // always include the root scene, since deselecting it may make the flow ambiguous.

            return !selectedScenes.Any() || selectedScenes.Contains(scene.Id) || scene.IsRootScene && (forceIncludeRootScene || selectedScenes.Count > 1);
        }

        /// <summary>
        /// A graph is built once per View and reused across scenes, screens and later export calls
        /// on this instance.
        /// </summary>
        private SceneGraph GetSceneGraph(View ownerView, IViewContext viewContext)
        {
            SceneGraph graph;
            if (!_sceneGraphCache.TryGetValue(ownerView, out graph))
            {
                graph = new SceneGraph(new DataDocument(ownerView), viewContext);
                _sceneGraphCache.Add(ownerView, graph);
            }
            return graph;
        }

        /// <summary>
        /// Creates a leaf entry either when the scene is reached by a switch-to transition that is
        /// not "next", or when it has no children. The children of a switch-to target are therefore
        /// not walked. Otherwise the children are handled by AddChildrenScenesForTableOfContents.
        /// </summary>
        private void AddScenesForTableOfContents(PdfExportTableOfContentsSceneEntry parent, DocRef docRef, ICollection<PdfExportTableOfContentsEntry> listOfEntries, SceneTreeItem treeItem, ICollection<string> selectedScenes, bool forceIncludeRootScene, IViewContext viewContext)
        {
            Scene scene = treeItem.Item;
            // GetSceneGraph is keyed by the scene's owning view, so every scene of one view shares
            // a graph.
            SceneGraph sceneGraph = this.GetSceneGraph(scene.OwnerView, viewContext);
            SceneInstance sceneInstance = sceneGraph.GetSceneInstance(scene, true);

            if (treeItem.Transition != null && treeItem.Transition.IsSwitchTo && !treeItem.Transition.IsNext)
            {
                listOfEntries.Add(PdfExporterModelBuilder.CreateEntry(parent, docRef, listOfEntries, scene, treeItem.Transition, sceneInstance, false, ShouldIncludeScene(scene, selectedScenes, forceIncludeRootScene)));
            }
            else if (0 == treeItem.Children.Count)
            {
                listOfEntries.Add(PdfExporterModelBuilder.CreateEntry(parent, docRef, listOfEntries, scene, treeItem.Transition, sceneInstance, false, ShouldIncludeScene(scene, selectedScenes, forceIncludeRootScene)));
            }
            else
            {
                AddChildrenScenesForTableOfContents(parent, docRef, listOfEntries, sceneGraph, treeItem, selectedScenes, forceIncludeRootScene, viewContext);
            }
        }

        /// <summary>
        /// Adds one entry for the current scene per child, so a scene with k children appears k
        /// times. For example, a non-root scene S with children X and Y yields two S entries marked
        /// as duplicated, with X nested under the first and Y under the second.
        /// </summary>
        void AddChildrenScenesForTableOfContents(PdfExportTableOfContentsSceneEntry parent, DocRef docRef, ICollection<PdfExportTableOfContentsEntry> listOfEntries, SceneGraph sceneGraph, SceneTreeItem treeItem, ICollection<string> selectedScenes, bool forceIncludeRootScene, IViewContext viewContext)
        {
            Scene scene = treeItem.Item;
            SceneInstance sceneInstance = sceneGraph.GetSceneInstance(scene, true);
            PdfExportTableOfContentsSceneEntry rootSceneEntry;
            foreach (SceneTreeItem childTreeItem in treeItem.Children)
            {
                rootSceneEntry = CreateEntry(parent, docRef, listOfEntries, scene, treeItem.Transition, sceneInstance, treeItem.Children.Count > 1 && !scene.IsRootScene, ShouldIncludeScene(scene, selectedScenes, forceIncludeRootScene));
                listOfEntries.Add(rootSceneEntry);
                // A child is nested under its entry when the scene branches, when its instance has
                // no parent, or when it was reached by a disconnected transition. Otherwise the
                // child is added to the same list, which flattens linear chains.
                if (1 < treeItem.Children.Count || sceneInstance.Parent == null || treeItem.Transition != null && treeItem.Transition.IsDisconnected)
                {
                    AddScenesForTableOfContents(rootSceneEntry, docRef, rootSceneEntry.NestedEntries, childTreeItem, selectedScenes, forceIncludeRootScene, viewContext);
                }
                else
                {
                    this.AddScenesForTableOfContents(rootSceneEntry, docRef, listOfEntries, childTreeItem, selectedScenes, forceIncludeRootScene, viewContext);
                }
            }
        }

        /// <summary>
        /// Name and DisplayName come from parentScene, while Scene comes from sceneInstance. Both
        /// callers pass an instance of the same scene.
        /// </summary>
        private static PdfExportTableOfContentsSceneEntry CreateEntry(PdfExportTableOfContentsSceneEntry parent, DocRef docRef, IEnumerable<PdfExportTableOfContentsEntry> listOfEntries, Scene parentScene, SceneTransition parentTransition, SceneInstance sceneInstance, bool duplicatedInToc, bool isVisible)
        {
            Scene scene = sceneInstance.Scene;
            // For example, with file "Home.screen" and a non-root scene titled "Menu open", the
            // display name is "Home - Menu open". Root scenes, or a null DocRef, give just the
            // title.
            string displayName = (parentScene.IsRootScene || docRef == null ? string.Empty : Path.GetFileNameWithoutExtension(docRef.FullName) + " - ") + parentScene.Title;
            if (parentTransition != null && parentTransition.IsDisconnected)
            {
                // Disconnected states are walked as top-level trees, so their entries never have a
                // parent.
                DataContract.Assert(parent == null);
                string sceneDisplayName;
                if (scene.Title == SceneEditor.DisconnectedStateDefaultName)
                {
                    // The number counts disconnected entries already in the list passed in. The
                    // third unnamed state in that list becomes "Login - Disconnected State 3".
                    sceneDisplayName = scene.OwnerView.DefaultScene.Title + " - Disconnected State " + (listOfEntries.Count(e => e.IsDisconnected) + 1);
                }
                else
                {
                    sceneDisplayName = scene.OwnerView.DefaultScene.Title + " - " + scene.Title;
                }

                return new PdfExportTableOfContentsSceneEntry
                {
                    Name = sceneDisplayName,
                    Document = scene.OwnerView,
                    DisplayName = displayName,
                    DocRef = docRef,
                    IsDuplicatedInToc = false,
                    IsDisconnected = true,
                    Scene = scene,
                    IsVisible = isVisible
                };
            }

            PdfExportTableOfContentsSceneEntry rootSceneEntry = new PdfExportTableOfContentsSceneEntry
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

            // Only entries reached through a transition get an interaction name and the split name
            // blocks.
            if (parentTransition != null)
            {
                rootSceneEntry.Interaction = parentTransition.EventName;
                SetEntryName(parentScene, parentTransition, rootSceneEntry);
            }

            return rootSceneEntry;
        }

        /// <summary>
        /// For example, if the first block is "Tapped" and the title is "Tapped Login", the second
        /// block becomes "Login" and DefaultName keeps the full title. An empty first block matches
        /// any title, leaving the whole trimmed title as the second block. Otherwise DefaultName is
        /// the transition's default target state name.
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
                rootSceneEntry.DefaultName = parentTransition.DefaultTargetStateName;
            }
        }

        /// <summary>
        /// Returns the first candidate prefix that the title starts with, or empty when none
        /// matches or the transition is disconnected.
        /// </summary>
        private static string GetEntryFirstBlock(Scene parentScene, SceneTransition parentTransition)
        {
            if (parentTransition.IsDisconnected)
            {
                return string.Empty;
            }

            foreach (var pastForm in parentTransition.DataEvent.GetPastFormForAllDevices(parentScene.Title))
            {
                // The metadata check does not depend on the loop value. When AppliesOverTrigger is
                // false, the same fixed phrase is tested on every iteration.
                string currentForm = ((DataMember)parentTransition.DataEvent).GetMetadata<DesignEventMetadata>().AppliesOverTrigger ? pastForm : "Got to";
                if (parentScene.Title.StartsWith(currentForm))
                {
                    return currentForm;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Raised only from LoadImages, with the total entry count and the number prepared so far.
        /// </summary>
        public event EventHandler<ModelBuilderProgressEventArgs> Progress;
    }
}
