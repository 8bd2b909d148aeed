/*
 * Passes general and per-type metadata queries straight to the imported MetadataManager and
 * re-raises its MetadataChanged event through this service. The manager's event is subscribed
 * once, in the constructor.
 */
using System;
using System.ComponentModel.Composition;

using Infragistics.Designers.Metadata;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// Implements the <see cref="IMetadataServices" /> interface by wrapping a <see cref="MetadataManager" />.
    /// </summary>
    [PartMetadata("Accessibility", "PrivateAsPublicPart")]
    [Export(typeof(IMetadataServices))]
    internal class MetadataService : IMetadataServices
    {
        readonly MetadataManager _metadataManager;

        [ImportingConstructor]
        internal MetadataService(MetadataManager metadataManager)
        {
            this._metadataManager = metadataManager;
            // Subscribed once here, so MetadataChanged reaches handlers of this service for the
            // rest of the manager's lifetime.
            this._metadataManager.MetadataChanged += this.OnMetadataChanged;
        }

        public GeneralMetadataInstance GeneralMetadata
        {
            get { return this._metadataManager.GeneralMetadata; }
        }

        public TypeMetadataInstance GetTypeMetadata<T>()
        {
            return this._metadataManager.GetTypeMetadata<T>();
        }

        public TypeMetadataInstance GetTypeMetadata(Type type)
        {
            return this._metadataManager.GetTypeMetadata(type);
        }

        public event EventHandler MetadataChanged;
        private void OnMetadataChanged(object sender, EventArgs args)
        {
            if (this.MetadataChanged != null)
            {
                // Forwards the manager's original sender rather than this service.
                this.MetadataChanged(sender, args);
            }
        }
    }
}
