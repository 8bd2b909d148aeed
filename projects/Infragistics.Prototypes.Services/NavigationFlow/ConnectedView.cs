/*
 * Represents one view of a file as a graph node whose outgoing links are its Connectors. Through
 * INode, the same collection is seen as read-only IEdge items, while the public ICollection lets
 * holders add Connector objects.
 */
namespace Infragistics.Prototypes.Services.NavigationFlow
{
    using System.Collections.Generic;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Views;

    internal class ConnectedView : INode
    {
        public ConnectedView(File screen, View view)
        {
            this.File = screen;
            this.View = view;
            this.Connectors = new List<Connector>();
        }

        IEnumerable<IEdge> INode.Connectors
        {
            get
            {
                return this.Connectors;
            }
        }

        public ICollection<Connector> Connectors { get; private set; }
        public File File { get; private set; }

        public View View { get; private set; }
    }
}
