using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Reports.Engine.Data;
using Infragistics.Reports.Expressions;


namespace Infragistics.Reports.Engine
{
	#region ReportItemProcessorHost Class



	/// <summary>
	/// Each host serves one report item; child hosts are created per item and keep a link to the
	/// parent host so nested items can bind against the cursor the parent opened.
	/// </summary>
	internal class ReportItemProcessorHost : IReportItemProcessorHost
	{
		#region Private Members

		private readonly ServiceModelFacade<IReportInstanceModelBuilder> _serviceModel;
		private bool _isNestedItem;

		private ProcessingCursor _currentProcessingCursor;
		private IReportDataSourceCursor _currentReportDataSourceCursor;
		private ReportItemProcessorHost _parent;
		/// <summary>
		/// Group path of the enclosing invoice cursor, captured when this host opens an
		/// invoice-mode cursor; accessors built by child hosts prefix it to their own group path.
		/// </summary>
		private IEnumerable<object> _rootGroupPath;

		#endregion // Private Members

		#region Constructor
		public ReportItemProcessorHost(ServiceModelFacade<IReportInstanceModelBuilder> serviceModel)
		{
			_serviceModel = serviceModel;
		} 
		#endregion // Constructor

		#region IReportItemProcessorHost Members


		public Report ReportDefinition
		{
			get
			{
				return _serviceModel.ReportModel.ReportDefinition;
			}
		}

		/// <summary>
		/// Gets the DPI reported by the system.
		/// </summary>
		public double SystemDpi
		{
			get
			{
				return DpiProvider.Instance.SystemDpi;
			}
		}

		/// <summary>
		/// Removes all information of the data source used by the Data Region Item passed as parameter.
		/// </summary>
		/// <param name="dataRegion">The Data Region Item which data source will be deleted.</param>
		public void RemoveDataSource(IDataRegion dataRegion)
		{
			DataContract.NotNull(dataRegion, "dataRegion");

			// An invoice-mode region's data is keyed by the parent cursor's location, so removal
			// must pass that location or the entry for this row would stay behind.
			if (dataRegion.InvoiceMode && _parent!=null && _parent._currentReportDataSourceCursor!=null)
			{
				// If we are processing a Data Region that belongs to an InvoiceItem then we need to remove the data based on the 
				// cursor created by its parent (the InvoiceItem)
				_serviceModel.Planner.RemoveDataSourceFor(dataRegion, _parent._currentReportDataSourceCursor.CursorLocation);
			}
			else
			{
				_serviceModel.Planner.RemoveDataSourceFor(dataRegion);
			}

			// Clearing both cursors keeps nested hosts from binding against data that has just
			// been removed.
			_currentProcessingCursor = null;
			_currentReportDataSourceCursor = null;

		}

		/// <summary>
		/// Gets the processor that process the given <see cref="ReportItem"/> and the information of the
		/// data (if any) that will be processed.
		/// </summary>
		/// <param name="reportItem">The <see cref="ReportItem"/> to be processed.</param>
		/// <returns>A <see cref="IReportItemProcessor"/> that will process the ReportItem and all the information
		/// that associated with that item.</returns>
		public IReportItemProcessor GetReportItemProcessorFor(ReportItem reportItem, bool isNestedItem)
		{
			// Each item gets its own child host so its cursor state does not overwrite this host's
			// cursor, which sibling items still read.
			ReportItemProcessorHost childHost = new ReportItemProcessorHost(_serviceModel)
			{
				_parent = this,
				_isNestedItem = isNestedItem
			};

			// Processors whose type carries RequireDataStoreAttribute come back wrapped so their
			// data can be stored once processing completes.
			return CheckForReportItemProcessorDataStorageProxy(
						_serviceModel.ControlModel.GetProcessor(reportItem, childHost),
						_serviceModel.SerializedDatasManager);
		}

		/// <summary>
		/// Return a <see cref="Guid"/> identifier for the ReportDataSource that a IDataRegion is referencing
		/// </summary>
		/// <param name="dataRegionItem">IDataRegion to looked for in the collection of report data sources</param>
		/// <returns>A Guid that represent the identifier of the report data source</returns>
		public Guid GetReportDataSourceId(IDataRegion dataRegionItem)
		{
			// This reads the parent's cursor, so it must only be called on a child host; on a root
			// host _parent is null and this throws.
			IReportDataSource dataSource = _serviceModel.Planner.GetDataSourceFor(dataRegionItem, _parent._currentReportDataSourceCursor);
			if (dataSource != null) return dataSource.ReportDataSourceId;

			return Guid.Empty;
		}

		public IDataSourceCursor GetReportDataSourceCursor(ReportItem reportItem)
		{
			IDataRegion dataRegion = reportItem as IDataRegion;
			if (dataRegion == null)
			{
				throw new InvalidOperationException(SR.NoDataRegionItemsCannotRequestCursorErrorMsg);
			}

			// The root path must be captured before the child cursor is opened, while the parent
			// cursor still points at the current invoice group.
			if (dataRegion.InvoiceMode && _parent != null && _parent._currentReportDataSourceCursor != null)
			{
				// If we are processing a Data Region that belongs to an InvoiceItem then we need to create a child cursor (child of the InvoiceItem cursor)
				_rootGroupPath = _parent._currentReportDataSourceCursor.CurrentGroupPath;
			}

			var parentDataSourceCursor = _parent == null ? null : _parent._currentReportDataSourceCursor;
			var dataSource = _serviceModel.Planner.GetDataSourceFor(dataRegion, parentDataSourceCursor);
			IDataProcessingScheme plan = _serviceModel.Planner.GetDataProcessingSchemeFor(reportItem);


			// With no data source the previous processing cursor is returned unchanged, which is
			// null for a fresh host.
			if (dataSource !=null)
			{
				_currentReportDataSourceCursor = dataSource.GetCursor();
				// Linking to the parent cursor lets accessors fall back to the parent's group
				// values when this cursor has no grouping of its own.
				_currentReportDataSourceCursor.Parent = (_parent == null ? null : _parent._currentReportDataSourceCursor);
				_currentProcessingCursor = new ProcessingCursor(_currentReportDataSourceCursor, plan);
			}

			return _currentProcessingCursor;
		}

		public IEnumerable<BindingEngineError> ResolveBindings(IBindable bindable)
		{
			IReportDataSourceCursor reportDataSourceCursor = null;
			// Tables and charts bind through cursors they open themselves; other nested items take
			// their values from the enclosing region's cursor.
			if (_isNestedItem && !(bindable is Table) && !(bindable is Chart)
				&& _parent != null)
			{
				reportDataSourceCursor = _parent._currentReportDataSourceCursor;
			}

			if (reportDataSourceCursor != null)
			{
				// The accessor is replaced per bindable because the evaluation context is shared
				// by every host built on the same service model.
				_serviceModel.EvaluationContext.DataSourceAccessor = _parent._rootGroupPath != null
					? new ReportDataSourceAccessor(reportDataSourceCursor, _serviceModel.DataSourceManager, _parent._rootGroupPath)
					: new ReportDataSourceAccessor(reportDataSourceCursor, _serviceModel.DataSourceManager);					 
				_serviceModel.EvaluationContext.ActiveDataSource = reportDataSourceCursor.CurrentModelDataSource;
			}
			else if (_serviceModel.EvaluationContext.DataSourceAccessor == null)
			{
				_serviceModel.EvaluationContext.DataSourceAccessor = new ReportDataSourceAccessor(_serviceModel.DataSourceManager);
			}

			var postProcessingRequired = _serviceModel.BindingManager.ResolveBindings(bindable);
			var instanceItem = bindable as Instance.ReportItem;
			if (instanceItem != null)
				instanceItem.RequiresPostProcessing = postProcessingRequired;

			// Binding errors are never reported here; this always yields an empty sequence.
			return Enumerable.Empty<BindingEngineError>();
		}
		#endregion

		#region Deserialization Proxy
		private IReportItemProcessor CheckForReportItemProcessorDataStorageProxy(
			IReportItemProcessor reportItemProcessor, 
			ISerializedDataSourcesManager serializedDataSourcesManager)
		{
			var type = reportItemProcessor.GetType();
			// Only the first matching attribute is used; inherited attributes count because
			// inherit is true.
			var attrs = type.GetCustomAttributes(typeof(RequireDataStoreAttribute), true);
			if (attrs.Length > 0)
			{
				var dataStoreAttribute = attrs[0] as RequireDataStoreAttribute;
				if (dataStoreAttribute != null)
				{
					return new ReportItemProcessorDataStorageProxy(
										reportItemProcessor,
										dataStoreAttribute.DataStoreRequirementsType,
										dataStoreAttribute.DataStoreLoaderType,
										_serviceModel.Planner, 
										serializedDataSourcesManager);
				}
			}
			return reportItemProcessor;
		}

		#endregion // Deserialization Proxy
	} 
	#endregion // ReportItemProcessorHost Class
}
