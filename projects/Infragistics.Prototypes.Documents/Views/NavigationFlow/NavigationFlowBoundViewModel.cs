/*
 * Builds and lays out a navigation flow diagram of every screen file in the active project.
 * InitializeFlow opens each file asynchronously, and when the last open callback finishes,
 * PerformLayout either refreshes visibility or rebuilds the screens, connectors, roots and layout
 * groups. LayoutFlow then runs the graph layout processor, whose completion callback packs the
 * multi-screen groups into a square area and lays out single screens in a grid below them. It then
 * animates the screens to their places and, when the animation ends, routes the connectors and
 * adds the group borders. _layoutGroups, _layoutProcessor, _disconnectedScreensGroup and
 * _currentScale are shared across these steps and only make sense in that order.
 */
namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Windows;

    // Silverlight
    using Controls;
    using Documents.Controls;
    using Documents.Views.ToolBars.States;
    using Extensions;
    using Extensions.Commands;
    using Model;
    using Model.Views;
    using GraphSharp;
    using RectanglePacking;
    using Services;
    using System.Windows.Controls;
    using System.Reactive.Joins;
    using System.Linq;
    using Model.Flows;
    using Infragistics.Models.Data;
    using global::QuikGraph;
    using global::GraphSharp.Algorithms.Layout.Simple.Tree;
    using global::GraphSharp.Algorithms.Layout;
    using Model.Files;
    using Model.Ide;


    #endregion

    /// <summary>
    /// The ScreenNavigationFlow view model class.
    /// </summary>
    public class NavigationFlowBoundViewModel : NavigationFlowViewModel, IGraph, IFlowLayout, IContentElement
    {
        /// <summary>
        /// Matched with an ordinal EndsWith against each project file's Extension to choose which
        /// files become screens in InitializeFlow.
        /// </summary>
        private const string ScreenExtension = ".screen";
        /// <summary>
        /// Inset of each group border from its packed corner, on every side. GetGroupBounds pads
        /// each group's right and bottom by four times this value, which leaves room for the border
        /// and its spacing.
        /// </summary>
        private const int GroupLayoutMargin = 30;

        private readonly IList<INode> _rootItems;
        /// <summary>
        /// Clones of the screens taken at the last full rebuild. GraphEquivalent compares against
        /// them to decide whether a reload can just refresh visibility.
        /// </summary>
        private readonly List<ScreenViewModel> _originalGraph;
        /// <summary>
        /// Lists of flow items that are laid out together. PerformLayout rebuilds these lists,
        /// LayoutFlow reorders them, and PackDisconnectedScreens removes the single-item lists.
        /// </summary>
        private List<List<INavigationFlowItem>> _layoutGroups;
        /// <summary>
        /// Scale taken from the first view loaded, fixed while it is still zero. Every screen
        /// thumbnail is then loaded with this one scale, and GetMaximumZoom reads it too.
        /// </summary>
        private double _firstViewRatio;
        private int _firstViewWidth;
        private int _firstViewHeight;
        /// <summary>
        /// Zoom last applied by Relayout. It is reused when positioning screens, borders and
        /// connectors after layout.
        /// </summary>
        private double _currentScale = 1d;
        private GraphSharpAlgorithmProcessor _layoutProcessor;
        /// <summary>
        /// The single screens laid out in a grid below the packed groups. It is null until the
        /// first packing after a rebuild, and PerformLayout resets it to null so the grid is
        /// rebuilt.
        /// </summary>
        private List<INavigationFlowItem> _disconnectedScreensGroup;


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationFlowBoundViewModel"/> class.
        /// </summary>
        public NavigationFlowBoundViewModel()
        {
            _originalGraph = new List<ScreenViewModel>();
            _rootItems = new List<INode>();
            _layoutGroups = new List<List<INavigationFlowItem>>();
            // Tree layout that gives the first placement of nodes, with 50 between siblings and
            // 100 between levels.
            Layout = new NavigationFlowCenteredAlignedLayout
            {
                StateHorizontalSpacing = 50,
                StateVerticalSpacing = 100
            };

            // Double-clicking a screen opens it for editing only when it has no error; clicks on
            // other data contexts are ignored.
            ScreenDoubleClicked += new DelegateCommand<ScreenSelectedEventArgs>((args) => { var screen = args.DataContext as ScreenViewModel; if (screen != null && screen.ErrorKind == ErrorKind.None) { OnEditState(screen); } });
            ShowTargetDetail = new DelegateCommand<ScreenViewModel>(this.SetTargetDetail);
            ClearTargetDetail = new DelegateCommand(this.OnClearTargetDetail);
        }

        #endregion
        private Project _project;
        private ScreenViewModel _hoveredScreen;

        /// <summary>
        /// Gets the default center.
        /// </summary>
        public Point DefaultCenter
        {
            get
            {
                // With no items there are no bounds to measure, so the origin is returned.
                if (Items.Any() == false)
                {
                    return new Point(0, 0);
                }

                var bounds = Bounds;

                // Centre of the current Bounds rectangle.
                return new Point(bounds.Left + (Bounds.Width / 2), Bounds.Top + (Bounds.Height / 2));
            }
        }

        #region IParams Members

        /// <summary>
        /// Gets or sets the width of the arrow.
        /// </summary>
        /// <value>The width of the arrow.</value>
        public int SharedConnectorPointerWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the thickness of the connector.
        /// </summary>
        /// <value>The thickness of the connector.</value>
        public int ConnectorThickness
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the thickness of the connector when selected.
        /// </summary>
        /// <value>
        /// The thickness of the connector when selected.
        /// </value>
        public int SelectedThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the thickness of the target.
        /// </summary>
        /// <value>The thickness of the target.</value>
        public int TargetThickness
        {
            get;
            set;
        }
        #endregion
        #region IGraph Members

        public IGraphLayout Layout
        {
            get;
            set;
        }
       

        /// <summary>
        /// Gets the root items.
        /// </summary>
        /// <value>The root items.</value>
        public IEnumerable<INode> RootItems
        {
            get { return _rootItems; }
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Issues a SteadyFlow command.
        /// </summary>
        public void DrawFlow(IEnumerable<File> selectedViews, bool reload = false)
        {
            // When items already exist and no reload is asked for, only visibility is recomputed.
            // Otherwise every screen file is reopened and the whole flow is rebuilt.
            if (Items.Count > 0 && !reload)
            {
                RefreshFlow(selectedViews);
            }
            else
            {
                InitializeFlow(selectedViews);
            }
            this.NotifyContentChanged();
        }

        public void InitializeViews(IEnumerable<File> currentFiles)
        {
            // Goes straight to a full rebuild and, unlike DrawFlow, raises no content-changed
            // notification.
            this.InitializeFlow(currentFiles);
        }

        public void UpdateShowTooltTip(bool showToolTip)
        {

        }

        #endregion
        
        #region IFlowLayout implementation

        void IFlowLayout.ReapplyParameters()
        {
            // Calls Update on every connector and leaves screens and borders untouched.
            var connectors = Items.OfType<Connector>();
            foreach (var connector in connectors)
            {
                connector.Update();
            }
        }

        /// <summary>
        /// Zooms every item and adjusts translatePosition so the view stays anchored on the target
        /// nearest to it. For example, if that target's centre moves from (100,100) to (200,200)
        /// after zooming, translatePosition is shifted by the offset between those two centres.
        /// </summary>
        public void Relayout(double scale, ref Point translatePosition)
        {
            // An empty flow has no target to anchor on, so nothing is zoomed and translatePosition
            // is left unchanged.
            if(this.Items.Any() == false)
            {
                return;
            }

            var currentTarget = GetClosestTarget(translatePosition);
            // The bounds are captured before zooming so they can be compared with the bounds after
            // zooming.
            var targetOldBounds = currentTarget.Bounds;
            foreach (var navigationFlowItem in Items)
            {
                navigationFlowItem.Zoom(scale);
            }
            _currentScale = scale;

            var currentTargetBounds = currentTarget.Bounds;
            translatePosition = translatePosition.MoveBy(Infragistics.Prototypes.RectExtensions.GetCenterPosition(targetOldBounds).GetDelta(Infragistics.Prototypes.RectExtensions.GetCenterPosition(currentTargetBounds)));

            this.NotifyContentChanged();
        }

        /// <summary>
        /// Returns a zoom percentage at which the first view's height or width fills the viewport,
        /// less a 50-pixel margin. For example, a viewport of 1050×550 has a ratio near 1.91. If
        /// _firstViewRatio is smaller, a first view 1000 tall gives 100×(550−50)/1000 = 50.
        /// </summary>
        public int GetMaximumZoom(double viewportRealWidth, double viewportRealHeight)
        {
            var viewportRatio = viewportRealWidth / viewportRealHeight;
            if (_firstViewRatio < viewportRatio) //this means that the zoom will be controlled by the Height of the screens
            {
                return (int)(100 * (viewportRealHeight - 50) / _firstViewHeight);
            }

            return (int)(100 * (viewportRealWidth - 50) / _firstViewWidth);
        }

        #endregion

        protected override void OnBind()
        {
            // Binding is passed on to every item so each one attaches its own handlers.
            foreach (var item in Items)
            {
                item.Bind();
            }
        }

        protected override void OnUnbind()
        {
            foreach (var item in Items)
            {
                item.Unbind();
            }
        }

        private void OnClearTargetDetail()
        {            
            _hoveredScreen = null;
            // Clears the highlight on every connector, not only on the connectors of the screen
            // that was hovered.
            Items.OfType<Connector>().ForEach(c => c.HighlightKind = HighlightKind.None);
        }

        /// <summary>
        /// Marks every connector of the given screen as a Source highlight and remembers that
        /// screen as hovered. The argument has to be non-null because its Connectors are read at
        /// once.
        /// </summary>
        private void SetTargetDetail(ScreenViewModel obj)
        {
            _hoveredScreen = obj;
            foreach (var connector in _hoveredScreen.Connectors)
            {
                connector.HighlightKind = HighlightKind.Source;
            }
        }

        private void OnEditState(ScreenViewModel screen)
        {
			// The screen is opened and activated, and the result passed to the callback is
			// ignored.
			this.Services.OpenAndActivate(screen.Screen, result=>
			{

			});
			}


        /// <summary>
        /// Linear scan for the target whose bounds centre lies nearest to the point. On a tie the
        /// earlier target wins, and it returns null when there are no targets.
        /// </summary>
        private TargetViewModel GetClosestTarget(Point point)
        {
            var closestTarget = Items.OfType<TargetViewModel>().FirstOrDefault();
            var smallestDistance = double.MaxValue;

            foreach (var targetViewModel in Items.OfType<TargetViewModel>())
            {
                var distance = targetViewModel.Bounds.GetCenterPosition().GetDistance(point);
                if (distance < smallestDistance)
                {
                    closestTarget = targetViewModel;
                    smallestDistance = distance;
                }
            }

            return closestTarget;
        }


        /// <summary>
        /// Lays out the flow. Each screenflow sources will be layed out in previously calculated positions.
        /// </summary>
        private void LayoutFlow(IEnumerable<File> selectedViews)
        {
            // The tree layout and back-connector pruning run only when there are root nodes. The
            // layout processor below runs in every case.
            if (_rootItems.Any())
            {
                Layout.Layout(this);

                // This detach all the back connectors to ease the complexity of the layout.
                List<Connector> backConnectors = new List<Connector>();
                // Back connectors are taken out of their source screen and their layout group, so
                // the layout sees no edges that point back. Every connector, removed or not, is
                // updated against its new position.
                foreach (var connector in Items.OfType<Connector>())
                {
                    if (connector.IsBackConnector())
                    {
                        backConnectors.Add(connector);
                        connector.SourceScreen.Connectors.Remove(connector);
                        _layoutGroups.First(g => g.Contains(connector)).Remove(connector);
                    }
                    connector.Update();
                }

                // Back connectors are removed from Items only after the loop, because Items is
                // being enumerated inside it.
                backConnectors.ForEach(c => Items.Remove(c));


                // This forces the root nodes to be first in their layout group so that the internal layout process does not rebuild them.
                foreach (INode rootNode in _rootItems)
                {
                    foreach (List<INavigationFlowItem> layoutGroup in _layoutGroups)
                    {
                        if (layoutGroup.Contains((INavigationFlowItem)rootNode))
                        {
                            layoutGroup.Remove((INavigationFlowItem)rootNode);
                            layoutGroup.Insert(0, (INavigationFlowItem)rootNode);
                        }
                    }
                }
            }

           
            // A new processor is built over the current groups on every layout.
            // PackGroupsAndAnimate reads its FinalPositions once Compute calls back.
            this._layoutProcessor = new GraphSharpAlgorithmProcessor(this._layoutGroups);
            
            _layoutProcessor.Compute(() => PackGroupsAndAnimate(selectedViews));
        }
        

        private void PackGroupsAndAnimate(IEnumerable<File> selectedViews)
        {
            // The selected files are turned into a list once, because each screen's visibility
            // check queries them again.
            selectedViews = selectedViews.ToList();
            var finalRectangleSize = new Size(0, 0);
            var finalPositions = _layoutProcessor.FinalPositions;
            List<LayoutGroupBorder> borders = new List<LayoutGroupBorder>();
            Dictionary<List<INavigationFlowItem>, Point> packedGroupCorners = new Dictionary<List<INavigationFlowItem>, Point>(); 
            var groupAreas= new Dictionary<List<INavigationFlowItem>, Rect>();
            // Multi-screen groups are packed only when the processor produced positions. Otherwise
            // only the single-screen grid is built.
            if (_layoutProcessor.FinalPositions.Any())
            {
                // This packs the groups and updates each group's area and each screen's position.
                packedGroupCorners = PackGroups(out finalRectangleSize);
                groupAreas = GetGroupAreas(finalPositions);
                // The single screens are extracted and placed in a grid once per rebuild. Because
                // this removes the single-item groups from _layoutGroups, the loop below only
                // visits the packed multi-screen groups.
                if (_disconnectedScreensGroup == null)
                {
                    _disconnectedScreensGroup = PackDisconnectedScreens(finalRectangleSize);
                }
                foreach (List<INavigationFlowItem> group in _layoutGroups)
                {
                    var corner = packedGroupCorners[group];
                    // The shift moves the group's top-left from its layout coordinates onto its
                    // packed corner, plus 60. For example, a corner X of 0 and a group Left of 40
                    // give dx = 0 − 40 + 60 = 20.
                    var dx = (int)(corner.X - groupAreas[group].Left + 60);
                    var dy = (int)(corner.Y - groupAreas[group].Top + 60);
                    var addBorder = false;
                    // Each vertex is zoomed to the current scale, shifted by the group offset, and
                    // shown only if its file is among the selected views.
                    for (int i = 0; i < finalPositions[group].Count; i++)
                    {
                        var auxPair = finalPositions[group].ElementAt(i);
                        auxPair.Key.Screen.Zoom(_currentScale);
                        finalPositions[group][auxPair.Key] = new Point(auxPair.Value.X + dx, auxPair.Value.Y + dy);
                        auxPair.Key.Screen.IsVisible = selectedViews.Any(v => v.FullName == auxPair.Key.Screen.Screen.FullName);
                        addBorder = addBorder || auxPair.Key.Screen.IsVisible;
                    }
                    // A border is drawn only around a group with at least one visible screen. Take
                    // a group whose screens span 200 wide: its area is 200 + 120 = 320. The border
                    // starts 30 past the corner and is 260 wide, while the screens run from
                    // corner+60 to corner+260, so there are 30 pixels of padding on each side.
                    if (addBorder)
                    {
                        borders.Add(new LayoutGroupBorder(_currentScale)
                        {
                            X = (int)packedGroupCorners[group].X + GroupLayoutMargin,
                            Y = (int)packedGroupCorners[group].Y + GroupLayoutMargin,
                            Width = (int)groupAreas[group].Width - GroupLayoutMargin * 2,
                            Height = (int)groupAreas[group].Height - GroupLayoutMargin * 2
                        });
                    }
                }
            }
            else if (_disconnectedScreensGroup == null)
            {
                _disconnectedScreensGroup = PackDisconnectedScreens(finalRectangleSize);
            }
            // A fresh position map is added for the single-screen grid so the animation moves
            // those screens as well.
            finalPositions[_disconnectedScreensGroup] = new Dictionary<PocVertex, Point>();
            
            if (_disconnectedScreensGroup.Any())
            {
                // The grid starts below the lowest packed group, measured from each group's corner
                // plus its area height. It starts at 0 when nothing was packed, and the screens
                // sit 60 further down.
                var yOffset = packedGroupCorners.Any() ? packedGroupCorners.Max(pair => (pair.Value.Y + groupAreas[pair.Key].Height)) : 0;
                var yMargin = yOffset + 60;
                var addBorder = false;
                foreach (var navigationFlowItem in _disconnectedScreensGroup)
                {
                    var vertex = (ScreenViewModel)navigationFlowItem;
                    // Each single screen gets a new vertex at its grid position, shifted 60 to the
                    // right and yMargin down.
                    finalPositions[_disconnectedScreensGroup][new PocVertex(vertex.Screen, vertex)] = new Point(vertex.X + (GroupLayoutMargin * 2), vertex.Y + yMargin);
                    vertex.IsVisible = selectedViews.Any(v => v.FullName == vertex.Screen.FullName);
                    addBorder = addBorder || vertex.IsVisible;
                }

                if (addBorder)
                {
                    // The border spans the grid's padded bounds and is inset by the margin, the
                    // same way group borders are.
                    Rect groupBounds = GetGroupBounds(finalPositions[_disconnectedScreensGroup]);
                    borders.Add(new LayoutGroupBorder(_currentScale)
                    {
                        X = GroupLayoutMargin,
                        Y = (int)(yOffset + GroupLayoutMargin),
                        Width = (int)groupBounds.Width - GroupLayoutMargin * 2,
                        Height = (int)groupBounds.Height - GroupLayoutMargin * 2
                    });
                }
            }
            
            // One animation covers the positions of every group, including the single-screen grid.
            var animation = new PositionAnimationManager(finalPositions.Values.ToList());


            // With no visible screen there are no borders, so Bounds is not updated and no
            // animation runs.
            if (borders.Any())
            {
                this.Bounds = GetNewBounds(borders);
                animation.Animate(1, () => OnAnimationFinished(borders));
            }
        }

        private List<INavigationFlowItem> PackDisconnectedScreens(Size finalRectangleSize)
        {
            // Groups with exactly one item count as disconnected. They are removed from
            // _layoutGroups and their items are laid out here instead.
            var disconnectedGroups = _layoutGroups.Where(g => g.Count == 1).ToList();
            disconnectedGroups.ForEach(g => _layoutGroups.Remove(g));
            var disconnectedScreens = new List<INavigationFlowItem>(disconnectedGroups.Select(g => g.First()));
            if (disconnectedScreens.Count == 0)
            {
                return disconnectedScreens;
            }

            // The grid has ceil(√n) columns, and the first screen's size plus 100 of spacing sets
            // the cell size.
            var cantPerRow = GetCantItemsPerRow(disconnectedScreens.Count);
            var xPos = 0;
            var yPos = 0;
            // The available width grows to fit at least one full row. For example, 5 screens give
            // 3 per row, and a 260-wide screen needs 3×360 = 1080.
            if (finalRectangleSize.Width < cantPerRow * (disconnectedScreens.First().Width + 100) )
            {
                finalRectangleSize = new Size(cantPerRow * (disconnectedScreens.First().Width + 100), cantPerRow * (disconnectedScreens.First().Height + 100));
            }
            foreach (INavigationFlowItem screen in disconnectedScreens)
            {
                screen.X = xPos;
                screen.Y = yPos;
                xPos += screen.Width + 100;
                // The row wraps when the next screen would pass the width. At 1080, screens go at
                // x = 0, 360 and 720, then 1080+260 > 1080, so the fourth starts a new row.
                if (xPos + screen.Width > finalRectangleSize.Width)
                {
                    xPos = 0;
                    yPos += screen.Height + 100;
                }
            }

            
            return disconnectedScreens;
        }

        /// <summary>
        /// Returns the smallest n with n×n ≥ count, for example 4 for 10. For a count of 0 or 1 it
        /// returns 1.
        /// </summary>
        private int GetCantItemsPerRow(int count)
        {
            int perRow = 1;
            while (perRow * perRow < count)
            {
                perRow++;
            }
            return perRow;
        }

        /// <summary>
        /// Once the screens have moved to their places, the connectors are routed between them and
        /// the group borders around them are shown.
        /// </summary>
        private void OnAnimationFinished(List<LayoutGroupBorder> borders)
        {
            // Connectors are routed only after the screens have reached their final places, so
            // they join the screens' settled positions at the current scale.
            Items.OfType<Connector>().ToList().ForEach(c => NavigationFlowCenteredAlignedLayout.Layout(c, _currentScale));
            borders.ForEach(Items.Add);
        }

        private Rect GetNewBounds(List<LayoutGroupBorder> borders)
        {
            // The new bounds are the union of all border rectangles. Min and Max need at least one
            // border, and the caller checks for that.
            int xMin = borders.Min(b => b.X);
            int yMin = borders.Min(b => b.Y);
            int xMax = borders.Max(b => b.EndX);
            int yMax = borders.Max(b => b.EndY);
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        /// <summary>
        /// Packs the groups.
        /// </summary>
        private Dictionary<List<INavigationFlowItem>, Point> PackGroups(out Size finalRectangleSize)
        {
            // Only groups with more than one item are packed. Single screens go into the separate
            // grid.
            var groupsToPack = _layoutProcessor.FinalPositions.Where(pair => pair.Key.Count > 1);
            var groupAreas = GetGroupAreas(groupsToPack);


            // The square to pack into starts from the side returned by GetPackerArea.
            var PackerArea = GetPackerArea(groupAreas);
            bool packNotAccomplished = true;
            double zoomOut = 1;
            Dictionary<List<INavigationFlowItem>, Point> packedGroups = new Dictionary<List<INavigationFlowItem>, Point>();
            finalRectangleSize = new Size(PackerArea.X, PackerArea.Y);
            // Packing is retried until every group fits. The first attempt uses the estimated size
            // unchanged, and each OutOfSpaceException makes the next attempt 1.2 times larger per
            // side, for example 1000, then 1200, then 1440.
            while (packNotAccomplished)
            {
                try
                {
                    // Existing group borders are removed from Items on every attempt, because the
                    // borders are recreated after packing.
                    Items.OfType<LayoutGroupBorder>().ToList().ForEach(l => Items.Remove(l));

                    finalRectangleSize = new Size(finalRectangleSize.Width * zoomOut, finalRectangleSize.Height * zoomOut);
                    CygonRectanglePacker packer = new CygonRectanglePacker((int)finalRectangleSize.Width, (int)finalRectangleSize.Height);

                    //Pack the big group rectangles, each one known its position (X,Y)



                    foreach (var group in _layoutGroups.Where(g => g.Count > 1))
                    {
                        var groupArea = groupAreas[group];

                        // The packer returns each group's top-left corner in the packing area and
                        // throws OutOfSpaceException when the rectangle no longer fits.
                        Point position = packer.Pack((int)groupArea.Width, (int)groupArea.Height);
                        packedGroups[group] = position;
                    }

                    packNotAccomplished = false;
                }
                catch (OutOfSpaceException)
                {
                    packNotAccomplished = true;
                    zoomOut = 1.2;
                }

            }
            // The out size is the area of the attempt that succeeded, and PackDisconnectedScreens
            // uses it as the grid width.
            return packedGroups;
        }

        private Dictionary<List<INavigationFlowItem>, Rect> GetGroupAreas(IEnumerable<KeyValuePair<List<INavigationFlowItem>, IDictionary<PocVertex, Point>>> finalPositions)
        {
            Dictionary<List<INavigationFlowItem>, Rect> dictionary = new Dictionary<List<INavigationFlowItem>, Rect>();
            foreach (var group in finalPositions)
            {
                // The area of each group is the padded bounds of its vertex positions.
                dictionary[group.Key] = GetGroupBounds(group.Value);
            }
            return dictionary;
        }

        /// <summary>
        /// Returns a square whose side is the larger of √(total group area), the widest group and
        /// the tallest group. For example, groups of 400×300 and 200×500 give √220000 ≈ 469, which
        /// is raised to 500. With no groups the side is 0.
        /// </summary>
        private Point GetPackerArea(Dictionary<List<INavigationFlowItem>, Rect> groupAreas)
        {
            var maxWidth = groupAreas.Select(pair => pair.Value.Width).DefaultIfEmpty().Max();
            var maxHeigth = groupAreas.Select(pair => pair.Value.Height).DefaultIfEmpty().Max();
            var groupSum = groupAreas.Sum(pair => pair.Value.Height * pair.Value.Width);

            var currentWidthHeight = Math.Sqrt(groupSum);
            if (currentWidthHeight < maxWidth)
            {
                currentWidthHeight = maxWidth;
            }
            if (currentWidthHeight < maxHeigth)
            {
                currentWidthHeight = maxHeigth;
            }
            return new Point(currentWidthHeight, currentWidthHeight);
        }

        private Rect GetGroupBounds(IEnumerable<KeyValuePair<PocVertex, Point>> finalPositions)
        {
            // The min and max values start at the extremes so the first point sets all four. With
            // no points the result is not a usable rectangle.
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;   
            foreach (var point in finalPositions)
            {
                if (point.Value.X < minX)
                {
                    minX = (int)point.Value.X;
                }

                if (point.Value.Y < minY)
                {
                    minY = (int)point.Value.Y;
                }

                // The right and bottom edges include each screen's size, not just its position.
                if (point.Value.X + point.Key.Screen.Width > maxX)
                {
                    maxX = (int)(point.Value.X + point.Key.Screen.Width);
                }

                if (point.Value.Y + point.Key.Screen.Height > maxY)
                {
                    maxY = (int)(point.Value.Y + point.Key.Screen.Height);
                }
            }

            // Only the right and bottom are padded. For example, 260×217 screens at (0,0) and
            // (300,100) give a width of 560+120 = 680 and a height of 317+120 = 437.
            maxY += GroupLayoutMargin * 4;
            maxX += GroupLayoutMargin * 4;

            var groupBounds = new Rect(minX, minY, maxX - minX, maxY - minY);

            return groupBounds;
        }

        private void RefreshFlow(IEnumerable<File> selectedViews)
        {
            var borders = new List<LayoutGroupBorder>(Items.OfType<LayoutGroupBorder>());
            // Every border is hidden first. A border is shown again only if the centre of a
            // visible screen falls inside it.
            borders.ForEach(b => b.IsVisible = false);
            foreach (var navigationFlowItem in Items.OfType<ScreenViewModel>())
            {
                navigationFlowItem.IsVisible = selectedViews.Any(v => v.FullName == navigationFlowItem.Screen.FullName);
                LayoutGroupBorder border = borders.FirstOrDefault(b => b.GetBounds().Contains(navigationFlowItem.GetBounds().GetCenterPosition()));

                if (border != null && navigationFlowItem.IsVisible)
                {
                    border.IsVisible = true;
                }

                // Each screen's thumbnail is invalidated whether or not its visibility changed.
                navigationFlowItem.InvalidateThumbnail();
            }

            
            foreach (var connector in Items.OfType<Connector>())
            {
                // A connector is shown only when both of the screens it joins are visible.
                connector.IsVisible = connector.SourceScreen.IsVisible && connector.TargetScreen.IsVisible;
            }
        }

        private void InitializeFlow(IEnumerable<File> selectedViews)
        {
            // The project is cached on the first call and reused by later calls. Root detection,
            // by contrast, reads Services.ActiveProject every time.
            if (_project == null)
            {
                _project = this.Services.ActiveProject;
            }
            // Screen files are taken in order of creation time.
            var filesToLoad = _project.EnumerateFiles(f => f.Extension.EndsWith(ScreenExtension, StringComparison.Ordinal)).OrderBy(f => f.Created).ToList();
            var tempDictionary = new Dictionary<File, ScreenViewModel>();
            // A view model exists for every file before any open completes, so the load callbacks
            // can connect screens to any other screen.
            filesToLoad.ForEach(f => tempDictionary.Add(f, new ScreenViewModel(f,null) { Services = this.Services, Flow = this}));
            // Each callback removes its file, whether the open worked or not. The last callback to
            // finish starts PerformLayout. With no screen files no callback runs, and the existing
            // items stay as they are.
            var pendingFiles = new List<File>(filesToLoad);
            foreach (File file in filesToLoad)
            {
                // The loop variable is copied for the closure.
                var fileToLoad = file;
                this.Services.Open(file, result =>
                                                  {
                                                      if (result.Succeeded)
                                                      {
                                                          LoadView(fileToLoad, (Model.Views.View)result.Data, pendingFiles, selectedViews, tempDictionary);
                                                      }
                                                      else
                                                      {
                                                          // If the open fails, the content of a matching
                                                          // document that is already open is used instead,
                                                          // read as a Page.
                                                          var item = this.Services.EnvironmentServices.OpenDocuments.FirstOrDefault(i => i.File.FullName == fileToLoad.FullName);
                                                          if (item != null)
                                                          {
                                                              var page = (Model.Views.Page)item.Content;
                                                              LoadView(fileToLoad, page, pendingFiles, selectedViews, tempDictionary);
                                                          }
                                                          else
                                                          {
                                                              // A file that cannot be loaded either way is dropped
                                                              // from both the map and the pending list.
                                                              tempDictionary.Remove(fileToLoad);
			                                                  pendingFiles.Remove(fileToLoad);
                                                              if (!pendingFiles.Any())
                                                              {
                                                                  PerformLayout(selectedViews, tempDictionary);
                                                              }
                                                          }
                                                      }
                                                  });
            }
        }

        private void LoadView(File file, Model.Views.View view, List<File> pendingFiles, IEnumerable<File> selectedViews, Dictionary<File, ScreenViewModel> tempDictionary)
        {
            // The scale fits the longer side into 260 wide or 217 tall. For example, 1024×768
            // content gives 260/1024 ≈ 0.254.
            float ratio;
            if (view.Content.Width > view.Content.Height)
            {
                ratio = 260f / view.Content.Width;
            }
            else
            {
                ratio = 217f / view.Content.Height;
            }
            if (_firstViewRatio == 0)
            {
                _firstViewRatio = ratio;
                _firstViewWidth = view.Content.Width;
                _firstViewHeight = view.Content.Height;
            }
            // Every screen is loaded with the first view's scale rather than its own ratio, so all
            // thumbnails share one scale.
            NavigationFlowHelper.LoadScreen(file, view, tempDictionary, this._firstViewRatio);
            pendingFiles.Remove(file);
            if (!pendingFiles.Any())
            {
                PerformLayout(selectedViews, tempDictionary);
            }
        }

        private void PerformLayout(IEnumerable<File> selectedViews, Dictionary<File, ScreenViewModel> screens)
        {
            // If the screens match the last rebuild, only visibility is refreshed and positions
            // are kept.
            if (Items.Any() && GraphEquivalent(screens, _originalGraph))
            {
                this.RefreshFlow(selectedViews);
                return;
            }
            // Clones are stored so that later loads can be compared with this snapshot.
            _originalGraph.Clear();
            foreach (var screen in screens)
            {
                _originalGraph.Add(screen.Value.Clone());
            }

            // All layout state and items are reset and bindings are released before the screens
            // are loaded again.
            this._rootItems.Clear();
            this._layoutGroups.Clear();
            _disconnectedScreensGroup = null;
            this.Items.Clear();
            base.Unbind();
            screens.ForEach(oi => NavigationFlowHelper.LoadScreenFile(oi.Key, 
                oi.Value, screens, this));

            // Screens whose content source matches a project start screen become roots.
            var roots = screens.Keys.Where(f => this.Services.ActiveProject.StartScreens.Any(s => s.Source == f.Content.Source));

            roots.ToList().ForEach(f => this._rootItems.Add(screens[f]));
            // Screens that no connector points to also become roots, so every disconnected chain
            // has a starting node.
            var notRootItems = new List<ScreenViewModel>(Items.OfType<ScreenViewModel>());
            foreach (var connector in Items.OfType<Connector>())
            {
                notRootItems.Remove(connector.TargetScreen);
            }

            notRootItems.ForEach(_rootItems.Add);

            this._layoutGroups = NavigationFlowHelper.GetLayoutGroups(this.Items);

            this.LayoutFlow(selectedViews);
            // Bindings released above are restored only when the view model was bound before.
            if (IsBound)
            {
                Bind();
            }
        }

        private bool GraphEquivalent(Dictionary<File, ScreenViewModel> screens, List<ScreenViewModel> items)
        {
            // The graph has changed if a screen from the last rebuild is gone.
            if (items.Any(i => screens.Values.All(s => s.Screen.FullName != i.Screen.FullName)))
            {
                return false;
            }

            var rootScreens = screens.Keys.Where(f => this.Services.ActiveProject.StartScreens.Any(s => s.Source == f.Content.Source));
            // The graph has changed if a start screen is no longer among the roots, comparing
            // Content by reference.
            if (rootScreens.Any(r => this._rootItems.All(n => ((ScreenViewModel)n).Screen.Content != r.Content)))
            {
                return false;
            }

            // The graph has changed if any current screen is new or differs from its snapshot in
            // size, connector count or the set of targets its connectors reach.
            return screens.Values.Any(s =>
                                        {
                                            var existent = items.FirstOrDefault(sc => sc.Screen.FullName == s.Screen.FullName);
                                            if(existent == null)
                                            {
                                                return true;
                                            }
                                            return s.RealScreenSize.Width != existent.RealScreenSize.Width
                                                   || s.RealScreenSize.Height != existent.RealScreenSize.Height
                                                   || s.Connectors.Count != existent.Connectors.Count
                                                   || s.Connectors.Any(c => existent.Connectors.All(c2 => c2.TargetScreen.Screen.FullName != c.TargetScreen.Screen.FullName));
                                        }) == false;
        }
    }
}
