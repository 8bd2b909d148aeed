/*
 * Captures the layout of an OLAP data source into plain lists and strings, writes it to XML, reads
 * it back, and replays it onto a data source. The layout covers area hierarchies, measures,
 * expanded tuples, filter member states, advanced filters and sort settings. GetSnapshot copies
 * state out of a DataSourceBase, ToXmlString and ToXmlStream serialize it, and LoadXmlString and
 * LoadXmlStream refill the lists by appending to them. BeginRestore runs an asynchronous chain:
 * for XMLA sources BackgroundWorkers wait for the database list, switch database and cube, and
 * then a continuation creates filter view models, processes their members on workers, fills the
 * areas when the last one finishes, and expands saved tuples one per ResultChanged before raising
 * RestoreCompleted. The datasource field, the restore counters and the error buffer are shared by
 * all these callbacks for the duration of one restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Text.RegularExpressions;
using Infragistics.Olap.Data;
using System.Xml;
using System.Threading;
using System.ComponentModel;
using System.Reflection;
using Infragistics.Olap.Core;
using System.IO;
using System.Collections;
using System.Resources;
using System.Windows.Threading;
using System.Globalization;
using Infragistics.Olap;

namespace Infragistics.Olap
{
    /// <summary>
    /// This type represents the state of a retiativley small sub set of the datasource, that is important for
    /// restoring the "view" of the filters. Providing the user with an Xml file which when read could restore the current
    /// configuration of the filters. This will include any selected members.
    ///  
    /// </summary>
    internal class DataSourceSnapshot
    {
        #region fields

        internal const string W3S_SCHEMA_INSTANCE = "http://www.w3.org/2001/XMLSchema-instance";
        internal const string W3S_SCHEMA = "http://www.w3.org/2001/XMLSchema";
        internal const string NULL_XML = "nil";
        internal const string TYPE_STRING = "type";
        /// <summary>
        /// TRUE_STRING and FALSE_STRING are the literal text written for boolean elements;
        /// bool.Parse reads them back without regard to case.
        /// </summary>
        internal const string TRUE_STRING = "true";
        internal const string FALSE_STRING = "false";
        /// <summary>
        /// STRING_XML_NAME and LIST_OF_STRING_XML_NAME name every list item and every nested list;
        /// the readers take the text of any child element, so these names shape the file but are
        /// not checked when reading.
        /// </summary>
        internal const string STRING_XML_NAME = "string";
        internal const string LIST_OF_STRING_XML_NAME = "ArrayOfString";

        /// <summary>
        /// Element names of the snapshot XML; the same constants drive both the writer and
        /// ProcessCurrentElement, so renaming one changes the file format and files written with
        /// the former name no longer load into that property.
        /// </summary>
        internal const string ROOT_ELEMENT_NAME = "DataSourceSnapshot";
        internal const string DATASOURCETYPE_XML_NAME = "DataSourceType";
        internal const string SERVER_URI_XML_NAME = "ServerUri";
        internal const string DATABASE_XML_NAME = "DataBase";
        internal const string CUBE_XML_NAME = "Cube";
        internal const string MEASURE_GROUP_XML_NAME = "MeasureGroup";

        internal const string ROW_HIERARCHIES_PROPERTY_XML_NAME = "Rows";

        internal const string COLUUMN_HIERARCHIES_PROPERTY_XML_NAME = "Columns";

        internal const string FILTER_HIERARCHIES_PROPERTY_XML_NAME = "Filters";
        internal const string SAVED_FILTER_VIEW_MODEL_XML_NAME = "FilterViewModel";

        internal const string MEASURES_PROPERTY_XML_NAME = "Measures";

        /// <summary>
        /// Expanded tuples are written as nested lists: one ArrayOfString per tuple, holding the
        /// unique names of its members from the outermost to the innermost.
        /// </summary>
        internal const string EXPANDED_ROW_MEMBERS_PROPERTY_XML_NAME = "ExpandedRowTupleMembers";

        internal const string EXPANDED_COLUMN_MEMBERS_PROPERTY_XML_NAME = "ExpandedColumnTupleMembers";

        /// <summary>
        /// These three names are children of each FilterViewModel element and hold the saved member
        /// lists of one hierarchy's filter.
        /// </summary>
        internal const string EXPANDED_FILTER_MEMBERS_PROPERTY_XML_NAME = "ExpandedFilterMembers";
        internal const string NONSELECTED_FILTER_MEMBERS_PROPERTY_XML_NAME = "NonSelectedFilterMembers";
        internal const string NULLSELECTED_FILTER_MEMBERS_PROPERTY_XML_NAME = "NullSelectedFilterMembers";

        /// <summary>
        /// Written only when MeasureListIndex is not -1; when absent on load, the index keeps
        /// whatever the instance already holds.
        /// </summary>
        internal const string MEASURE_LIST_INDEX_PROPERTY_XML_NAME = "MeasureListIndex";
        internal const string MEASURE_LIST_LOCATION_PROPERTY_XML_NAME = "MeasureListLocation";

        internal const string DEFERRED_LAYOUT_UPDATE_PROPERTY_XML_NAME = "DefferedUpdate";

        internal const string ADVANCED_FILTER_GROUPS_PROPERTY_XML_NAME = "AdvancedFilters";
        internal const string SORT_DESCRIPTORS_XML_NAME = "SortDescriptors";

        internal const string LEVEL_SORT_DIRECTIONS = "SortedLevels";

        internal const string VALUE_XML_NAME = "Value";

        internal const string SAVED_FILTER_EXPRESSION_GROUP_XML = "SavedFilterExpressionGroup";
        internal const string OPERATOR_PROPERTY_XML = "Operator";
        internal const string GROUP_TYPE_XML = "GroupType";

        internal const string EXPRESSIONS_PROPERTY_XML = "Expressions";

        /// <summary>
        /// Element names for the three saved expression kinds; SetFilterExpressions picks the saved
        /// type from this name, and any other name inside Expressions is skipped.
        /// </summary>
        internal const string SAVED_TOP_VALUE_CONDITION_EXPRESSION_TYPE_NAME = "SavedTopValueConditionExpression";
        internal const string SAVED_VALUE_CONDITION_EXPRESSION_TYPE_NAME = "SavedValueConditionExpression";
        internal const string SAVED_LABEL_CONDITION_EXPRESSION_TYPE_NAME = "SavedLabelConditionExpression";

        /// <summary>
        /// Shared expression fields that SetSavedFilterExpressionBaseProperty maps onto every kind,
        /// while Value, MeasureName and IsTop are read per kind.
        /// </summary>
        internal const string LEVEL_UNIQUE_NAME_XML = "LevelUniqueName";
        internal const string CONDITION_XML = "Condition";
        internal const string HIERARCHY_UNIQUE_NAME_XML = "HierarchyUniqueName";
        internal const string MEASURE_NAME_XML = "MeasureName";
        internal const string IS_TOP_XML = "IsTop";

        /// <summary>
        /// Data source the snapshot is taken from or restored into; it is set at the start of
        /// GetSnapshot and BeginRestore and read by every helper and worker callback afterwards.
        /// </summary>
        private DataSourceBase datasource;

        #endregion // fields

        /// <summary>
        /// Creates a new instance of a DataSourceSnapshot
        /// </summary>
        internal DataSourceSnapshot()
        {
            // -1 marks that no measure-list position is stored, and the writer then omits both
            // index and location. All lists are created here so ClearSavedData, the savers and the
            // XML readers can add to them without null checks.
            this.MeasureListIndex = -1;
            this.Rows = new List<SavedFilterViewModel>();
            this.Columns = new List<SavedFilterViewModel>();
            this.Filters = new List<SavedFilterViewModel>();
            this.Measures = new List<string>();
            this.RowMembersToExpand = new List<List<string>>();
            this.ColumnMembersToExpand = new List<List<string>>();
            this.AdvancedFilterExpressionGroups = new List<SavedFilterExpressionGroup>();
            this.SortDescriptors = new List<List<string>>();

            this.LevelSortDirections = new List<List<string>>();
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the <see cref="DataSourceType"/>.
        /// </summary>
        internal DataSourceType DataSourceType { get; set; }

        /// <summary>
        /// Gets or sets the unique name for the <see cref="DataBase"/>.
        /// </summary>
        internal string DatabaseUniqueName { get; set; }

        /// <summary>
        /// Gets or sets the unique name for the <see cref="Cube"/>.
        /// </summary>
        internal string CubeUniqueName { get; set; }

        /// <summary>
        /// Gets or sets the unique name for the <see cref="MeasureGroup"/>.
        /// </summary>
        internal string MeasureGroupUniqueName { get; set; }

        /// <summary>
        /// Gets or sets a list of saved filter view models in the Rows area.
        /// </summary>
        internal List<SavedFilterViewModel> Rows { get; set; }

        /// <summary>
        /// Gets or sets a list of saved filter view models in the Columns area.
        /// </summary>
        internal List<SavedFilterViewModel> Columns { get; set; }

        /// <summary>
        /// Gets or sets a list of saved filter view models in the Filters area.
        /// </summary>
        internal List<SavedFilterViewModel> Filters { get; set; }

        /// <summary>
        /// Gets or sets a list of measures.
        /// </summary>
        internal List<string> Measures { get; set; }

        /// <summary>
        /// Gets or sets a list of expanded rows
        /// each tuple is represented by the unique names of their members
        /// </summary>
        internal List<List<string>> RowMembersToExpand { get; set; }
        /// <summary>
        /// Gets or sets a list of expanded columns.
        /// each tuple is represented by the unique names of their members
        /// </summary>
        internal List<List<string>> ColumnMembersToExpand { get; set; }

        /// <summary>
        /// Gets or sets a list of sort descriptors.
        /// The first element in each List is the sort direction (ascending or descending)
        /// and the other elements are the unique names of the tupple's members.
        /// </summary>
        internal List<List<string>> SortDescriptors { get; set; }

        /// <summary>
        /// Each inner list holds exactly two strings, the level key and the ListSortDirection name,
        /// as built in SaveLevelSortDirections and parsed back in RestoreLevelSortDirections.
        /// </summary>
        internal List<List<string>> LevelSortDirections { get; set; }

        /// <summary>
        /// Gets or sets the index of the measures.
        /// note: -1 indicates that there are no measures in the axis
        /// </summary>
        internal int MeasureListIndex { get; set; }
        /// <summary>
        /// Meaningful only when MeasureListIndex is set; GetSnapshot and the writer handle both
        /// values together.
        /// </summary>
        internal MeasureListLocation MeasureListLocation { get; set; }
        /// <summary>
        /// Value of the data source's DeferredLayoutUpdate at snapshot time; a restore forces
        /// deferral on while rebuilding and puts this value back in OnRestoreCompleted.
        /// </summary>
        internal bool DeferedLayoutUpdate { get; set; }

        /// <summary>
        /// Excel-style filter groups, each with an operator, a label-or-value group type and its
        /// saved expressions.
        /// </summary>
        internal List<SavedFilterExpressionGroup> AdvancedFilterExpressionGroups { get; set; }

        #endregion // Public properties

        #region public methods

        ///<summary>
        /// Passes the current state for the datasource to the given <see cref="DataSourceSnapshot"/>.
        /// The data from the <see cref="DataSourceSnapshot"/> can then be serialized.
        ///</summary>
        internal void GetSnapshot(DataSourceBase dataSource)
        {
            // The source is kept in the field so the parameterless helpers below can reach it, and
            // previously captured lists and names are cleared so a reused instance does not mix in
            // data from an earlier source.
            this.datasource = dataSource;
            ClearSavedData();

            // The type decides whether database, cube and measure group names are written to XML.
            GetDataSourceType();

            if (this.DataSourceType == DataSourceType.Xmla)
                GetXmlaDataSourceSpecificProperties();

            // Captured before the cube check so it is stored even for a source with no cube.
            this.DeferedLayoutUpdate = this.datasource.DeferredLayoutUpdate;

            // Without a cube, only the type, the database name and the deferral flag are kept;
            // every list stays empty and MeasureListIndex is not touched.
            if (datasource.Cube == null)
                return;

            this.CubeUniqueName = dataSource.Cube.UniqueName;
            this.MeasureGroupUniqueName = datasource.MeasureGroup == null ? null : datasource.MeasureGroup.UniqueName;

            // The measure list position is stored only when more than one measure is in use; for
            // example, with two measures shown at index 1, both the index and the location are
            // saved.
            if (dataSource.MeasureListViewModel.Measures.Count > 1)
            {
                this.MeasureListIndex = dataSource.MeasureListViewModel.Index;
                this.MeasureListLocation = dataSource.MeasureListViewModel.MeasureListLocation;
            }

            // Area contents are saved in collection order, which is the order in which hierarchies
            // are recreated on restore.
            SaveHierarchies(datasource.Rows, this.Rows);
            SaveHierarchies(datasource.Columns, this.Columns);
            SaveHierarchies(datasource.Filters, this.Filters);
            SaveMeasures(datasource.Measures, this.Measures);

            // Expanded tuples are read from the current query result, so they reflect the grid as
            // last computed.
            SaveExpandedMembers(dataSource.Result.RowAxis, this.RowMembersToExpand);
            SaveExpandedMembers(dataSource.Result.ColumnAxis, this.ColumnMembersToExpand);

            // Advanced filters, sort descriptors and level sort directions are taken from their
            // own data source collections, separately from the area lists above.
            SaveAdvancedFilters();

            SaveSortDescriptors();

            SaveLevelSortDirections();
        }


        #region Getting snapshot from data source methods

        /// <summary>
        /// Resets the captured names and lists; DataSourceType, MeasureListIndex,
        /// MeasureListLocation and DeferedLayoutUpdate are not reset here and are reassigned or
        /// left by GetSnapshot.
        /// </summary>
        private void ClearSavedData()
        {
            this.DatabaseUniqueName = null;
            this.CubeUniqueName = null;
            this.MeasureGroupUniqueName = null;
            this.Rows.Clear();
            this.Columns.Clear();
            this.Filters.Clear();
            this.Measures.Clear();
            this.RowMembersToExpand.Clear();
            this.ColumnMembersToExpand.Clear();
            this.AdvancedFilterExpressionGroups.Clear();
            this.SortDescriptors.Clear();
            this.LevelSortDirections.Clear();
        }
        private void GetDataSourceType()
        {
            // Decides by the runtime type's simple name: only a type named exactly FlatDataSource
            // counts as flat, and every other data source, including a subclass with another name,
            // is treated as XMLA.
            if (this.datasource.GetType().Name == "FlatDataSource")
                this.DataSourceType = DataSourceType.Flat;
            else
                this.DataSourceType = DataSourceType.Xmla;
        }
        private void GetXmlaDataSourceSpecificProperties()
        {
            Type dataSourceType = this.datasource.GetType();

            // Database is read by reflection, so a source without a public Database property, or
            // whose value is not an IOlapElement, leaves DatabaseUniqueName null.
            PropertyInfo databaseProperty = dataSourceType.GetProperty("Database");
            if (databaseProperty != null)
            {
                IOlapElement database = databaseProperty.GetValue(this.datasource, null) as IOlapElement;
                if (database != null)
                    this.DatabaseUniqueName = database.UniqueName;
            }
        }
        /// <summary>
        /// Copies one area into saved models; items that are not IFilterViewModel are skipped, and
        /// each kept item is wrapped in a new SavedFilterViewModel built from the live filter.
        /// </summary>
        private static void SaveHierarchies(AreaItemsCollection areaItemsCollection, List<SavedFilterViewModel> destinationList)
        {
            IFilterViewModel filterModal;

            foreach (var areaItem in areaItemsCollection)
            {
                filterModal = areaItem as IFilterViewModel;
                if (filterModal != null)
                    destinationList.Add(new SavedFilterViewModel(filterModal));
            }
        }
        /// <summary>
        /// Stores only the unique names of measure view models found in the area; other item kinds
        /// are ignored.
        /// </summary>
        private static void SaveMeasures(AreaItemsCollection areaItemsCollection, List<string> Measures)
        {
            IMeasureViewModel measureModal;

            foreach (var areaItem in areaItemsCollection)
            {
                measureModal = areaItem as IMeasureViewModel;
                if (measureModal != null)
                    Measures.Add(measureModal.Measure.UniqueName);
            }
        }
        private void SaveAdvancedFilters()
        {
            // Sources without ISupportFilters, or with no filter expressions, save no groups.
            ISupportFilters filterableDataSource = this.datasource as ISupportFilters;
            if (filterableDataSource == null || filterableDataSource.FilterExpressions == null)
                return;

            var filterViewModels = datasource.Rows.Concat(datasource.Columns).Concat(datasource.Filters).Cast<IFilterViewModel>();
            // Expressions reference their group, so collecting each expression's Group and
            // applying Distinct yields every group once even when it holds several expressions;
            // for example, three expressions spread over two groups give two saved groups.
            var groups = from fe in filterableDataSource.FilterExpressions
                         select fe.Group;
            var filterExpressionGroups = groups.Distinct().Cast<LogicalFilterExpressionGroup>();

            SavedFilterExpressionGroup savedFilterExpressionGroup;

            foreach (var filterGroup in filterExpressionGroups)
            {
                savedFilterExpressionGroup = new SavedFilterExpressionGroup();
                savedFilterExpressionGroup.Operator = filterGroup.Operator;
                // The group type is decided from the first expression only: a label condition
                // makes the whole group a label group, and anything else makes it a value group.
                savedFilterExpressionGroup.GroupType = filterGroup.Expressions[0] is LabelConditionExpression ? SavedFilterExpressionGroupType.LabelConditionGroup : SavedFilterExpressionGroupType.ValueConditionGroup;

                SaveFilterExpressionsForGroup(savedFilterExpressionGroup, filterGroup, filterViewModels);

                this.AdvancedFilterExpressionGroups.Add(savedFilterExpressionGroup);
            }
        }
        /// <summary>
        /// Converts each live expression into its saved form, copying the condition text, level,
        /// owning hierarchy and value; the group type chosen by the caller decides which conversion
        /// applies to every expression in the group.
        /// </summary>
        private static void SaveFilterExpressionsForGroup(SavedFilterExpressionGroup savedGroup, LogicalFilterExpressionGroup group, IEnumerable<IFilterViewModel> allFilterViewModels)
        {
            if (savedGroup.GroupType == SavedFilterExpressionGroupType.LabelConditionGroup)
            {
                foreach (var filterExpression in group.Expressions)
                {
                    var labelExpression = filterExpression as LabelConditionExpression;
					// Only the first entry of Values is saved, so a label condition is restored
					// with a single value.
					savedGroup.Expressions.Add(new SavedLabelConditionExpression() { Condition = labelExpression.Condition.ToString(), LevelUniqueName = labelExpression.Level.UniqueName, HierarchyUniqueName = labelExpression.Level.ParentHierarchy.UniqueName, Value = labelExpression.Values[0] });
                }
            }

            if (savedGroup.GroupType == SavedFilterExpressionGroupType.ValueConditionGroup)
            {
                foreach (var filterExpression in group.Expressions)
                {
                    // In a value group, ValueConditionExpression items keep a list of values of
                    // which only the first is saved; any other item is treated as a top-value
                    // expression with a single Value and an IsTop flag.
                    if (filterExpression is ValueConditionExpression)
                    {
                        var valueFilterExpression = filterExpression as ValueConditionExpression;
						savedGroup.Expressions.Add(new SavedValueConditionExpression() { Condition = valueFilterExpression.Condition.ToString(), HierarchyUniqueName = valueFilterExpression.Level.ParentHierarchy.UniqueName, LevelUniqueName = valueFilterExpression.Level.UniqueName, Value = valueFilterExpression.Values[0], MeasureName = valueFilterExpression.Measure.UniqueName });
                    }
                    else
                    {
                        var topFilterExpression = filterExpression as TopValueConditionExpression;
						savedGroup.Expressions.Add(new SavedTopValueConditionExpression() { Condition = topFilterExpression.Condition.ToString(), IsTop = topFilterExpression.IsTop, HierarchyUniqueName = topFilterExpression.Level.ParentHierarchy.UniqueName, LevelUniqueName = topFilterExpression.Level.UniqueName, MeasureName = topFilterExpression.Measure.UniqueName, Value = topFilterExpression.Value });
                    }
                }
            }
        }
        /// <summary>
        /// Positions are registered completely before the resolver's root is walked, and the walk
        /// starts from an empty path.
        /// </summary>
        private void SaveExpandedMembers(IResultAxis axis, List<List<string>> savedTuples)
        {
            axis.TupleResolver.CompleteRegisterPositions();
            var prevItem = new List<string>();
            GetExpandedMembersList(axis.TupleResolver.RootPositionInfo, savedTuples, prevItem);
        }
        /// <summary>
        /// Walks the resolver tree depth first, building for each node the path of keys from the
        /// root; every expanded node contributes a copy of its path, so a root with expanded A
        /// containing expanded A1 produces [A] and [A, A1].
        /// </summary>
        private void GetExpandedMembersList(PositionItemInfo<string, object> rootItem, List<List<string>> itemsList, List<string> parentList)
        {
            List<string> newList;

            // Children are visited in ascending PositionItemDepth order, which fixes the order of
            // the saved tuples.
            var items = rootItem.Values.OrderBy(pi => pi.PositionItemDepth);

            foreach (var item in items)
            {
                //copy parent List and append "item.Key" to the copied list.
                newList = parentList.ToList();
                if (item.HierarchyKey != null)
                    newList.Add(item.Key);
                else
                    newList.Add(item.Key);

                if (item.IsExpanded)
                {
                    // A separate copy is stored so the list handed down to the recursive call is
                    // not the same object as the one kept in the result.
                    itemsList.Add(newList.ToList());
                }

                // Recursion continues into nodes with children and also into nodes without a
                // hierarchy key, whose keys still become part of the path.
                if (item.Count > 0 || item.HierarchyKey == null)
                {
                    this.GetExpandedMembersList(item, itemsList, newList);
                }
            }
        }
        /// <summary>
        /// Each data source sort descriptor pairs a tuple with a direction; it is flattened to the
        /// direction name followed by the tuple's member unique names, for example [Descending, m1,
        /// m2].
        /// </summary>
        private void SaveSortDescriptors()
        {
            //the first string in each List is the sort direction
            var descriptors = this.datasource.SortDescriptors;
            List<string> sortDescriptor;
            foreach (var descriptor in descriptors)
            {
                sortDescriptor = new List<string>();
                sortDescriptor.Add(descriptor.Value.ToString());

                sortDescriptor.AddRange(descriptor.Key.Members.Select(m => m.UniqueName));

                this.SortDescriptors.Add(sortDescriptor);
            }
        }

        /// <summary>
        /// Level sorts are flattened to two-element lists holding the key and the direction name.
        /// </summary>
        private void SaveLevelSortDirections()
        {
            foreach (var levelSort in datasource.LevelSortDirections)
                LevelSortDirections.Add(new List<string>(2) { levelSort.Key, levelSort.Value.ToString() });
        }

        #endregion // Getting snapshot from data source methods

        #region Restoring data source snapshot methods

        /// <summary>
        /// Raised by OnRestoreCompleted at the end of a restore, with the time elapsed since
        /// BeginRestore and all error text gathered along the way.
        /// </summary>
        internal event EventHandler<DataSourceSnapshotRestoreCompletedEventArgs> RestoreCompleted;

        /// <summary>
        /// Restore progress state: the start time used for the elapsed time, the number of
        /// hierarchies whose filter models have not yet been processed, and the filter models
        /// created from the saved areas.
        /// </summary>
        DateTime fillStart;
        int remainingHierarchies;
        List<IFilterViewModel> filterViewModelsToAdd;

        /// <summary>
        /// Starts a restore and returns before the work is done; completion is signalled only
        /// through RestoreCompleted. The source's areas are cleared right away by
        /// InitializeRestore.
        /// </summary>
        internal void BeginRestore(DataSourceBase dataSource)
        {
            this.datasource = dataSource;
            this.InitializeRestore();

            // Main restore step, run after the XMLA database and cube have been switched, or at
            // once for a flat source; its sender and arguments are not used.
            RunWorkerCompletedEventHandler restoreFunction = delegate(object s, RunWorkerCompletedEventArgs e)
            {
                //if cube doesn't exist 
                if (this.datasource.Cube == null)
                {
                    this.OnRestoreCompleted(false);
                    return;
                }

                // Deferral is forced on while hierarchies and measures are added; it is turned off
                // again once the areas are filled, and OnRestoreCompleted finally restores the
                // saved value.
                this.datasource.DeferredLayoutUpdate = true;

                // The saved measure group is applied only when a name was saved and the source
                // lists at least one measure group.
                if (!string.IsNullOrEmpty(this.MeasureGroupUniqueName) && this.datasource.MeasureGroups != null && this.datasource.MeasureGroups.Count > 0)
                    this.datasource.MeasureGroup = this.datasource.MeasureGroups[this.MeasureGroupUniqueName];

                // All hierarchies of all dimensions are gathered once and searched by unique name,
                // both for the areas and for the advanced filters.
                var allHierarchies = dataSource.Cube.Dimensions.SelectMany(pd => pd.Hierarchies).ToList();

                // Filter models are created in the order Rows, Columns, Filters, and each
                // hierarchy that is found also increments remainingHierarchies.
                this.CreateFilterViewModelsFromSavedHierarchies((from h in this.Rows select h.HierarchyUniqueName).ToList(), allHierarchies);
                this.CreateFilterViewModelsFromSavedHierarchies((from h in this.Columns select h.HierarchyUniqueName).ToList(), allHierarchies);
                this.CreateFilterViewModelsFromSavedHierarchies((from h in this.Filters select h.HierarchyUniqueName).ToList(), allHierarchies);

                this.RestoreAdvancedFilters(allHierarchies);


                // When no hierarchy was recreated, either only measures are restored and the
                // ResultChanged handler then drives tuple expansion, or nothing is left and the
                // restore completes without filter or sort restoration.
                if (filterViewModelsToAdd.Count == 0)
                {
                    if (this.Measures.Count > 0)
                    {
                        this.AddMeasuresToDataSource();
                        this.datasource.ResultChanged += this.DataSource_ResultChanged;
                        this.datasource.DeferredLayoutUpdate = false;
                    }
                    else
                    {
                        // While deferral is still on, the grid is refreshed directly before the
                        // restore finishes.
                        if(this.datasource.DeferredLayoutUpdate)
                            this.datasource.RefreshGrid();

                        this.OnRestoreCompleted(false);
                    }
                }
                else
                {
                    // Each filter model is processed, and the areas are filled only when the last
                    // member-processing worker completes.
                    foreach (var filterViewModel in this.filterViewModelsToAdd)
                    {
                        ProcessFilterViewModel(filterViewModel);
                    }
                }
            };

            //wait until databases loaded and call restoreFunction
            //when databases are loaded, check whether the current database is same as one that is supposed to be restored
            //if not - load cubes and continue by calling restoreFunction
            if (this.DataSourceType == DataSourceType.Xmla)
                RestoreXmlaSpecificProperties(restoreFunction);
            else
                restoreFunction.Invoke(null, null);
        }

        /// <summary>
        /// Resets the per-restore counters, the pending filter-model list and the error buffer,
        /// then empties the source's Rows, Columns, Filters and Measures so restored items do not
        /// mix with existing ones.
        /// </summary>
        private void InitializeRestore()
        {
            this.fillStart = DateTime.Now;
            this.remainingHierarchies = 0;
            this.currentRowTupleIndex = 0;
            this.currentColumnTupleIndex = 0;
            this.loadWorkersCount = 0;
            this.filterViewModelsToAdd = new List<IFilterViewModel>();

            this.restoreErrors = new StringBuilder();

            this.datasource.Rows.Clear();
            this.datasource.Columns.Clear();
            this.datasource.Filters.Clear();
            this.datasource.Measures.Clear();
        }

        /// <summary>
        /// Chains the XMLA steps: wait until the database list is available, then restore the
        /// database, then the cube, with each step started from the previous worker's completion.
        /// </summary>
        private void RestoreXmlaSpecificProperties(RunWorkerCompletedEventHandler continuation)
        {
            BackgroundWorker waitDatabasesWorker = this.GetWaitDatabasesWorker();
            waitDatabasesWorker.RunWorkerCompleted += (s, e) =>
            {
                this.RestoreDatabase(continuation);
            };

            waitDatabasesWorker.RunWorkerAsync();
        }
        /// <summary>
        /// Without a saved database name, the current database is kept and the chain moves straight
        /// to the cube.
        /// </summary>
        private void RestoreDatabase(RunWorkerCompletedEventHandler continuation)
        {
            if (string.IsNullOrEmpty(this.DatabaseUniqueName))
            {
                this.RestoreCube(continuation);
                return;
            }

            BackgroundWorker restoreDatabaseWorker = this.GetDatabaseRestoreWorker();
            restoreDatabaseWorker.RunWorkerCompleted += (s, e) =>
            {
                this.RestoreCube(continuation);
            };

            restoreDatabaseWorker.RunWorkerAsync();
        }
        private void RestoreCube(RunWorkerCompletedEventHandler continuation)
        {
            // A cube load is needed when no cube is set but a name was saved, or when the current
            // cube's name differs from the saved one; for example, current A and saved B loads B,
            // while current A and saved A continues at once.
            if ((this.datasource.Cube == null && !string.IsNullOrWhiteSpace(this.CubeUniqueName)) ||
                (this.datasource.Cube != null && this.datasource.Cube.UniqueName != this.CubeUniqueName))
            {
                BackgroundWorker restoreCubeWorker = this.GetCubeRestoreWorker();
                // The continuation runs as the cube worker's RunWorkerCompleted handler, so it
                // starts only after measure groups have loaded or the cube has been reported
                // missing.
                restoreCubeWorker.RunWorkerCompleted += continuation;

                restoreCubeWorker.RunWorkerAsync();
            }
            else
            {
                continuation.Invoke(null, null);
            }
        }

        /// <summary>
        /// Builds a worker whose DoWork blocks until the source's Databases property is non-null,
        /// using a ManualResetEvent that is set from PropertyChanged.
        /// </summary>
        private BackgroundWorker GetWaitDatabasesWorker()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                ManualResetEvent mre = null;

                // ServerUri is looked up by reflection as a Uri property with no index parameters;
                // a source without it skips the wait entirely.
                var serverUriProperty = this.datasource.GetType().GetProperty(SERVER_URI_XML_NAME, typeof(Uri), new Type[0]);
                if (serverUriProperty == null)
                    return;

                Uri sourceUri = serverUriProperty.GetValue(this.datasource, null) as Uri;

                if (sourceUri != null)
                {
                    PropertyInfo prop = this.datasource.GetType().GetProperty("Databases");

                    if (prop.GetValue(this.datasource, null) == null)
                    {
                        mre = new ManualResetEvent(false);
                        PropertyChangedEventHandler dataSourcePropertyChanged = null;

                        // The handler releases the wait on the first change to Databases and
                        // detaches itself.
                        dataSourcePropertyChanged = new PropertyChangedEventHandler((s1, e1) =>
                        {
                            if (e1.PropertyName == "Databases")
                            {
                                mre.Set();
                                this.datasource.PropertyChanged -= dataSourcePropertyChanged;
                            }
                        });

                        this.datasource.PropertyChanged += dataSourcePropertyChanged;

                        // Databases is checked again after subscribing because it may have been
                        // set between the first check and the subscription; in that case no
                        // PropertyChanged would arrive and the wait would never end.
                        if (prop.GetValue(this.datasource, null) != null)
                        {
                            this.datasource.PropertyChanged -= dataSourcePropertyChanged;
                            mre.Set();
                        }
                    }
                }
                else
                    this.restoreErrors.AppendLine(SR.GetString("ServerUriNotSet"));

                // The wait runs on the worker thread, so the completion handler that continues the
                // chain fires only after Databases is available or no wait was needed.
                if (mre != null)
                    mre.WaitOne();
            };

            return worker;
        }
        /// <summary>
        /// Builds a worker that switches to the saved database and waits until its cubes have
        /// loaded.
        /// </summary>
        private BackgroundWorker GetDatabaseRestoreWorker()
        {
            BackgroundWorker databaseWorker = new BackgroundWorker();
            databaseWorker.WorkerReportsProgress = true;

            databaseWorker.DoWork += (s, e) =>
            {
                if (string.IsNullOrEmpty(this.DatabaseUniqueName))
                    return;

                ManualResetEvent mre = null;

                PropertyInfo databasesProperty = this.datasource.GetType().GetProperty("Databases");
                PropertyInfo databaseProperty = this.datasource.GetType().GetProperty("Database");

                // Without both Databases and Database properties the database cannot be switched,
                // so the error is recorded and the chain continues.
                if (databasesProperty == null || databaseProperty == null)
                {
                    this.restoreErrors.AppendLine(string.Format(SR.GetString("DatabaseRestoreFailed"), this.DatabaseUniqueName));
                    return;
                }

                var databases = (databasesProperty.GetValue(this.datasource, null)) as IEnumerable<IOlapElement>;
                var currentDatabase = databaseProperty.GetValue(this.datasource, null) as IOlapElement;

                // Nothing is loaded when the current database already has the saved unique name.
                if (currentDatabase == null || currentDatabase.UniqueName != this.DatabaseUniqueName)
                {
                    EventHandler<LoadCubesCompletedEventArgs> loadCubesCompleted = null;

                    loadCubesCompleted = new EventHandler<LoadCubesCompletedEventArgs>
                        ((s1, e1) =>
                            {
                                this.datasource.LoadCubesCompleted -= loadCubesCompleted;
                                mre.Set();
                            });

                    try
                    {
                        // First throws when no database has the saved name; the catch records the
                        // message, and because the handle and subscription are never created, the
                        // worker finishes without waiting.
                        var databaseToLoad = databases.First(element => element.UniqueName == DatabaseUniqueName);
                        mre = new ManualResetEvent(false);
                        this.datasource.LoadCubesCompleted += loadCubesCompleted;
                        // The Database property is set in ProgressChanged rather than here because
                        // BackgroundWorker raises ProgressChanged through the synchronization
                        // context captured when the worker started; the property and the target
                        // database travel in UserState.
                        databaseWorker.ReportProgress(100, new object[] { databaseProperty, databaseToLoad });
                    }
                    catch (Exception ex)
                    {
                        this.restoreErrors.AppendLine(ex.Message);
                    }
                }

                // Blocks until LoadCubesCompleted fires; its handler detaches itself and releases
                // the wait.
                if (mre != null)
                    mre.WaitOne();
            };

            databaseWorker.ProgressChanged += (s, e) =>
            {
                object[] args = (object[])(e.UserState);
                PropertyInfo pInf = (PropertyInfo)args[0];
                pInf.SetValue(this.datasource, args[1], null);
            };

            return databaseWorker;
        }
        /// <summary>
        /// Builds a worker that selects the saved cube and waits for its measure groups to load.
        /// The wait handle is a local captured by both DoWork and ProgressChanged, so either side
        /// can release it.
        /// </summary>
        private BackgroundWorker GetCubeRestoreWorker()
        {
            ManualResetEvent mre = null;

            BackgroundWorker cubeWorker = new BackgroundWorker();
            cubeWorker.WorkerReportsProgress = true;

            cubeWorker.DoWork += (s, e) =>
            {
                mre = new ManualResetEvent(false);

                EventHandler<AsyncCompletedEventArgs> loadMeasureGroupsCompleted = null;

                loadMeasureGroupsCompleted = delegate(object s1, AsyncCompletedEventArgs e1)
                {
                    this.datasource.LoadMeasureGroupsCompleted -= loadMeasureGroupsCompleted;
                    if (mre != null)
                        mre.Set();
                };
                // The handler is attached before the cube is set so that
                // LoadMeasureGroupsCompleted cannot be missed, and it detaches itself when it
                // runs.
                this.datasource.LoadMeasureGroupsCompleted += loadMeasureGroupsCompleted;

                // ReportProgress moves the cube lookup and assignment to the thread that started
                // the worker.
                cubeWorker.ReportProgress(100);

                if (mre != null)
                    mre.WaitOne();
            };

            cubeWorker.ProgressChanged += (s, e) =>
            {
                // Looks up the cube by its saved unique name; a null result means the cube is
                // absent.
                ICube cube = this.datasource.Cubes[this.CubeUniqueName];
                if (cube == null)
                {
                    // When the cube is missing, the wait is released directly and the handle
                    // cleared, so the worker ends and the continuation still runs.
                    mre.Set();
                    mre = null;
                    this.restoreErrors.AppendLine(string.Format(SR.GetString("CubeNotFound"), this.CubeUniqueName));
                }
                else
                    this.datasource.Cube = cube;
            };

            return cubeWorker;
        }

        /// <summary>
        /// Turns saved hierarchy names into new filter models queued for adding; names with no
        /// matching hierarchy are reported and skipped, so they are not counted in
        /// remainingHierarchies.
        /// </summary>
        private void CreateFilterViewModelsFromSavedHierarchies(List<string> savedHierarchyNames, List<IHierarchy> dataSourceHierarchies)
        {
            foreach (var savedHierarchyName in savedHierarchyNames)
            {
                var hierarchyToAdd = dataSourceHierarchies.FirstOrDefault(h => h.UniqueName == savedHierarchyName);
                if (hierarchyToAdd != null)
                {
                    var fvm = this.datasource.CreateFilterViewModel(hierarchyToAdd);
                    this.filterViewModelsToAdd.Add(fvm);

                    this.remainingHierarchies++;
                }
                else
                    this.restoreErrors.AppendLine(string.Format(SR.GetString("HierarchyNotFound"), savedHierarchyName));
            }
        }

        /// <summary>
        /// Number of member-processing workers started and not yet completed; together with
        /// remainingHierarchies it tells when every filter model is ready.
        /// </summary>
        private int loadWorkersCount;
        /// <summary>
        /// Schedules member restoration for one filter model: if its members are still loading, the
        /// work waits for LoadFilterMembersCompleted, and otherwise it runs at once. In both cases
        /// one worker is counted and one hierarchy is marked as processed.
        /// </summary>
        private void ProcessFilterViewModel(IFilterViewModel fvm)
        {
            if (fvm == null)
                return;

            if (fvm.IsLoadingMembers)
            {
                this.loadWorkersCount++;
                fvm.LoadFilterMembersCompleted += this.ProcessFilterViewModelMembers;
            }
            else
            {
                this.loadWorkersCount++;
                // UserState true tells the handler it was called directly, so it skips detaching
                // from an event it was never attached to.
                this.ProcessFilterViewModelMembers(fvm, new AsyncCompletedEventArgs(null, false, true));
            }

            this.remainingHierarchies--;
        }
        private void ProcessFilterViewModelMembers(object sender, AsyncCompletedEventArgs e)
        {
            var fvm = (IFilterViewModel)sender;
            // A UserState that is not a bool counts as false, which is the case when the handler
            // is invoked by the event.
            var lockValues = e.UserState as bool? ?? false;

            if (!lockValues)
                fvm.LoadFilterMembersCompleted -= this.ProcessFilterViewModelMembers;

            BackgroundWorker worker = new BackgroundWorker();
            // Runs on a background thread because ExpandFilterMembers may block while members
            // load.
            worker.DoWork += (s, a) =>
            {
                if (fvm.FilterMembers != null)
                {
                    SavedFilterViewModel filterVM;
                    var areaItems = this.Rows.Concat(this.Columns).Concat(this.Filters);
                    // The saved state for this hierarchy is looked up by unique name across all
                    // three saved areas.
                    filterVM = areaItems.FirstOrDefault(sfvm => sfvm.HierarchyUniqueName == fvm.Hierarchy.UniqueName);

                    // Two passes follow: the first expands saved expanded and null-selected
                    // members, and the second walks the full tree to unselect the saved members
                    // and collapse everything.
                    foreach (var filterMember in fvm.FilterMembers)
                    {
                        this.ExpandFilterMembers(fvm, filterMember, filterVM);
                    }

                    foreach (var filterMember in fvm.FilterMembers)
                    {
                        this.SelectAndCollapseMembers(filterMember, filterVM);
                    }
                }
            };

            // RunWorkerCompleted runs once per worker, and only the call that finds both counters
            // at zero adds the view models, attaches the ResultChanged handler and ends deferral;
            // for example, with three filter models the third completion does it.
            worker.RunWorkerCompleted += (s, a) =>
            {
                this.loadWorkersCount--;
                //add view models to the datasource only when restoring states of all filters has finished
                if (this.remainingHierarchies == 0 && this.loadWorkersCount == 0)
                {
                    this.AddViewModelsToDataSource();

                    fvm.ViewModel.ResultChanged += this.DataSource_ResultChanged;

                    this.datasource.DeferredLayoutUpdate = false;
                }
            };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Fills the areas from the pending filter models in creation order after restoring the
        /// measure list position, then adds the measures and the level sort directions.
        /// </summary>
        private void AddViewModelsToDataSource()
        {
            this.datasource.MeasureListLocation = this.MeasureListLocation;
            this.datasource.MeasureListIndex = this.MeasureListIndex;

            // A model goes into every area whose saved list names its hierarchy.
            foreach (var fvm in this.filterViewModelsToAdd)
            {
                //row areas
                if (this.Rows.Select(h => h.HierarchyUniqueName).Contains(fvm.Hierarchy.UniqueName))
                {
                    this.datasource.Rows.Add(fvm);
                }
                //column areas
                if (this.Columns.Select(h => h.HierarchyUniqueName).Contains(fvm.Hierarchy.UniqueName))
                {
                    this.datasource.Columns.Add(fvm);
                }
                //filter areas
                if (this.Filters.Select(h => h.HierarchyUniqueName).Contains(fvm.Hierarchy.UniqueName))
                {
                    this.datasource.Filters.Add(fvm);
                }
            }

            this.AddMeasuresToDataSource();

            this.RestoreLevelSortDirections();
        }
        /// <summary>
        /// Recreates measure view models from the saved unique names in saved order; names not
        /// found in the cube are recorded as errors and skipped.
        /// </summary>
        private void AddMeasuresToDataSource()
        {
            var measuresList = this.Measures;
            measuresList.ForEach(measureUniqueName =>
            {
                var measure = this.datasource.Cube.Measures.FirstOrDefault(m => m.UniqueName == measureUniqueName);
                if (measure != null)
                {
                    IMeasureViewModel measureModel = this.datasource.CreateMeasureViewModel(measure);
                    this.datasource.Measures.Add(measureModel);
                }
                else
                    this.restoreErrors.AppendLine(string.Format(SR.GetString("MeasureNotFound"), measureUniqueName));
            });
        }

        /// <summary>
        /// Error text collected during a restore; failures are appended here while the restore
        /// carries on, and the text is passed to RestoreCompleted.
        /// </summary>
        private StringBuilder restoreErrors;

        /// <summary>
        /// Next tuple to expand on each axis; columns are expanded first, then rows.
        /// </summary>
        private int currentColumnTupleIndex;
        private int currentRowTupleIndex;
        /// <summary>
        /// One-shot handler: it detaches itself each time and each expansion step reattaches it, so
        /// every ResultChanged advances the expansion by exactly one tuple until both lists are
        /// done.
        /// </summary>
        void DataSource_ResultChanged(object sender, AsyncCompletedEventArgs e)
        {
            var ds = (DataSourceBase)sender;
            ds.ResultChanged -= this.DataSource_ResultChanged;

            //if there are tuples to expand, continue to do so
            if (this.currentColumnTupleIndex < this.ColumnMembersToExpand.Count)
            {
                this.ExpandTupleMember(ExecutionContext.Columns);
            }
            else if (this.currentRowTupleIndex < this.RowMembersToExpand.Count)
            {
                this.ExpandTupleMember(ExecutionContext.Rows);
            }
            else
                this.OnRestoreCompleted(true);
        }

        /// <summary>
        /// Ends a restore. With hasHierarchies true, filter member expansion and sort descriptors
        /// are applied to the final result; the saved deferral flag is then put back and
        /// RestoreCompleted is raised.
        /// </summary>
        private void OnRestoreCompleted(bool hasHierarchies = true)
        {
            if (hasHierarchies)
            {
                this.RestoreFilterMembersExpansionStates();
                this.RestoreSortDescriptors();
            }

            this.datasource.DeferredLayoutUpdate = this.DeferedLayoutUpdate;

            if (this.RestoreCompleted != null)
                this.RestoreCompleted(this, new DataSourceSnapshotRestoreCompletedEventArgs(DateTime.Now - this.fillStart, this.restoreErrors.ToString()));
        }

        /// <summary>
        /// Recursively expands the members listed as expanded or null-selected; any other member is
        /// collapsed and its subtree is not visited.
        /// </summary>
        private void ExpandFilterMembers(IFilterViewModel filterViewModel, IFilterMember filterMember, SavedFilterViewModel savedFilterViewModel)
        {
            if (savedFilterViewModel.FilterMembersToExpand.Contains(filterMember.UniqueName) || savedFilterViewModel.NullSelectedMembers.Contains(filterMember.UniqueName))
                filterMember.IsExpanded = true;
            else
            {
                filterMember.IsExpanded = false;
                return; //if members are collapsed, child filter members will also be collapsed
            }

            ManualResetEvent mre = null;

            EventHandler<AsyncCompletedEventArgs> asyncCompletedHandler = (sender, args) =>
            {
                mre.Set();
            };

            /*
            this check is necessary because filter member might be not completely initialized yet (this might happen when there are so many
            filter members that they do not fit in one asynchronous request) but we try to expand them here which will result in
            an ArgumentNullException trying to get an empty collection by a hierarchy.
            Example scenario: user expands the whole hierarchy in the filter dropdown and then quickly closes it. That will close the dropdown
            while the members are being asynchronously loaded in the background. And some filter members will be not initalized.
            */
            if (filterViewModel.IsLoadingMembers)
            {
                mre = new ManualResetEvent(false);
                filterViewModel.LoadFilterMembersCompleted += asyncCompletedHandler;
            }

            // If the filter model is still loading, this worker thread blocks until
            // LoadFilterMembersCompleted fires, and only then reads the children.
            if (mre != null)
            {
                mre.WaitOne();
                filterViewModel.LoadFilterMembersCompleted -= asyncCompletedHandler;
            }

            foreach (var child in filterMember.FilterMembers)
            {
                this.ExpandFilterMembers(filterViewModel, child, savedFilterViewModel);
            }
        }
        /// <summary>
        /// Post-order walk: children are handled before the member itself, so every member ends
        /// collapsed, and members listed in FilterMembersToUnSelect have their filter source
        /// unselected.
        /// </summary>
        private void SelectAndCollapseMembers(IFilterMember filterMember, SavedFilterViewModel savedFilterViewModel)
        {
            if (filterMember.FilterMembers != null && filterMember.FilterMembers.Count > 0)
            {
                foreach (var child in filterMember.FilterMembers)
                {
                    this.SelectAndCollapseMembers(child, savedFilterViewModel);
                }
            }

            //first select "all" member
            if (savedFilterViewModel.FilterMembersToUnSelect.Contains(filterMember.UniqueName))
                filterMember.FilterSource.IsSelected = false;

            //then collapse it
            filterMember.IsExpanded = false;
        }

        /// <summary>
        /// Runs after all tuple expansions: for each restored filter model with saved state, every
        /// member's expansion is reset to match the saved expanded list.
        /// </summary>
        private void RestoreFilterMembersExpansionStates()
        {
            var savedFilterViewModel =
                                (from fvm in this.Columns.Concat(this.Rows).Concat(this.Filters)
                                 select fvm).ToList();
            SavedFilterViewModel sfvm;

            foreach (var filterViewModel in this.filterViewModelsToAdd)
            {
                sfvm = savedFilterViewModel.FirstOrDefault(sf => sf.HierarchyUniqueName == filterViewModel.Hierarchy.UniqueName);
                //Collapse every loaded member and then expand members that are saved as expanded
                if (sfvm != null)
                {
                    foreach (var filterMember in filterViewModel.FilterMembers)
                    {
                        CollapsetMembers(filterMember, sfvm.FilterMembersToExpand);
                    }
                }
            }
        }
        /// <summary>
        /// Children are visited before the member, and IsExpanded is then set true only for members
        /// whose unique name is in the saved list.
        /// </summary>
        private void CollapsetMembers(IFilterMember filterMember, IList<string> savedFilterMembersToExpand)
        {
			if (filterMember.FilterMembers != null)
			{
				foreach (var child in filterMember.FilterMembers)
				{
					this.CollapsetMembers(child, savedFilterMembersToExpand);
				}
			}

			if (savedFilterMembersToExpand.Contains(filterMember.UniqueName))
				filterMember.IsExpanded = true;
			else
				filterMember.IsExpanded = false;
        }
        /// <summary>
        /// Expands the next saved tuple on the given axis. An exhausted column list moves on to
        /// rows, and an exhausted row list completes the restore.
        /// </summary>
        private void ExpandTupleMember(ExecutionContext context)
        {
            bool isRows = context == ExecutionContext.Rows;
            int count = isRows ? this.RowMembersToExpand.Count : this.ColumnMembersToExpand.Count;

            if (isRows)
            {
                if (count == 0 || count == this.currentRowTupleIndex)
                {
                    this.OnRestoreCompleted(true);
                    return;
                }
            }
            else if (count == 0 || count == this.currentColumnTupleIndex)
            {
				ExpandTupleMember(ExecutionContext.Rows);
				return;
            }

            // Saved member names for the current tuple, outermost first; the index is advanced
            // before the lookup so a failed lookup does not repeat the same tuple.
            List<string> memberUniqueNames = isRows ? this.RowMembersToExpand[this.currentRowTupleIndex] : this.ColumnMembersToExpand[this.currentColumnTupleIndex];

            //increment index of the tuple in preparation for next time expansion
            int nextIndex = isRows ? ++this.currentRowTupleIndex : ++this.currentColumnTupleIndex;

            IResultAxis axis = isRows ? this.datasource.Result.RowAxis : this.datasource.Result.ColumnAxis;
            // Positions are registered before GetIndex so the root can resolve the path to a tuple
            // index, which is -1 when no tuple matches.
            axis.TupleResolver.CompleteRegisterPositions();
            int result = axis.TupleResolver.RootPositionInfo.GetIndex(memberUniqueNames.ToArray());

            // A failure is recorded with the innermost member name and the axis, and the next
            // tuple is tried; for example, with two column tuples where the first fails, the index
            // becomes 1, the second is tried, and after it the count check at the top moves to
            // rows.
            if (result == -1)
            {
                this.restoreErrors.AppendLine(string.Format(CultureInfo.InvariantCulture, SR.GetString("MemberExpansionError"), memberUniqueNames.Last(), context));

                if (nextIndex > count)
                {
                    if (isRows)
                        this.OnRestoreCompleted(true);
                    else
                        this.ExpandTupleMember(ExecutionContext.Rows);
                }
                else
                    this.ExpandTupleMember(context);
            }
            else
            {
                ITuple tupple = axis.Tuples[result];
                // The member to switch is the one at the saved path's depth; for example, a
                // two-name path uses Members[1].
                IMember lastMember = tupple.Members[memberUniqueNames.Count - 1];

                // The handler is attached before SwitchAxisMember so that the resulting
                // ResultChanged continues with the next tuple.
                this.datasource.ResultChanged += this.DataSource_ResultChanged;
                this.datasource.SwitchAxisMember(lastMember);
            }
        }

        /// <summary>
        /// Rebuilds advanced filters; a source without ISupportFilters reports an error only when
        /// groups were saved.
        /// </summary>
        private void RestoreAdvancedFilters(List<IHierarchy> allHierarchies)
        {
            var filterableDataSource = this.datasource as ISupportFilters;
            if (filterableDataSource == null && this.AdvancedFilterExpressionGroups.Count > 0)
            {
                this.restoreErrors.AppendLine(SR.GetString("ExcelStyleFiltersLoadingFailed"));
                return;
            }

            if (filterableDataSource == null || this.AdvancedFilterExpressionGroups.Count == 0)
                return;

            // Expressions from all groups are flattened into one list, and each expression still
            // points to its own new group through Group, which is how SaveAdvancedFilters recovers
            // the groups.
            var filterExpressions = new List<IFilterExpression>();
            LogicalFilterExpressionGroup newGroup;

            foreach (var savedGroup in this.AdvancedFilterExpressionGroups)
            {
                newGroup = new LogicalFilterExpressionGroup();
                newGroup.Operator = savedGroup.Operator;

                RestoreFilterExpressionsForGroup(savedGroup, newGroup, allHierarchies);
                foreach (var expression in newGroup.Expressions)
                    filterExpressions.Add(expression);
            }

            // Assigning the list replaces any filter expressions the source had.
            filterableDataSource.FilterExpressions = filterExpressions;
        }
        private void RestoreFilterExpressionsForGroup(SavedFilterExpressionGroup savedGroup, LogicalFilterExpressionGroup newGroup, List<IHierarchy> allHierarchies)
        {
			// Label groups need only the hierarchy and level, while value groups also resolve the
			// measure from the current cube.
			if (savedGroup.GroupType == SavedFilterExpressionGroupType.LabelConditionGroup)
			{
				foreach (SavedFilterExpressionBase filterExpression in savedGroup.Expressions)
				{
					LabelConditionExpression newFilterExpression = new LabelConditionExpression();
					SavedLabelConditionExpression savedLabelFilterExpression = filterExpression as SavedLabelConditionExpression;
					// Condition text is parsed case-insensitively, and a name that is not in the
					// enum makes Enum.Parse throw ArgumentException.
					newFilterExpression.Condition = (LabelFilterCondition)Enum.Parse(typeof(LabelFilterCondition), savedLabelFilterExpression.Condition, true);
					newFilterExpression.Group = newGroup;
					var labelHierarchy = allHierarchies.FirstOrDefault(h => h.UniqueName == savedLabelFilterExpression.HierarchyUniqueName);
					if (labelHierarchy == null)
					{
						this.restoreErrors.AppendLine(string.Format(SR.GetString("HierarchyNotFound"), savedLabelFilterExpression.HierarchyUniqueName));
						continue;
					}
					// FirstOrDefault leaves Level null when the saved level is not in the
					// hierarchy.
					newFilterExpression.Level = labelHierarchy.Levels.FirstOrDefault(l => l.UniqueName == savedLabelFilterExpression.LevelUniqueName);
					newFilterExpression.Values = new List<string>() { savedLabelFilterExpression.Value };
					newGroup.Expressions.Add(newFilterExpression);
				}


			}
			else
			{
				var measures = datasource.Cube.Measures;

				if (savedGroup.GroupType == SavedFilterExpressionGroupType.ValueConditionGroup)
				{
					foreach (SavedFilterExpressionBase filterExpression in savedGroup.Expressions)
					{
						var valueHierarchy = allHierarchies.FirstOrDefault(h => h.UniqueName == filterExpression.HierarchyUniqueName);
						if (valueHierarchy == null)
						{
							this.restoreErrors.AppendLine(string.Format(SR.GetString("HierarchyNotFound"), filterExpression.HierarchyUniqueName));
							continue;
						}
						// Top-value expressions keep a single Value and IsTop, while plain value
						// expressions wrap their value in a one-element list.
						if (filterExpression is SavedTopValueConditionExpression)
						{
							TopValueConditionExpression newFilterExpression = new TopValueConditionExpression();
							SavedTopValueConditionExpression savedTopValueFilterExpression = filterExpression as SavedTopValueConditionExpression;
							newFilterExpression.Condition = (TopValueFilterCondition)Enum.Parse(typeof(TopValueFilterCondition), savedTopValueFilterExpression.Condition, true);
							newFilterExpression.Group = newGroup;
							newFilterExpression.IsTop = savedTopValueFilterExpression.IsTop;
							newFilterExpression.Level = newFilterExpression.Level = valueHierarchy.Levels.FirstOrDefault(l => l.UniqueName == savedTopValueFilterExpression.LevelUniqueName);
							// First raises InvalidOperationException when no measure in the cube
							// has the saved name.
							newFilterExpression.Measure = measures.First(m => m.UniqueName == savedTopValueFilterExpression.MeasureName);
							newFilterExpression.Value = savedTopValueFilterExpression.Value;
							newGroup.Expressions.Add(newFilterExpression);
						}
						else
						{
							ValueConditionExpression newFilterExpression = new ValueConditionExpression();
							SavedValueConditionExpression savedValueFilterExpression = filterExpression as SavedValueConditionExpression;
							newFilterExpression.Condition = (ValueFilterCondition)Enum.Parse(typeof(ValueFilterCondition), savedValueFilterExpression.Condition, true);
							newFilterExpression.Group = newGroup;
							newFilterExpression.Level = newFilterExpression.Level = valueHierarchy.Levels.FirstOrDefault(l => l.UniqueName == savedValueFilterExpression.LevelUniqueName);
							newFilterExpression.Measure = measures.First(m => m.UniqueName == savedValueFilterExpression.MeasureName);
							newFilterExpression.Values = new List<double>() { savedValueFilterExpression.Value };
							newGroup.Expressions.Add(newFilterExpression);
						}
					}
				}
			}
		}

        /// <summary>
        /// Reapplies saved sorts to the column axis: each saved list drops its direction string, so
        /// [Ascending, m1, m2] looks up the tuple [m1, m2], and tuples with no match are skipped
        /// without an error.
        /// </summary>
        private void RestoreSortDescriptors()
        {
            //sorting can only be applied to the column axis
            var sortDescriptors = this.datasource.Result.ColumnAxis.TupleResolver;
            sortDescriptors.CompleteRegisterPositions();

            string[] memberUniqueNames;
            int tupleIndex;
            SortDirection sortDirection;

            foreach (var sortedTuple in this.SortDescriptors)
            {
                memberUniqueNames = new string[sortedTuple.Count - 1];

                for (int i = 1; i < sortedTuple.Count; i++)
                {
                    memberUniqueNames[i - 1] = sortedTuple[i];
                }

                tupleIndex = sortDescriptors.RootPositionInfo.GetIndex(memberUniqueNames);

                if (tupleIndex != -1)
                {
                    // The direction is parsed case-insensitively from the first string.
                    sortDirection = (SortDirection)Enum.Parse(typeof(SortDirection), sortedTuple[0], true);
                    this.datasource.SortDescriptors.Add(
                        new KeyValuePair<ITuple, SortDirection>(this.datasource.Result.ColumnAxis.Tuples[tupleIndex], sortDirection));
                }
            }

            // The grid is refreshed only when at least one sort descriptor is present on the
            // source.
            if (this.datasource.SortDescriptors.Count > 0)
                this.datasource.RefreshGrid();

        }

        /// <summary>
        /// Replaces the source's level sort directions with the saved pairs, parsing each direction
        /// case-insensitively.
        /// </summary>
        private void RestoreLevelSortDirections()
        {
            this.datasource.LevelSortDirections.Clear();
            foreach (var levelSort in LevelSortDirections)
                datasource.LevelSortDirections.Add(new KeyValuePair<string, System.ComponentModel.ListSortDirection>(levelSort[0], (System.ComponentModel.ListSortDirection)Enum.Parse(typeof(System.ComponentModel.ListSortDirection), levelSort[1], true)));
        }

        #endregion // Restoring data source snapshot methods

        #region Serializing methods

        /// <summary>
        /// Serializes to an indented string; WriteEndDocument closes the root element that
        /// AppendRootElement leaves open.
        /// </summary>
        internal string ToXmlString()
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                WriteXmlInformation(writer);
                writer.WriteEndDocument();
                writer.Flush();
            }

            return builder.ToString();
        }

        internal void ToXmlStream(Stream stream)
        {
            // Truncates the stream before writing so no bytes from earlier content remain;
            // SetLength requires a seekable, writable stream.
            stream.SetLength(0);

            XmlWriterSettings settings = new XmlWriterSettings();
            // Written as UTF-16 through UnicodeEncoding, which emits a byte order mark by default.
            settings.Encoding = new UnicodeEncoding();
            settings.Indent = true;


            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                WriteXmlInformation(writer);
                writer.WriteEndDocument();
                writer.Flush();
            }
        }

        /// <summary>
        /// Writes the fields in a fixed order. Empty lists are omitted entirely, and the database,
        /// cube and measure group appear only for XMLA snapshots and only when not null.
        /// </summary>
        private void WriteXmlInformation(XmlWriter writer)
        {
            AppendRootElement(writer);

            writer.WriteElementString(DATASOURCETYPE_XML_NAME, this.DataSourceType.ToString());
            if (this.DataSourceType == DataSourceType.Xmla)
            {
                if (this.DatabaseUniqueName != null)
                    writer.WriteElementString(DATABASE_XML_NAME, this.DatabaseUniqueName);
                if (this.CubeUniqueName != null)
                    writer.WriteElementString(CUBE_XML_NAME, this.CubeUniqueName);
                if (this.MeasureGroupUniqueName != null)
                    writer.WriteElementString(MEASURE_GROUP_XML_NAME, this.MeasureGroupUniqueName);
            }

            AppendListSavedFilterViewModels(ROW_HIERARCHIES_PROPERTY_XML_NAME, this.Rows, writer);
            AppendListSavedFilterViewModels(COLUUMN_HIERARCHIES_PROPERTY_XML_NAME, this.Columns, writer);
            AppendListSavedFilterViewModels(FILTER_HIERARCHIES_PROPERTY_XML_NAME, this.Filters, writer);
            AppendListOfStringPropertyXml(MEASURES_PROPERTY_XML_NAME, this.Measures, writer);
            AppendNestedListsOfStringPropertyXml(EXPANDED_ROW_MEMBERS_PROPERTY_XML_NAME, this.RowMembersToExpand, writer);
            AppendNestedListsOfStringPropertyXml(EXPANDED_COLUMN_MEMBERS_PROPERTY_XML_NAME, this.ColumnMembersToExpand, writer);
            // -1 means no measure-list position was captured, so neither the index nor the
            // location is written.
            if (this.MeasureListIndex != -1)
            {
                writer.WriteElementString(MEASURE_LIST_INDEX_PROPERTY_XML_NAME, this.MeasureListIndex.ToString());
                writer.WriteElementString(MEASURE_LIST_LOCATION_PROPERTY_XML_NAME, this.MeasureListLocation.ToString());
            }

            writer.WriteElementString(DEFERRED_LAYOUT_UPDATE_PROPERTY_XML_NAME, this.DeferedLayoutUpdate ? TRUE_STRING : FALSE_STRING);

            this.AppendAdvancedFiltersXml(writer);
            this.AppendNestedListsOfStringPropertyXml(SORT_DESCRIPTORS_XML_NAME, this.SortDescriptors, writer);

            this.AppendNestedListsOfStringPropertyXml(LEVEL_SORT_DIRECTIONS, this.LevelSortDirections, writer);
        }
        private void AppendRootElement(XmlWriter writer)
        {
            //appending root element
            writer.WriteStartElement(ROOT_ELEMENT_NAME);
        }
        /// <summary>
        /// Writes one element per saved filter model with its hierarchy name and three member
        /// lists; an empty area writes nothing.
        /// </summary>
        private void AppendListSavedFilterViewModels(string elementName, List<SavedFilterViewModel> savedFilterViewModels, XmlWriter writer)
        {
            if (savedFilterViewModels.Count == 0)
                return;

            //appending list containing information about hierarchies
            writer.WriteStartElement(elementName);

            //appending saved filter view models
            foreach (var savedFilterViewModel in savedFilterViewModels)
            {
                writer.WriteStartElement(SAVED_FILTER_VIEW_MODEL_XML_NAME);
                //appending unique name of the hierarchy
                writer.WriteElementString(HIERARCHY_UNIQUE_NAME_XML, savedFilterViewModel.HierarchyUniqueName);
                //appending list of members that should be expanded
                AppendListOfStringPropertyXml(EXPANDED_FILTER_MEMBERS_PROPERTY_XML_NAME, savedFilterViewModel.FilterMembersToExpand, writer);
                //appending tist of members that should be publicly not selected
                AppendListOfStringPropertyXml(NONSELECTED_FILTER_MEMBERS_PROPERTY_XML_NAME, savedFilterViewModel.FilterMembersToUnSelect, writer);
                //appending list of members that should be selected to include null members
                AppendListOfStringPropertyXml(NULLSELECTED_FILTER_MEMBERS_PROPERTY_XML_NAME, savedFilterViewModel.NullSelectedMembers, writer);
                writer.WriteEndElement();
            }

            //closeing tag for the list containing information about hierarchies
            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes each string as a child string element; an empty list writes no element at all, so
        /// on load the list simply stays empty.
        /// </summary>
        private void AppendListOfStringPropertyXml(string elementName, List<string> strings, XmlWriter writer)
        {
            if (strings.Count == 0)
                return;

            writer.WriteStartElement(elementName);

            foreach (var item in strings)
            {
                //It might seem redundant to add name of PROPERTY_XML but it is mandatory for serializer to successfully deserialize the list.
                //For IList<string> element name should be "string"
                writer.WriteElementString(STRING_XML_NAME, item);
            }

            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes one ArrayOfString per inner list inside the named element, and empty inner lists
        /// are skipped; for example, [[a], [], [b, c]] is written as two ArrayOfString elements and
        /// loads back as [[a], [b, c]].
        /// </summary>
        private void AppendNestedListsOfStringPropertyXml(string elementName, List<List<string>> values, XmlWriter writer)
        {
            if (values.Count == 0)
                return;

            writer.WriteStartElement(elementName);

            foreach (var list in values)
            {
                //It might seem redundant to add name of PROPERTY_XML but it is mandatory for serializer to successfully deserialize the list.
                //For IList<List<string>> element name should be ArrayOfString
                this.AppendListOfStringPropertyXml(LIST_OF_STRING_XML_NAME, list, writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each group becomes a SavedFilterExpressionGroup element with Operator, GroupType and
        /// Expressions children, and SetAdvancedFilters counts these three to know when a group is
        /// complete.
        /// </summary>
        private void AppendAdvancedFiltersXml(XmlWriter writer)
        {
            if (this.AdvancedFilterExpressionGroups.Count == 0)
                return;

            writer.WriteStartElement(ADVANCED_FILTER_GROUPS_PROPERTY_XML_NAME);

            foreach (var filterGroup in this.AdvancedFilterExpressionGroups)
            {
                writer.WriteStartElement(SAVED_FILTER_EXPRESSION_GROUP_XML);
                writer.WriteElementString(OPERATOR_PROPERTY_XML, filterGroup.Operator.ToString());
                writer.WriteElementString(GROUP_TYPE_XML, filterGroup.GroupType.ToString());

                writer.WriteStartElement(EXPRESSIONS_PROPERTY_XML);
                foreach (var filterExpression in filterGroup.Expressions)
                {
                    this.AppendFilterExpressionXml(filterExpression, writer);
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
        /// <summary>
        /// Opens one element named after the expression kind, writes the kind-specific fields, then
        /// the shared level, condition and hierarchy fields, and closes the element.
        /// </summary>
        private void AppendFilterExpressionXml(SavedFilterExpressionBase expression, XmlWriter writer)
        {
            if (expression is SavedLabelConditionExpression)
            {
                writer.WriteStartElement(SAVED_LABEL_CONDITION_EXPRESSION_TYPE_NAME);
                writer.WriteElementString(VALUE_XML_NAME, ((SavedLabelConditionExpression)expression).Value);
            }

            var topValueExpression = expression is SavedTopValueConditionExpression;
            if (topValueExpression)
            {
                var topExpression = (SavedTopValueConditionExpression)expression;
                writer.WriteStartElement(SAVED_TOP_VALUE_CONDITION_EXPRESSION_TYPE_NAME);
                // Doubles are formatted with the current culture, the same culture double.Parse
                // uses when the file is read.
                writer.WriteElementString(VALUE_XML_NAME, topExpression.Value.ToString());
                writer.WriteElementString(MEASURE_NAME_XML, topExpression.MeasureName);

                if (((SavedTopValueConditionExpression)expression).IsTop)
                    writer.WriteElementString(IS_TOP_XML, TRUE_STRING);
                else
                    writer.WriteElementString(IS_TOP_XML, FALSE_STRING);
            }

            // The !topValueExpression guard ensures that only one start element is opened for a
            // top-value expression, even if it also passes the value-condition type test.
            if (expression is SavedValueConditionExpression && !topValueExpression)
            {
                var valueExpression = (SavedValueConditionExpression)expression;
                writer.WriteStartElement(SAVED_VALUE_CONDITION_EXPRESSION_TYPE_NAME);
                writer.WriteElementString(VALUE_XML_NAME, valueExpression.Value.ToString());
                writer.WriteElementString(MEASURE_NAME_XML, valueExpression.MeasureName);
            }

            writer.WriteElementString(LEVEL_UNIQUE_NAME_XML, expression.LevelUniqueName);
            writer.WriteElementString(CONDITION_XML, expression.Condition);
            writer.WriteElementString(HIERARCHY_UNIQUE_NAME_XML, expression.HierarchyUniqueName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads a string produced by ToXmlString; every element is dispatched by name and list
        /// elements consume their own subtrees. Loading appends to the lists, so the snapshot's
        /// lists are expected to be empty beforehand.
        /// </summary>
        internal void LoadXmlString(string savedState)
        {
            using (StringReader reader = new StringReader(savedState))
            using (XmlReader xmlReader = XmlReader.Create(reader))
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        this.ProcessCurrentElement(xmlReader);
                    }
                }
            }
        }

        /// <summary>
        /// Same as LoadXmlString but reads from a stream with processing instructions ignored; the
        /// reader detects the encoding, so UTF-16 output from ToXmlStream is accepted.
        /// </summary>
        internal void LoadXmlStream(Stream stream)
        {
            var settings = new XmlReaderSettings();
            settings.IgnoreProcessingInstructions = true;

            using (var xmlReader = XmlReader.Create(stream, settings))
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        this.ProcessCurrentElement(xmlReader);
                    }
                }
            }
        }
        /// <summary>
        /// Scalar elements step to their text node with Read and take its Value, list elements are
        /// handed to subtree readers, and unknown names are ignored.
        /// </summary>
        private void ProcessCurrentElement(XmlReader reader)
        {
            switch (reader.Name)
            {
                case ROOT_ELEMENT_NAME:
                    break;
                case DATASOURCETYPE_XML_NAME:
                    reader.Read();
                    // Enum values are parsed case-insensitively.
                    this.DataSourceType = (DataSourceType)Enum.Parse(typeof(DataSourceType), reader.Value, true);
                    break;
                case DATABASE_XML_NAME:
                    reader.Read();
                    this.DatabaseUniqueName = reader.Value;
                    break;
                case CUBE_XML_NAME:
                    reader.Read();
                    this.CubeUniqueName = reader.Value;
                    break;
                case MEASURE_GROUP_XML_NAME:
                    reader.Read();
                    this.MeasureGroupUniqueName = reader.Value;
                    break;
                case MEASURE_LIST_LOCATION_PROPERTY_XML_NAME:
                    reader.Read();
                    this.MeasureListLocation = (MeasureListLocation)Enum.Parse(typeof(MeasureListLocation), reader.Value, true);
                    break;
                case DEFERRED_LAYOUT_UPDATE_PROPERTY_XML_NAME:
                    reader.Read();
                    this.DeferedLayoutUpdate = bool.Parse(reader.Value);
                    break;
                case MEASURE_LIST_INDEX_PROPERTY_XML_NAME:
                    reader.Read();
                    this.MeasureListIndex = int.Parse(reader.Value);
                    break;
                case ROW_HIERARCHIES_PROPERTY_XML_NAME:
                    this.SetListOfSavedFilterViewModelProperty(reader, this.Rows);
                    break;
                case COLUUMN_HIERARCHIES_PROPERTY_XML_NAME:
                    this.SetListOfSavedFilterViewModelProperty(reader, this.Columns);
                    break;
                case FILTER_HIERARCHIES_PROPERTY_XML_NAME:
                    this.SetListOfSavedFilterViewModelProperty(reader, this.Filters);
                    break;
                case MEASURES_PROPERTY_XML_NAME:
                    this.SetListOfStringProperty(reader, this.Measures);
                    break;
                case EXPANDED_ROW_MEMBERS_PROPERTY_XML_NAME:
                    this.SetNestedListProperty(reader, this.RowMembersToExpand);
                    break;
                case EXPANDED_COLUMN_MEMBERS_PROPERTY_XML_NAME:
                    this.SetNestedListProperty(reader, this.ColumnMembersToExpand);
                    break;
                case ADVANCED_FILTER_GROUPS_PROPERTY_XML_NAME:
                    this.SetAdvancedFilters(reader);
                    break;
                case SORT_DESCRIPTORS_XML_NAME:
                    this.SetNestedListProperty(reader, this.SortDescriptors);
                    break;
                case LEVEL_SORT_DIRECTIONS:
                    this.SetNestedListProperty(reader, this.LevelSortDirections);
                    break;
            }
        }
        /// <summary>
        /// Reads the text of each child element into the list. The first Read positions the subtree
        /// reader on the list element itself, so the loop sees only its children; for example,
        /// Measures with two string children adds two names.
        /// </summary>
        private void SetListOfStringProperty(XmlReader reader, IList<string> destinationList)
        {
            var subReader = reader.ReadSubtree();
            subReader.Read();

            while (subReader.Read())
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    subReader.Read();
                    destinationList.Add(subReader.Value);
                }
            }

            // Closing the subtree reader leaves the parent reader on the list's end element, so
            // the outer loop continues after the list.
            subReader.Close();
        }
        /// <summary>
        /// Each child element is read as its own string list through SetListOfStringProperty on the
        /// subtree reader, which consumes that child's text nodes.
        /// </summary>
        private void SetNestedListProperty(XmlReader reader, IList<List<string>> destinationList)
        {
            var subReader = reader.ReadSubtree();
            subReader.Read();

            while (subReader.Read())
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    var newList = new List<string>();
                    this.SetListOfStringProperty(subReader, newList);

                    destinationList.Add(newList);
                }
            }

            subReader.Close();
        }
        /// <summary>
        /// Fields are collected into one model, which is added when the FilterViewModel end element
        /// is reached; a fresh model is then started for the next one.
        /// </summary>
        private void SetListOfSavedFilterViewModelProperty(XmlReader reader, IList<SavedFilterViewModel> list)
        {
            var subReader = reader.ReadSubtree();
            subReader.Read();

            var savedFilterViewModel = new SavedFilterViewModel();

            while (subReader.Read())
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    // The wrapper element itself carries no data.
                    if (subReader.Name == SAVED_FILTER_VIEW_MODEL_XML_NAME)
                        continue;

                    if (subReader.Name == HIERARCHY_UNIQUE_NAME_XML)
                    {
                        subReader.Read();
                        savedFilterViewModel.HierarchyUniqueName = subReader.Value;
                    }

                    if (subReader.Name == EXPANDED_FILTER_MEMBERS_PROPERTY_XML_NAME)
                    {
                        this.SetListOfStringProperty(reader, savedFilterViewModel.FilterMembersToExpand);
                    }

                    if (subReader.Name == NONSELECTED_FILTER_MEMBERS_PROPERTY_XML_NAME)
                    {
                        this.SetListOfStringProperty(reader, savedFilterViewModel.FilterMembersToUnSelect);
                    }

                    if (subReader.Name == NULLSELECTED_FILTER_MEMBERS_PROPERTY_XML_NAME)
                    {
                        this.SetListOfStringProperty(reader, savedFilterViewModel.NullSelectedMembers);
                    }
                }

                // Checked on every node, not only on elements, because the end tag is what
                // completes a model.
                if (subReader.NodeType == XmlNodeType.EndElement && subReader.Name == SAVED_FILTER_VIEW_MODEL_XML_NAME)
                {
                    list.Add(savedFilterViewModel);
                    savedFilterViewModel = new SavedFilterViewModel();
                }
            }

            subReader.Close();
        }
        /// <summary>
        /// Groups are assembled from the Operator, GroupType and Expressions elements in any order.
        /// </summary>
        private void SetAdvancedFilters(XmlReader reader)
        {
            var subReader = reader.ReadSubtree();
            subReader.Read();

            var savedFilterExpressionGroup = new SavedFilterExpressionGroup();
            // Counts down the three group elements still expected; when it reaches zero the group
            // is complete and added, and the counter is reset to 3 for the next group.
            int currentState = 3;

            while (subReader.Read())
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    switch (subReader.Name)
                    {
                        case OPERATOR_PROPERTY_XML:
                            subReader.Read();
                            savedFilterExpressionGroup.Operator = (LogicalFilterExpressionGroupOperator)Enum.Parse(typeof(LogicalFilterExpressionGroupOperator),
                                subReader.Value, true);
                            currentState--;
                            break;
                        case GROUP_TYPE_XML:
                            subReader.Read();
                            savedFilterExpressionGroup.GroupType = (SavedFilterExpressionGroupType)Enum.Parse(typeof(SavedFilterExpressionGroupType),
                                subReader.Value, true);
                            currentState--;
                            break;
                        case EXPRESSIONS_PROPERTY_XML:
                            // The expressions subtree is read by SetFilterExpressions.
                            this.SetFilterExpressions(reader.ReadSubtree(), savedFilterExpressionGroup.Expressions);
                            currentState--;
                            break;
                        default:
                            break;
                    }

                    if (currentState == 0)
                    {
                        currentState = 3;
                        this.AdvancedFilterExpressionGroups.Add(savedFilterExpressionGroup);
                        savedFilterExpressionGroup = new SavedFilterExpressionGroup();
                    }
                }
            }

            subReader.Close();
        }
        /// <summary>
        /// Builds one saved expression per recognised child element; the Expressions element itself
        /// and any unknown names fall to the default case and are skipped without adding anything.
        /// </summary>
        private void SetFilterExpressions(XmlReader reader, IList<SavedFilterExpressionBase> expressions)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    var filterName = reader.Name;
                    SavedFilterExpressionBase filterExpression;

                    XmlReader subReader;

                    switch (filterName)
                    {
                        case SAVED_LABEL_CONDITION_EXPRESSION_TYPE_NAME:
                            filterExpression = new SavedLabelConditionExpression();
                            subReader = reader.ReadSubtree();
                            // Each expression's fields are read from its own subtree, and shared
                            // fields go through SetSavedFilterExpressionBaseProperty.
                            subReader.Read();
                            while (subReader.Read())
                            {
                                if (subReader.NodeType == XmlNodeType.Element)
                                {
                                    string propertyName = subReader.Name;

                                    switch (propertyName)
                                    {
                                        case VALUE_XML_NAME:
                                            subReader.Read();
                                            ((SavedLabelConditionExpression)filterExpression).Value = subReader.Value;
                                            break;
                                        default:
                                            subReader.Read();
                                            this.SetSavedFilterExpressionBaseProperty(filterExpression, propertyName, subReader.Value);
                                            break;
                                    }
                                }
                            }

                            subReader.Close();
							break;
						case SAVED_VALUE_CONDITION_EXPRESSION_TYPE_NAME:
							filterExpression = new SavedValueConditionExpression();
							subReader = reader.ReadSubtree();
							subReader.Read();
							while (subReader.Read())
							{
								if (subReader.NodeType == XmlNodeType.Element)
								{
									string propertyName = subReader.Name;

									switch (propertyName)
									{
										// Value is parsed with double.Parse in the current
										// culture.
										case VALUE_XML_NAME:
											subReader.Read();
											((SavedValueConditionExpression)filterExpression).Value = double.Parse(subReader.Value);
											break;
										case MEASURE_NAME_XML:
											subReader.Read();
											((SavedValueConditionExpression)filterExpression).MeasureName = subReader.Value;
											break;
										default:
											subReader.Read();
											this.SetSavedFilterExpressionBaseProperty(filterExpression, propertyName, subReader.Value);
											break;
									}
								}
							}

							subReader.Close();
							break;
						case SAVED_TOP_VALUE_CONDITION_EXPRESSION_TYPE_NAME:
							filterExpression = new SavedTopValueConditionExpression();
							subReader = reader.ReadSubtree();
							subReader.Read();
							while (subReader.Read())
							{
								if (subReader.NodeType == XmlNodeType.Element)
								{
									string propertyName = subReader.Name;

									switch (propertyName)
									{
										case VALUE_XML_NAME:
											subReader.Read();
											((SavedTopValueConditionExpression)filterExpression).Value = double.Parse(subReader.Value);
											break;
										case MEASURE_NAME_XML:
											subReader.Read();
											((SavedTopValueConditionExpression)filterExpression).MeasureName = subReader.Value;
											break;
										// IsTop accepts true or false text in any case.
										case IS_TOP_XML:
											subReader.Read();
											((SavedTopValueConditionExpression)filterExpression).IsTop = bool.Parse(subReader.Value);
											break;
										default:
											subReader.Read();
											this.SetSavedFilterExpressionBaseProperty(filterExpression, propertyName, subReader.Value);
											break;
									}
								}
							}

							subReader.Close();
							break;
						default:
							continue;
					}

					expressions.Add(filterExpression);
				}
			}
        }

        /// <summary>
        /// Assigns one of the three shared fields by element name; other names are ignored.
        /// </summary>
        private void SetSavedFilterExpressionBaseProperty(SavedFilterExpressionBase expression, string propertyName, string value)
        {
            switch (propertyName)
            {
                case LEVEL_UNIQUE_NAME_XML:
                    expression.LevelUniqueName = value;
                    break;
                case CONDITION_XML:
                    expression.Condition = value;
                    break;
                case HIERARCHY_UNIQUE_NAME_XML:
                    expression.HierarchyUniqueName = value;
                    break;
                default:
                    break;
            }
        }

        #endregion // Serializing methods
        #endregion // public methods
    }
}
