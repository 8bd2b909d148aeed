/*
 * Keeps, per project, a list of deleted file entries (each a pair of strings) and a flag for
 * whether the deleted-screenparts notice was dismissed. UpdateDeletedFiles replaces a project's
 * entries and resets that flag to false. Setting the flag to true publishes
 * DeletedScreenpartsNoticeDismissedEvent through the event aggregator. GetDeletedFiles hands back
 * a fresh copy of the stored pairs.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services.Events;
using System.Linq;

namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    /// Implements <see cref="IFileUndoServices"/>.
    /// </summary>
    public class FileUndoServices : IFileUndoServices
    {
        /// <summary>
        /// Entries for every project share one flat list, each tagged with its project; reads and
        /// removals filter on Item1 with ==.
        /// </summary>
        private List<Tuple<Project, string, string>> _deletedFiles;
        /// <summary>
        /// A project with no key here counts as not dismissed.
        /// </summary>
        private Dictionary<Project, bool> _isDeletedScreenpartsNoticeDismissed;
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Creates a new FileUndoServices.
        /// </summary>
        /// <param name="eventAggregator"></param>
        public FileUndoServices(IEventAggregator eventAggregator)
        {
            _deletedFiles = new List<Tuple<Project,string,string>>();
            _isDeletedScreenpartsNoticeDismissed = new Dictionary<Project, bool>();
            _eventAggregator = eventAggregator;
        }

        #region IFileUndoServices members

        /// <see cref="IFileUndoServices.ClearDeletedFiles"/>
        public void ClearDeletedFiles(Project project)
        {
            // Removes every entry of this project only; a project with no entries is a no-op.
            _deletedFiles.RemoveAll(f => f.Item1 == project);
        }

        /// <see cref="IFileUndoServices.UpdateDeletedFiles"/>
        public void UpdateDeletedFiles(Project project, List<Tuple<string, string>> files)
        {
            // Clearing first makes this a replace, so passing the same list twice does not
            // duplicate entries.
            ClearDeletedFiles(project);
            foreach (var item in files)
            {
                _deletedFiles.Add(new Tuple<Project, string, string>(project, item.Item1, item.Item2));
            }

            // A new list re-arms the notice; passing false publishes no event.
            this.SetIsDeletedScreenpartsNoticeDismissed(project, false);
        }

        /// <see cref="IFileUndoServices.SetIsDeletedScreenpartsNoticeDismissed"/>
        public void SetIsDeletedScreenpartsNoticeDismissed(Project project, bool value)
        {
            _isDeletedScreenpartsNoticeDismissed[project] = value;
            // Only true publishes, and it publishes again on each call, even if the flag was
            // already true.
            if (value)
            {
                _eventAggregator.GetEvent<DeletedScreenpartsNoticeDismissedEvent>().Publish(new ProjectActionEventArgs(project));
            }
        }

        /// <see cref="IFileUndoServices.GetIsDeletedScreenpartsNoticeDismissed"/>
        public bool GetIsDeletedScreenpartsNoticeDismissed(Project project)
        {
            bool value;
            if (_isDeletedScreenpartsNoticeDismissed.TryGetValue(project, out value))
                return value;

            return false;
        }

        /// <see cref="IFileUndoServices.GetDeletedFiles"/>
        public List<Tuple<string, string>> GetDeletedFiles(Project project)
        {
            // Keeps insertion order and turns Item2 and Item3 back into the caller's pair.
            var files = from f in _deletedFiles
                        where f.Item1 == project
                        select new Tuple<string, string>(f.Item2, f.Item3);

            // ToList returns a new list, so callers changing it leave the stored entries
            // untouched.
            return files.ToList();
        }

        #endregion
    }
}
