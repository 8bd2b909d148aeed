/*
 * Publishes ResourceManager instances into the running application's resource dictionary under
 * string keys, and takes them out again on disposal. Register stores each manager and remembers
 * its key. Dispose then removes every remembered key through UIElementExtensions.RunOnUi and
 * empties the list, so only entries added through this registry are removed.
 */
#region

using System.Windows;
using Infragistics.Prototypes.Extensions;

#endregion

namespace Infragistics.Prototypes.Services
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Resources;

    #endregion

    public sealed class ResourceManagerRegistry : IDisposable
    {
        #region Fields

        private readonly List<string> _keys;

        #endregion

        #region Methods

        public ResourceManagerRegistry()
        {
            _keys = new List<string>();
        }

        public void Register(string key, ResourceManager manager)
        {
            // An existing entry under the same key is removed first, so that Add replaces it
            // instead of failing on a duplicate key.
            if (Application.Current.Resources.Contains(key))
            {
                Application.Current.Resources.Remove(key);
            }

            Application.Current.Resources.Add(key, manager);
            _keys.Add(key);
        }

        public void Dispose()
        {
            UIElementExtensions.RunOnUi(() =>
            {
                for (var i = 0; i < _keys.Count; i++)
                {
                    Application.Current.Resources.Remove(_keys[i]);
                }

                _keys.Clear();
            }, false);
        }

        #endregion
    }
}
