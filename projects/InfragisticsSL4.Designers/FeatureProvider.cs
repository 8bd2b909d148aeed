/*
 * Empty abstract base that feature providers such as ContextMenuProvider derive from.
 */
namespace Infragistics.Designers
{
    public abstract class FeatureProvider
    {
        protected FeatureProvider()
        {
        }
    }
}
