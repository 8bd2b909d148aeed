/*
 * Holds one process-wide TargetCatalog, built when the type is first used, and answers every Get
 * and AvailablePlatforms call from it. The default catalog holds a single Neutral target accepting
 * keyboard, mouse and touch input. SetCurrent swaps in another catalog for all later lookups.
 */
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    public static class Targets
    {
        private static TargetCatalog _Platforms = CreateDefaultTargetCatalog();


        public static IEnumerable<Target> AvailablePlatforms
        {
            get { return _Platforms.AvailablePlatforms; }
        }


        private static TargetCatalog Current
        {
            get { return _Platforms; }
        }


        public static Target Get(TargetKind kind)
        {
            return Current.Get(kind);
        }


        /// <summary>
        /// Replaces the catalog for every caller; targets from the previous catalog are no longer
        /// returned.
        /// </summary>
        internal static void SetCurrent(TargetCatalog platforms)
        {
            _Platforms = platforms;
        }


        private static TargetCatalog CreateDefaultTargetCatalog()
        {
            // Inputs has no setter, so this collection initializer calls Add on the collection the
            // Inputs getter lazily creates.
            var neutral = new Target
                              {
                                  Kind = TargetKind.Neutral,
                                  Inputs =
                                      {
                                          InputKind.Keyboard, InputKind.Mouse,
                                          InputKind.Touch
                                      },
                              };

            var platforms = new TargetCatalog();
            // Only Neutral is registered, so Get(TargetKind.Web) or Get(TargetKind.Mobile) throws
            // until SetCurrent installs a fuller catalog.
            platforms.Add(neutral.Kind, neutral);
            return platforms;
        }
    }
}
