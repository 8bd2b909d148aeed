namespace Infragistics.Reports
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// A level of grouping of the report or a table: its keys, filters, sorting and nested groups.
    /// </summary>
    public class Group : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Group", DataTypeKind.Entity, typeof(Group), typeof(DataObject), null, t => new Group(), DataMembers.Of("Name", "IsDetail"), null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            DataMembers.Write(this, writer);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty property, bool createDefaultInstance)
        {
            object value;
            return DataMembers.TryGet(this, property, out value) ? value : base.GetValue(property, createDefaultInstance);
        }

        protected override void SetValue(DataProperty property, object value)
        {
            if (!DataMembers.TrySet(this, property, value))
            {
                base.SetValue(property, value);
            }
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
