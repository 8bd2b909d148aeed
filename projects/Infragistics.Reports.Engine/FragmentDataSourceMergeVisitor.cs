/*
 * Merges stored data sources into the charts of one fragment instead of a page.
 */
#region using
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Reports.Instance;
#endregion using

namespace Infragistics.Reports.Engine
{
    internal class FragmentDataSourceMergeVisitor : DataSourceMergeVisitor
    {
        #region Members

        private readonly Fragment _fragment;

        #endregion Members

        #region Constructor

        public FragmentDataSourceMergeVisitor( Fragment fragment, IDictionary<Guid, byte[]> serializedDataSources)
			: base( serializedDataSources)
        {
            DataContract.NotNull(fragment, "fragment");

            _fragment = fragment;
        }

        #endregion Constructor
        /// <summary>
        /// Makes the fragment the root of the walk instead of a page; the base is built from the
        /// map, so data comes from that in-memory store.
        /// </summary>
        public override void VisitEnter()
        {
            var visitedBase = new VisitedBase(this);
            visitedBase.Accept(_fragment);
        }
    }
}
