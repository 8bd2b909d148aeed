/*
 * Puts deserialized data back onto chart series after a report has been stored. Serialized data
 * sources come either from an in-memory map keyed by id or from a sources manager. VisitEnter
 * walks the page, if one was given, and each chart visit reads the item's stored requirement
 * string to find which source belongs to which series. All other item visits do nothing.
 */
#region using
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Reports.Engine.Data;
using Infragistics.Reports.Instance;
#endregion using

namespace Infragistics.Reports.Engine
{
    internal class DataSourceMergeVisitor : IReportItemVisitor
    {
        #region Members
        
        private readonly Page _page;
        /// <summary>
        /// Exactly one of these two stores is set, depending on which constructor ran; the page
        /// constructor chains to the map constructor.
        /// </summary>
        private readonly IDictionary<Guid, byte[]> _serializedDataSources;
        private readonly ISerializedDataSourcesManager _serializedDataSourcesManager;
        
        #endregion Members

        #region Constructor

        public DataSourceMergeVisitor(ISerializedDataSourcesManager serializedDataSourcesManager)
        {
            DataContract.NotNull(serializedDataSourcesManager, "serializedDataSourcesManager");

            this._serializedDataSourcesManager = serializedDataSourcesManager;
        }

        public DataSourceMergeVisitor(IDictionary<Guid, byte[]> serializedDataSources)
        {
            DataContract.NotNull(serializedDataSources, "serializedDataSources");

            this._serializedDataSources = serializedDataSources;
        }

        public DataSourceMergeVisitor(Page page, IDictionary<Guid, byte[]> serializedDataSources) : this(serializedDataSources)
        {
            DataContract.NotNull(page, "page");

            this._page = page;
        }

        #endregion Constructor

        #region IReportityVisitor<Instance.ReportItem> Members

        /// <summary>
        /// Gets or sets the cancelation provider for the report visitor
        /// </summary>
        public ICancelationProvider CancelationProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Only charts carry data sources here, so the other item visits are empty.
        /// </summary>
        public void VisitEnter(Instance.Fragment reportItem)
        {

        }

        public void VisitLeave(Instance.Fragment reportItem)
        {

        }

        public void VisitEnter(Instance.Page reportItem)
        {
            
        }

        public void VisitLeave(Instance.Page reportItem)
        {
           
        }

        public void VisitEnter(Instance.Section reportItem)
        {
            
        }

        public void VisitLeave(Instance.Section reportItem)
        {
           
        }

        public void VisitEnter(Instance.Label reportItem)
        {
           
        }

        public void VisitLeave(Instance.Label reportItem)
        {
          
        }

        public void VisitEnter(Instance.Table reportItem)
        {
           
        }

        public void VisitLeave(Instance.Table reportItem)
        {
          
        }

        public void VisitEnter(Instance.TableRecord reportItem)
        {
          
        }

        public void VisitLeave(Instance.TableRecord reportItem)
        {
           
        }

        public void VisitEnter(Instance.TableRecordField reportItem)
        {
           
        }

        public void VisitLeave(Instance.TableRecordField reportItem)
        {
          
        }

        public void VisitEnter(Instance.Image reportItem)
        {
           
        }

        public void VisitLeave(Instance.Image reportItem)
        {
           
        }

        public void VisitEnter(Instance.HorizontalLine reportItem)
        {
            
        }

        public void VisitLeave(Instance.HorizontalLine reportItem)
        {
           
        }

        /// <summary>
        /// Virtual so that a subclass can choose the root; without a page, this visit walks
        /// nothing.
        /// </summary>
        public virtual void VisitEnter()
        {
            VisitedBase visitedBase = new VisitedBase(this);
            if (this._page != null)
            {
                visitedBase.Accept(this._page);
            }
        }

        public void VisitLeave()
        {
            
        }
        #endregion IReportityVisitor<Instance.ReportItem> Members

        #region IReportVisitor Members

        public void VisitEnter(Instance.Chart reportItem)
        {
            DataContract.NotNull(reportItem, "reportItem");

            // Reads the requirements string stored on the chart instance; a null or empty string
            // means there is nothing to merge.
            string propertyValue = Instance.ReportItem.GetDataRequirementsProperties(reportItem);

            if (string.IsNullOrEmpty(propertyValue))
            {
                return;
            }

            // The string holds one entry per series, separated by '#'. Each entry is split by ';'
            // with the data source GUID first, so for "idA;x#idB;y" the first series gets idA's
            // data and the second gets idB's.
            var requirements = propertyValue.Split('#');

            int i = 0;

            foreach ( var chartSeries in reportItem.ChartSeries )
            {
                // Entries are matched to series by position, so the string needs at least as many
                // entries as the chart has series.
                var requirement = requirements[i];                
                var reportDataSourceParts = requirement.Split(';');

                var reportdatasourceId = reportDataSourceParts[0];
                // The Guid constructor throws FormatException when the first part is not a GUID; a
                // null result leaves the series' data source unchanged.
                var serializedDataSource = GetSerializedDataSourceHelper(new Guid(reportdatasourceId));
                if (serializedDataSource != null)
                {
                    // The as cast yields null when the deserialized object is not an IEnumerable,
                    // and that null is still assigned.
                    var dataSource = DataSourceSerializerHelper.Deserialize(serializedDataSource) as IEnumerable;

                    chartSeries.DataSource = dataSource;
                }

                i++;
            }
        }

        public void VisitLeave(Instance.Chart reportItem)
        {
        }

        /// <summary>
        /// Looks the id up in whichever store is set; with the map, a missing id throws
        /// KeyNotFoundException from the indexer rather than returning null.
        /// </summary>
        private byte[] GetSerializedDataSourceHelper(Guid serializedDataSourceId)
        {
            byte[] serializedDataSource = null;
            if (this._serializedDataSources != null)
            {
                serializedDataSource = this._serializedDataSources[serializedDataSourceId];
            }
            if (this._serializedDataSourcesManager != null)
            {
                serializedDataSource = this._serializedDataSourcesManager.GetDataSource(serializedDataSourceId);
            }
            return serializedDataSource;
        }

        #endregion IReportVisitor Members
    }
}
