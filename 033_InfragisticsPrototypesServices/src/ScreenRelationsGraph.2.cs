namespace Infragistics.Prototypes.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Visitors;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Views.Data.Commands;

    /// <summary>
    /// Represents a screen-to-screen link between screen (project screens)
    /// </summary>
    public class ScreenRelationsGraph
    {
        #region Fields

        /// <summary>
        /// Keyed by screen file; each value is the screen's content, which is searched for
        /// navigation commands.
        /// </summary>
        private Dictionary<File, DataObject> _screens;
        /// <summary>
        /// Edges run from a screen's DocRef to the DocRef it navigates to; Root is where
        /// reachability starts.
        /// </summary>
        private Graph<DocRef> _graph;
        #endregion
        #region Initialize

        /// <summary>
        /// Initialize a new instance
        /// </summary>
        /// <param name="screens">Given screens</param>
        /// <param name="homeScreen">Optional screen root</param>
        public ScreenRelationsGraph(Dictionary<File, DataObject> screens, DocRef homeScreen = null)
        {
            this.LoadGraph(screens, homeScreen);
        }

        #endregion

        #region Public Properties

        #region SharedScreens

        /// <summary>
        /// Gets all shared screens
        /// </summary>
        public IEnumerable<DataObject> SharedScreens
        {
            get
            {
                return this._screens.Values;
            }
        }

        #endregion

        #endregion

        #region Methods
        
        #region [Public] GetSharedContent

        /// <summary>
        /// Gets the shared content according with given doc ref as argument
        /// </summary>
        /// <param name="file">The file to get corresponding shared content</param>
        /// <returns>The shared content file; otherwise, null.</returns>
        public DataObject GetSharedContent(File file)
        {
            DataObject so;

            if (this._screens.TryGetValue(file, out so))
            {
                return so;
            }

            return null;
        }

        #endregion

        #region [Public] GetReachableScreens
        
        /// <summary>
        /// Gets the reachable screens 
        /// </summary>
        /// <param name="newHomeScreen">
        /// If not null, ignores current home screen and replace it.
        /// </param>
        /// <returns>
        /// The screens reachabled from current given source with argument or not.
        /// </returns>
        public List<DocRef> GetReachableScreens(DocRef newHomeScreen = null)
        {
            // Replace new home screen
            if (newHomeScreen != null)
            {
                // The new home screen is stored as the root, so later calls without an argument
                // also start from it.
                this._graph.Root = newHomeScreen;
            }

            return this.GetReachableScreens(new List<DocRef>(), this._graph.Root);
        }

        #endregion

        #endregion


        #region Non-Public Methods

        #region [Private] GetReachableScreens

        /// <summary>
        /// Gets the reachable screens
        /// </summary>
        /// <param name="visitedScreens">Current visited screens</param>
        /// <param name="startPoint">The start point</param>
        /// <returns>
        /// List of reachable screens.
        /// </returns>
        private List<DocRef> GetReachableScreens(List<DocRef> visitedScreens, DocRef startPoint)
        {
            // Depth-first walk. The visited check stops cycles, and it also makes duplicate edges
            // harmless. Example: with edges A→B, B→A and B→C, starting at A gives [A, B, C]. A
            // screen with no path from the start is never listed.
            if (visitedScreens.Contains(startPoint))
            {
                return visitedScreens;
            }

            visitedScreens.Add(startPoint);

            var relations = from t in this._graph.Relations where t.Item1 == startPoint select t.Item2;

            foreach (var screen in relations)
            {
                this.GetReachableScreens(visitedScreens, screen);
            }


            return visitedScreens;
        }

        #endregion

        #region [Private] LoadGraph

        /// <summary>
        /// Loads the graph.
        /// </summary>
        /// <param name="screens">Set of screens.</param>
        /// <param name="homeScreen">The home screen.</param>
        private void LoadGraph(Dictionary<File, DataObject> screens, DocRef homeScreen)
        {
            this._graph = new Graph<DocRef> { Root = homeScreen };
            this._screens = screens;

            // Holds the DocRef of every screen in the dictionary. Only navigation targets found in
            // this set become edges, so links to screens outside the given set are dropped.
            var visitedScreens = new HashSet<DocRef>(from k in screens.Keys select k.Content);
            foreach (var screen in screens)
            {
                // Selects every object in the screen's content that has the navigation target
                // property set, and treats each one as a CommandNavigate.
                var commandNavigations = from CommandNavigate c in screen.Value.Filter((o, p, v) => p == CommandNavigate.ScreenProperty, (o, p, v) => o) select c;

                foreach (var commandNavigate in commandNavigations)
                {
                    // A command with no target screen adds no edge. A screen that links to the
                    // same target twice adds two equal edges.
                    if (commandNavigate.Screen != null && visitedScreens.Contains(commandNavigate.Screen))
                    {
                        this._graph.Relations.Add(new Tuple<DocRef, DocRef>(screen.Key.Content, commandNavigate.Screen));
                    }
                }
            }
        }

        #endregion

        #endregion

        private class Graph<T>
        {
            private readonly List<Tuple<T, T>> _relations;


            public Graph()
            {
                this._relations = new List<Tuple<T, T>>();
            }


            public T Root { get; set; }


            public List<Tuple<T, T>> Relations
            {
                get
                {
                    return this._relations;
                }
            }
        }
    }
}
