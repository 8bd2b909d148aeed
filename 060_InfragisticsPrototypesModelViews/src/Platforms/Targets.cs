/*
 * Gives static access to a replaceable target catalog. By default it holds one Neutral target that
 * accepts keyboard, mouse and touch input. Get and AvailablePlatforms always read whichever
 * catalog SetCurrent installed last.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    public static class Targets
    {
        #region Fields

        private static TargetCatalog _Platforms = CreateDefaultTargetCatalog();

        #endregion

        #region Properties

        public static IEnumerable<Target> AvailablePlatforms { get { return _Platforms.AvailablePlatforms; } }

        private static TargetCatalog Current { get { return _Platforms; } }

        #endregion

        #region Methods

        public static Target Get(TargetKind kind)
        {
            // With the default catalog, only TargetKind.Neutral resolves; any other kind throws
            // KeyNotFoundException.
            return Current.Get(kind);
        }

        internal static void SetCurrent(TargetCatalog platforms)
        {
            _Platforms = platforms;
        }

        private static TargetCatalog CreateDefaultTargetCatalog()
        {
            var neutralplatform = new Target
            {
                Kind = TargetKind.Neutral,
                Inputs =
                {
                    InputKind.Keyboard,
                    InputKind.Mouse,
                    InputKind.Touch
                }
            };

            var catalog = new TargetCatalog();
            // Add sets Kind again from the same value, so the dictionary key and the target's Kind
            // agree.
            catalog.Add(neutralplatform.Kind, neutralplatform);
            return catalog;
        }

        #endregion
    }
}
