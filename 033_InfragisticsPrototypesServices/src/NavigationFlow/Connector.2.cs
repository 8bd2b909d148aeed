/*
 * Gives a navigation-flow edge between two connected views, where the edge's target node is the
 * target view.
 */
namespace Infragistics.Prototypes.Services.NavigationFlow
{
    /// <summary>
    /// This is used only as part of simulation.
    /// </summary>
    internal class Connector : IEdge
    {
        public INode Target
        {
            // The edge target is the view itself; SourceScreen is kept but is not reachable
            // through the edge's Target.
            get { return TargetScreen; }
        }

        public ConnectedView SourceScreen { get; set; }

        public ConnectedView TargetScreen { get; set; }
    }
}
