/*
 * Implements IControlDesignPeerFactory by passing each peer request straight to the injected
 * AdapterService. The peer returned for a DataObject and peer type is whatever AdapterService.Get
 * yields for that pair.
 */
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    public class ControlDesignPeerFactory : IControlDesignPeerFactory
    {
        private readonly AdapterService _adapterService;

        public ControlDesignPeerFactory(AdapterService adapterService)
        {
            _adapterService = adapterService;
        }

        public TPeer GetPeer<TPeer>(DataObject control) where TPeer : class
        {
            return _adapterService.Get<TPeer>(control);
        }
    }
}
