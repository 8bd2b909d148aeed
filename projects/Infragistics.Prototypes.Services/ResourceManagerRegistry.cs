using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// The helper object allowing to register and unregister resource managers.
    /// </summary>
    public sealed class ResourceManagerRegistry : IDisposable
    {
        private readonly List<string> _keys;

        #region Ctor
        /// <summary>
        /// Ctor.
        /// </summary>
        public ResourceManagerRegistry()
        {
            _keys = new List<string>();
        }
        #endregion Ctor

        /// <summary>
        /// Performs the registration of the <see cref="ResourceManager"/>.
        /// </summary>
        /// <param name="key">The unique key naming the resource manager. 
        /// The keys must include the prefix to avoid naming conflicts.</param>
        /// <param name="manager">The resource manager to be registered.</param>
        public void Register(string key, ResourceManager manager)
        {
            // An existing entry under the same key is replaced, so the last registration wins.
            // Dispose then removes the key even if another registry had added it first.
            if (Application.Current.Resources.Contains(key))
            {
                Application.Current.Resources.Remove(key);
            }
            
            // Touches application resources directly, unlike Dispose, which marshals its removals
            // through RunOnUi.
            Application.Current.Resources.Add(key, manager);
            _keys.Add(key);
        }
        
        /// <summary>
        /// Performs the disposal. Unregisters all resource managers registered with this registry.
        /// </summary>
        public void Dispose()
        {
            // Removal runs on the UI thread because it changes Application.Current.Resources.
            UIElementExtensions.RunOnUi(()=>
                {
                    for (int i = 0; i < _keys.Count; i++)
                    {
                        Application.Current.Resources.Remove(_keys[i]);
                    }

                    _keys.Clear();
                }, false);
        }
    }
}
