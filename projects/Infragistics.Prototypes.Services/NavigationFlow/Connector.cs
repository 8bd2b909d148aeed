/*
 * A navigation-flow graph edge between two ConnectedView screens; IEdge.Target returns
 * TargetScreen, and SourceScreen is reachable only through this class.
 */
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services.NavigationFlow
{
    internal class Connector : IEdge
    {
        #region Implementation of IEdge

        public INode Target
        {
            get { return TargetScreen; }
        }

        public ConnectedView SourceScreen { get; set; }
        public ConnectedView TargetScreen { get; set; }

        #endregion
    }
}
