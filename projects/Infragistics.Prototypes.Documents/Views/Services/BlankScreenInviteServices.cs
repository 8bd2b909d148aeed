/*
 * Tracks whether the active layered content has any non-layer elements, and which registered
 * invites are currently active. Rendering, removal and active-layer events from
 * ViewDesignerServices drive IsEmpty. Invites report their own activation through IsActiveChanged,
 * which keeps the active list in step. Each property raises its own change event.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Infragistics.Designers.Layers;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Manages if there is space on the screen for invites.
    /// </summary>
    public class BlankScreenInviteServices
    {
        /// <summary>
        /// Every registered invite, active or not.
        /// </summary>
        private readonly List<IBlankScreenInvite> _invites = new List<IBlankScreenInvite>();
        /// <summary>
        /// The active subset, exposed through ActiveInvites.
        /// </summary>
        private readonly List<IBlankScreenInvite> _activeInvites = new List<IBlankScreenInvite>();
        private readonly ViewDesignerServices _services;
        private bool _isEmpty;

        public BlankScreenInviteServices(ViewDesignerServices services)
        {
            this._services = services;
            
            this._services.ModelViewServices.ModelAddedToVisualTree += this.OnModelAddedToVisualTree;
            this._services.ModelViewServices.ModelRemovedFromVisualTree += this.OnModelRemovedToVisualTree;
            // A change of active layer can change emptiness, so the content is scanned again.
            this._services.LayerManager.ActiveLayerChanged += this.OnLayerManagerOnLayerAdded;

            // Seeded as empty so that CheckIsEmpty raises IsEmptyChanged only if content already
            // exists. No subscribers can be attached yet during construction.
            this._isEmpty = true;
            this.CheckIsEmpty();
        }

        /// <summary>
        /// Gets the active invites.
        /// </summary>
        public IEnumerable<IBlankScreenInvite> ActiveInvites
        {
            get
            {
                return this._activeInvites;
            }
        }

        /// <summary>
        /// Gets if the blank screen is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return this._isEmpty; }
        }

        /// <summary>
        /// Notifies when the <see cref="IsEmpty"/> property changed.
        /// </summary>
        public event EventHandler<EventArgs> IsEmptyChanged;

        /// <summary>
        /// Notifies when the <see cref="ActiveInvites"/> property changed.
        /// </summary>
        public event EventHandler<EventArgs> ActiveInvitesChanged;

        /// <summary>
        /// Registers a new invite on the screen.
        /// </summary>
        public void RegisterInvite(IBlankScreenInvite invite)
        {
            this._invites.Add(invite);
            invite.IsActiveChanged += this.OnInviteActivationChanged;

            // Invites that are already active are listed straight away, because no IsActiveChanged
            // will arrive for their current state.
            if (invite.IsActive)
            {
                this._activeInvites.Add(invite);
                this.NotifyActiveInvitesChanged();
            }
        }

        /// <summary>
        /// Unregisters a  invite on the screen.
        /// </summary>
        public void UnregisterInvite(IBlankScreenInvite invite)
        {
            this._invites.Remove(invite);
            invite.IsActiveChanged -= this.OnInviteActivationChanged;

            // Notifies only when the invite was actually in the active list.
            if (this._activeInvites.Remove(invite))
            {
                this.NotifyActiveInvitesChanged();
            }
        }

        private void OnInviteActivationChanged(object sender, EventArgs e)
        {
            this.UpdateInviteActiveState((IBlankScreenInvite) sender);
        }

        private void OnLayerManagerOnLayerAdded(object sender, EventArgs eventArgs)
        {
            this.CheckIsEmpty();
        }

        private void OnModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            // Rendering a layer alone does not make the screen non-empty.
            if (e.DataObject is Layer)
            {
                return;
            }

            // Any other rendered model marks the screen non-empty without a full scan.
            this.SetIsEmpty(false);
        }

        private void OnModelRemovedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            // A removal cannot make an empty screen non-empty, so the scan is skipped.
            if (this._isEmpty)
            {
                return;
            }

            this.CheckIsEmpty();
        }
        
        private void CheckIsEmpty()
        {
            // With no active content, or when every layer has zero children, the screen counts as
            // empty. The loop stops at the first layer that has a child.
            bool isEmpty = true;

            var content = this._services.LayerManager.ActiveContent;
            if (content != null)
            {
                for (var layerIndex = 0; layerIndex < content.Layers.Count; layerIndex++)
                {
                    var layer = content.Layers[layerIndex];
                    if (layer.Children.Count > 0)
                    {
                        isEmpty = false;
                        break;
                    }
                }
            }

            this.SetIsEmpty(isEmpty);
        }

        private void SetIsEmpty(bool isEmpty)
        {
            // Raises IsEmptyChanged only on a real transition, so repeated scans that give the
            // same result stay silent.
            if (isEmpty != this._isEmpty)
            {
                this._isEmpty = isEmpty;
                // The handler is copied to a local so that an unsubscribe between the null check
                // and the call cannot clear it.
                EventHandler<EventArgs> handler = this.IsEmptyChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        private void UpdateInviteActiveState(IBlankScreenInvite invite)
        {
            if (invite.IsActive)
            {
                this._activeInvites.Add(invite);
            }
            else
            {
                this._activeInvites.Remove(invite);
            }

            // Raised on every activation notification, whether or not the list changed.
            this.NotifyActiveInvitesChanged();
        }

        private void NotifyActiveInvitesChanged()
        {
            EventHandler<EventArgs> handler = this.ActiveInvitesChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
