namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A level of grouping of the report or a table: its keys, filters, sorting and nested groups.
    /// </summary>
    public class Group : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Group", DataTypeKind.Entity, typeof(Group), typeof(DataObject), null, t => new Group(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        private DataCollection<Group> _children;
        private DataCollection<GroupExpression> _groupExpressions;
        private DataCollection<Filter> _filters;
        private DataCollection<SortExpression> _sortExpressions;

        /// <summary>
        /// Gets or sets the name that the group sections refer to.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets whether the group is the detail level (one group per record when it has no group expressions).
        /// </summary>
        public bool IsDetail { get; set; }

        public DataCollection<Group> Children
        {
            get { return this._children ?? (this._children = new DataCollection<Group>()); }
        }

        public DataCollection<GroupExpression> GroupExpressions
        {
            get { return this._groupExpressions ?? (this._groupExpressions = new DataCollection<GroupExpression>()); }
        }

        public DataCollection<Filter> Filters
        {
            get { return this._filters ?? (this._filters = new DataCollection<Filter>()); }
        }

        public DataCollection<SortExpression> SortExpressions
        {
            get { return this._sortExpressions ?? (this._sortExpressions = new DataCollection<SortExpression>()); }
        }
    }
}
