/*
 * Builds a directed graph of references between screens and screen parts. Load opens each given
 * file, caches its content, and collects the values of navigate-command screen properties and
 * screen-part template references. Targets found as files of the same project become edges and are
 * loaded recursively. Queries walk the stored (source, target) pairs, either one step or
 * transitively, and filter the results by file extension. Load must finish before the queries or
 * GetSharedContent return anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data.Visitors;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services
{
    public class ScreenRelationsGraph
    {
        private readonly IEnvironmentServices _services;
        private readonly IEnumerable<Model.Files.File> _files;
        /// <summary>
        /// Opened content per file; it also acts as the visited set that stops Load from recursing
        /// forever on cyclic references.
        /// </summary>
        private readonly Dictionary<Model.Files.File, Infragistics.Models.Data.DataObject> _screens;
        private readonly Graph<DocRef> _graph;

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ScreenRelationsGraph));

        public ScreenRelationsGraph(IEnvironmentServices services, IEnumerable<Model.Files.File> files)
        {
            _graph = new Graph<DocRef>();
            _screens = new Dictionary<Model.Files.File, Infragistics.Models.Data.DataObject>();
            _services = services;
            _files = files;
        }

        public IEnumerable<Model.Files.File> SelectedScreens
        {
            get { return _files; }
        }

        public Infragistics.Models.Data.DataObject GetSharedContent(Model.Files.File file)
        {
            Infragistics.Models.Data.DataObject content;
            return _screens.TryGetValue(file, out content) ? content : null;
        }

        /// <summary>
        /// The recursive walk puts the starting reference into its result set too, so a ".screen"
        /// source counts among its own reachable screens.
        /// </summary>
        public IEnumerable<DocRef> GetReachableScreens(DocRef screen)
        {
            return GetReferencedDocuments(screen, true).Where(v => v.Source.EndsWith(".screen"));
        }

        public IEnumerable<DocRef> GetReferencedScreenParts(DocRef screen, bool recurse)
        {
            return GetReferencedDocuments(screen, recurse).Where(v => v.Source.EndsWith(".screenpart"));
        }

        public async Task Load()
        {
            // Files are awaited one at a time, so the shared dictionary and edge list are never
            // changed by two loads at once.
            foreach (var file in _files)
                await Load(file);
        }

        private async Task Load(Model.Files.File file)
        {
            if (!_screens.ContainsKey(file))
            {
                Infragistics.Models.Data.DataObject screen;

                try
                {
                    screen = await _services.OpenAsync(file, RepositoryOptions.KeepCurrent);
                }
                catch (Exception)
                {
                    // A file that fails to open is not cached, so a later reference to it tries to
                    // open it again.
                    _Log.Info("Unable to load screen, skipping.");
                    return;
                }

                // Caching before following references makes a cycle back to this file stop at the
                // ContainsKey check.
                _screens.Add(file, screen);

                // Gathers the non-null values of the two followed properties anywhere in the
                // opened content, treated as document references.
                var references = screen.Filter((o, p, v) => v != null && FollowProperty(p), (o, p, v) => v).Cast<DocRef>();
                foreach (var reference in references)
                {
                    var target = file.GetProject().GetFile(reference, false);

                    // Is a reference to a non local document, so should be always available
                    if (target == null)
                        continue;

                    // The edge runs from this file's reference to the referenced one; a target
                    // that is already loaded still gets its edge, so repeated references give
                    // duplicate pairs.
                    _graph.Relations.Add(Tuple.Create(file.Content, reference));
                    await Load(target);
                }
            }
        }

        private bool FollowProperty(Models.Data.DataProperty property)
        {
            return property == CommandNavigate.ScreenProperty || property == ScreenPartInstance.TemplateReferenceProperty;
        }

        private IEnumerable<DocRef> GetReferencedDocuments(DocRef docRef, bool recurse)
        {
            // The one-step case returns direct targets as stored, duplicates included, and never
            // the starting reference.
            if (!recurse)
                return _graph.Relations.Where(t => t.Item1 == docRef).Select(t => t.Item2);

            var results = new HashSet<DocRef>();
            LoadReferencedDocuments(docRef, results);
            return results;
        }

        private void LoadReferencedDocuments(DocRef docRef, HashSet<DocRef> seen)
        {
            // HashSet.Add returns false for a reference already seen, ending that branch; for
            // A→B→A, A and B are added and the second A stops.
            if (seen.Add(docRef))
                foreach (var item in _graph.Relations.Where(t => t.Item1 == docRef).Select(t => t.Item2))
                    LoadReferencedDocuments(item, seen);
        }

        #region Graph Helper class

        /// <summary>
        /// A plain list of pairs; every lookup scans the whole list.
        /// </summary>
        private class Graph<T>
        {
            private readonly List<Tuple<T, T>> _relations;
            public Graph()
            {
                _relations = new List<Tuple<T, T>>();
            }

            public List<Tuple<T, T>> Relations
            {
                get { return _relations; }
            }
        }

        #endregion
    }
}
