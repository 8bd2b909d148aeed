namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using System;
    using Infragistics.Models.Data.Adapters;
    using Infragistics.Models.Data;

    /// <summary>
    /// Maps model controls to design peers through an adapter registry built from the given
    /// dependencies. The peers are registered as this factory is created (the modules'
    /// WhenCreating handlers) and looked up afterwards, so the registry freezes itself on the
    /// first lookup.
    /// </summary>
    public class ControlDesignPeerFactory : IControlDesignPeerFactory
    {
        private readonly AdapterRegistry _adapterRegistry;

        public ControlDesignPeerFactory(DependenciesFactory dependencies)
        {
            this._adapterRegistry = new AdapterRegistry(dependencies, false);
        }

        /// <summary>
        /// Returns the factory itself so registrations can be chained; the optional init runs on
        /// each created peer.
        /// </summary>
        public ControlDesignPeerFactory Register<TControl, TPeer> (Action<TPeer> init = null) where TControl : DataObject where TPeer : class
        {
            _adapterRegistry.Adapt<TControl>()
                .With<TPeer>(init);

            return this;
        }

        public TPeer GetPeer<TPeer>(DataObject control) where TPeer : class
        {
            return _adapterRegistry.Get<TPeer>(control);
        }
    }
}
