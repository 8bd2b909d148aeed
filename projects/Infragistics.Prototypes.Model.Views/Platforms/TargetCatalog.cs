/*
 * Keeps one Target per TargetKind and stamps each added target with the kind it is filed under, so
 * a target's Kind always matches its key.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    internal class TargetCatalog
    {
        private readonly Dictionary<TargetKind, Target> _platforms;


        public TargetCatalog()
        {
            _platforms = new Dictionary<TargetKind, Target>();
        }


        public IEnumerable<Target> AvailablePlatforms
        {
            get { return _platforms.Values; }
        }

        /// <summary>
        /// Overwrites platform.Kind before storing it; Dictionary.Add throws ArgumentException if
        /// that kind is already present. Returns this so calls can be chained.
        /// </summary>
        public TargetCatalog Add(TargetKind kind, Target platform)
        {
            platform.Kind = kind;
            _platforms.Add(kind, platform);
            return this;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException when no target was added for the
        /// kind.
        /// </summary>
        public Target Get(TargetKind kind)
        {
            return _platforms[kind];
        }
    }
}
