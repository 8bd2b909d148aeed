/*
 * Abstract holder of the level name, hierarchy name and condition text that every saved filter
 * expression subclass shares.
 */
namespace Infragistics.Olap
{
    internal abstract class SavedFilterExpressionBase
    {
        protected SavedFilterExpressionBase()
        {
        }

        internal string LevelUniqueName { get; set; }

        internal string Condition { get; set; }

        internal string HierarchyUniqueName { get; set; }
    }
}
