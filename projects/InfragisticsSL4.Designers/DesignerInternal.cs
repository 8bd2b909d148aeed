/*
 * Wraps a container manager supplied by same-assembly code and exposes it read-only through
 * IDesignerInternal.
 */
namespace Infragistics.Designers
{
    public sealed class DesignerInternal : IDesignerInternal
    {
        private readonly IContainerManager _containerManager;

        internal DesignerInternal(IContainerManager containerManager)
        {
            _containerManager = containerManager;
        }

        public IContainerManager ContainerManager
        {
            get { return _containerManager; }
        }
    }
}
