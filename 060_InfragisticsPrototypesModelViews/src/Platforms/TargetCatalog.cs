/*
 * Maps each TargetKind to one Target. Add stamps the kind onto the target before storing it and
 * returns the catalog for chaining.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    internal class TargetCatalog
    {
        #region Fields

        private readonly Dictionary<TargetKind, Target> _platforms;

        #endregion Fields

        #region Constructors

        public TargetCatalog()
        {
            this._platforms = new Dictionary<TargetKind, Target>();
        }

        #endregion Constructors

        #region Properties

        public IEnumerable<Target> AvailablePlatforms
        {
            get { return this._platforms.Values; }
        }
        #endregion Properties

        #region Methods

        public TargetCatalog Add(TargetKind kind, Target platform)
        {
            platform.Kind = kind;
            // Throws ArgumentException if this kind is already present.
            this._platforms.Add(kind, platform);

            return this;
        }

        public Target Get(TargetKind kind)
        {
            // Throws KeyNotFoundException for a kind that was never added.
            return this._platforms[kind];
        }
        #endregion Methods
    }
}
