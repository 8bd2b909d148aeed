/*
 * Shows all service areas in a tree under two fixed root nodes, one for countries and one for
 * regions, next to an editor for the active area. On load the roots are built. LoadAreas then
 * fetches the areas, precaches them and hands them to BuildTree, which groups them by parent and
 * nests them recursively. Tree_ActiveItemChanged_1 passes active-item changes to RefreshEditors.
 * That method shows the area's editor, creating it once and keeping it on the area reference, or
 * it shows the map when nothing editable is active.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Infragistics;
using Infragistics.Controls.Menus;
using CALTADEX.Communication;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class ServiceAreas
    {
        public ServiceAreas()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(ServiceAreas_Loaded);
        }

        void ServiceAreas_Loaded(object sender, RoutedEventArgs e)
        {
            // Each root node wraps a placeholder area whose type decides which top-level areas
            // BuildTree puts under it. Its name is localized from the type name plus "s", so
            // Country looks up the key Countrys.
            ServiceArea RootsServiceArea = new ServiceArea();
            RootsServiceArea.Type = ServiceArea.Types.Country;
            RootsServiceArea.Name = Localization.Localize(RootsServiceArea.Type.ToString() + "s");
            ServiceAreaRef RootsServiceAreaRef = new ServiceAreaRef();
            RootsServiceAreaRef.Data = RootsServiceArea;
            XamTreeItem RootItem1 = new XamTreeItem();
            ServiceAreaTreeItem ServiceAreaTreeItem1 = new ServiceAreaTreeItem();
            ServiceAreaTreeItem1.Ref = RootsServiceAreaRef;
            ServiceAreaTreeItem1.Item = RootItem1;
            RootItem1.Header = ServiceAreaTreeItem1;
            RootItem1.CheckBoxVisibility = ExtendedVisibility.Collapsed;
            Tree.Items.Add(RootItem1);

            RootsServiceArea = new ServiceArea();
            RootsServiceArea.Type = ServiceArea.Types.Region;
            RootsServiceArea.Name = Localization.Localize(RootsServiceArea.Type.ToString() + "s");
            RootsServiceAreaRef = new ServiceAreaRef();
            RootsServiceAreaRef.Data = RootsServiceArea;
            RootItem1 = new XamTreeItem();
            ServiceAreaTreeItem1 = new ServiceAreaTreeItem();
            ServiceAreaTreeItem1.Ref = RootsServiceAreaRef;
            ServiceAreaTreeItem1.Item = RootItem1;
            RootItem1.Header = ServiceAreaTreeItem1;
            RootItem1.CheckBoxVisibility = ExtendedVisibility.Collapsed;
            Tree.Items.Add(RootItem1);

            LoadAreas();
        }

        void LoadAreas()
        {
            // The progress page stays up until the tree is built or an error is shown; each retry
            // ends it before it calls LoadAreas, which begins it again.
            ProgressPage.BeginLoading(this, Localization.Localize("LoadingServiceAreas"));

            GetEntitiesRequest Request = new GetEntitiesRequest();
            Request.APIKey = StorageCache.Current.APIKey;
            Request.ExceptionsPanel = LayoutRoot;
            Request.Kind = new CALTADEX.Data.ServiceAreaRef();
            Request.Send(delegate(GetEntitiesResponse Response, Exception Ex)
            {
                // The response is handled on the page's dispatcher before it touches the UI.
                Dispatcher.BeginInvoke(delegate()
                {
                    if (Ex != null)
                    {
                        // The retry action ends the current loading state and restarts the whole
                        // load.
                        Desktop.ShowException(this, Ex, delegate() { ProgressPage.EndLoading(this); LoadAreas(); });
                        return;
                    }

                    List<string> Errs = new List<string>();

                    List<ServiceAreaRef> Refs = new List<ServiceAreaRef>();
                    // Each returned entity is cast to ServiceAreaRef, matching the requested Kind;
                    // any other type throws here.
                    foreach (GetEntitiesResponse.EntityData Data in Response.Records)
                        Refs.Add((ServiceAreaRef)Data.Entity);

                    // Precaching loads the areas before the tree uses them and reports progress as
                    // Progress of Total; its result callback is moved onto the UI dispatcher
                    // again.
                    StorageCache.Current.PreCache(Refs, Errs, LayoutRoot, delegate(Exception PreCacheException)
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(delegate()
                        {
                            if (PreCacheException != null)
                            {
                                Desktop.ShowException(this, PreCacheException, delegate() { ProgressPage.EndLoading(this); LoadAreas(); });
                                return;
                            }
                            BuildTree(Refs);
                            ProgressPage.EndLoading(this);
                        });
                    },
                    delegate(int Progress, int Total)
                    {
                        ProgressPage.SetProgress(this, Localization.Localize("ServiceAreas"), Localization.Localize("From"), Progress, Total);
                    });
                });
            });
        }

        void BuildTree(List<ServiceAreaRef> Refs)
        {
            // Maps each parent reference to its direct children, so nesting needs no rescans of
            // the list; key matching relies on HierarchicalEntityRef equality.
            Dictionary<HierarchicalEntityRef, List<ServiceAreaRef>> Childs = new Dictionary<HierarchicalEntityRef, List<ServiceAreaRef>>();

            foreach (ServiceAreaRef Ref in Refs)
            {
                List<ServiceAreaRef> CL = null;
                if (!Childs.TryGetValue(Ref.Parent, out CL))
                {
                    CL = new List<ServiceAreaRef>();
                    Childs.Add(Ref.Parent, CL);
                }
                CL.Add(Ref);
            }

            // For each fixed root, the top-level areas are those filed under a new empty reference
            // as parent and filtered to the root's type. Their descendants are attached by parent
            // alone, whatever their type. For example, a country with an empty parent goes under
            // the countries root, and a region whose parent is that country goes under the country
            // node.
            foreach (object Item in Tree.Items)
            {
                ServiceArea.Types Type = ((Item as XamTreeItem).Header as ServiceAreaTreeItem).Ref.Type;
                ServiceAreaRef Root = new ServiceAreaRef();
                List<ServiceAreaRef> RootChilds = null;
                // When no area is filed under the empty parent, the method returns before any root
                // gets children.
                if (!Childs.TryGetValue(Root, out RootChilds))
                    return;

                foreach (ServiceAreaRef Ref in RootChilds)
                {
                    if (Ref.Type != Type)
                        continue;
                    // The root is expanded once it receives at least one child.
                    MakeChilds(Ref, Item as XamTreeItem, Childs);
                    (Item as XamTreeItem).IsExpanded = true;
                }
             }
        }

        /// <summary>
        /// Adds a node for Ref under ParentItem, then recurses into Ref's children from the map; an
        /// area with no entry becomes a leaf.
        /// </summary>
        void MakeChilds(ServiceAreaRef Ref, XamTreeItem ParentItem, Dictionary<HierarchicalEntityRef, List<ServiceAreaRef>> Childs)
        {
            XamTreeItem Item = new XamTreeItem();
            ServiceAreaTreeItem ServiceAreaTreeItem1 = new ServiceAreaTreeItem();
            ServiceAreaTreeItem1.Ref = Ref;
            ServiceAreaTreeItem1.Item = Item;
            Item.Header = ServiceAreaTreeItem1;
            ParentItem.Items.Add(Item);

            List<ServiceAreaRef> CL = null;
            if (!Childs.TryGetValue(Ref, out CL))
                return;

            foreach (ServiceAreaRef CRef in CL)
            {
                MakeChilds(CRef, Item, Childs);
            }
            
        }

        void MakeItems(ItemCollection Items, ServiceAreaRef PRef, int Level)
        {
            if (Level == 4) return;

            for (int i = 0; i < 4; i++)
            {
                ServiceArea ServiceArea = new ServiceArea();
                if (PRef == null)
                {
                    ServiceArea.Name = "NNN" + i.ToString();
                }
                else
                {
                    ServiceArea.Name = PRef.Name + " CH " + i.ToString();
                }

                ServiceAreaRef ServiceAreaRef = new ServiceAreaRef();
                ServiceAreaRef.Data = ServiceArea;
                XamTreeItem Item = new XamTreeItem();
                ServiceAreaTreeItem ServiceAreaTreeItem1 = new ServiceAreaTreeItem();
                ServiceAreaTreeItem1.Ref = ServiceAreaRef;
                ServiceAreaTreeItem1.Item = Item;
                Item.Header = ServiceAreaTreeItem1;
                Items.Add(Item);

                MakeItems(Item.Items, ServiceAreaRef, Level + 1);
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Every editor is hidden first, so at most one editor shows after this runs.
        /// </summary>
        public void RefreshEditors()
        {
            foreach (UIElement E in Pages.Children)
                E.Visibility = Visibility.Collapsed;

            if (Tree.ActiveItem == null)
            {
                Map.Visibility = Visibility.Visible;
                return;
            }

            ServiceAreaRef Ref = ((Tree.ActiveItem as XamTreeItem).Header as ServiceAreaTreeItem).Ref;
            // An empty reference falls back to the map, the same as when no item is active.
            if (Ref.IsEmpty)
            {
                Map.Visibility = Visibility.Visible;
                return;
            }

            // Editors are created on first selection and cached on the reference, so switching
            // back shows the same editor instance.
            ServiceAreaEditor Editor = Ref.TagEditor as ServiceAreaEditor;
            if (Editor == null)
            {
                // The area data is created and validation is prepared before the editor is added
                // to Pages.
                Ref.CreateData();
                Editor = new ServiceAreaEditor();
                Editor.DataContext = Ref;
                Ref.PrepareValidation();
                Ref.TagEditor = Editor;
                Pages.Children.Add(Editor);
            }
            Editor.Visibility = Visibility.Visible;
        }

        private void Tree_ActiveItemChanged_1(object sender, EventArgs e)
        {
            RefreshEditors();
        }

    }
}
