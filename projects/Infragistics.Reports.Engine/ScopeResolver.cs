/*
 * Resolves an aggregate's scope name to the first data source whose name matches it, ignoring
 * case, or to null when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Reports.Engine
{
    internal class ScopeResolver : IScopeResolver
    {
        private readonly IEnumerable<DataSource> _dataSources;

        internal ScopeResolver(IEnumerable<DataSource> dataSources)
        {
            DataContract.NotNull(dataSources, "dataSources");
            _dataSources = dataSources;
        }

        #region IScopeResolver Members
        public object Resolve(string scope)
        {
            // A null scope never matches, since Equals against null returns false.
            DataSource result = _dataSources.FirstOrDefault(ds => ds.Name.Equals(scope, StringComparison.OrdinalIgnoreCase));

            if (result != null) return result;

            return null;
        }
        #endregion
    }
}
