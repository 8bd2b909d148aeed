using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    /// Encapsulates an engine error raised when a data source reference could not be converted to a appropriate data source.
    /// </summary>
    [DataContract]
    public class InvalidDataSourceReferenceEngineError : LocalizableEngineError
    {
        /// <summary>
        /// Builds the error with no underlying exception. The name is checked before anything is
        /// stored, and the message is built last from the stored values.
        /// </summary>
        internal InvalidDataSourceReferenceEngineError(ReportItem reportItem, string dataSourceName, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(reportItem, errorSeverity)
        {
            DataContract.NotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
            // ItemTypeString comes from the base class, whose constructor has already run with the
            // report item, so it can be used here.
            this.Message = SR.InvalidDataSourceReferenceErrorMsg(this.DataSourceName, this.ItemTypeString);
        }

        /// <summary>
        /// Same as the other constructor, but the caught exception is also passed to the base
        /// class.
        /// </summary>
        internal InvalidDataSourceReferenceEngineError(System.Exception exception, ReportItem reportItem, string dataSourceName, ErrorSeverity errorSeverity)
            : base(exception, reportItem, errorSeverity)
        {
            DataContract.NotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
            // The message is built from the property rather than the argument, so it always
            // matches the serialized DataSourceName.
            this.Message = SR.InvalidDataSourceReferenceErrorMsg(this.DataSourceName, this.ItemTypeString);
        }

        /// <summary>
        /// Gets the name of the data source that could not be converted.
        /// </summary>
        [DataMember]
        public string DataSourceName { get; set; }
    }

    /// <summary>
    /// Encapsulates an engine error raised when a report item has been configured with an invalid filter expression.
    /// </summary>
    [DataContract]
    public class InvalidFilterEngineError : LocalizableEngineError
    {
        internal InvalidFilterEngineError(string filterExpression, ReportItem reportItem, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(reportItem, errorSeverity)
        {
            DataContract.NotNull(filterExpression, "filterExpression");
            this.FilterExpression = filterExpression;
            // The filter text comes first in the message arguments and the item type second,
            // matching the data source error.
            this.Message = SR.InvalidFilterErrorMsg(this.FilterExpression, this.ItemTypeString);
        }

        internal InvalidFilterEngineError(string filterExpression, System.Exception exception, ReportItem reportItem,
            ErrorSeverity errorSeverity)
            : base(exception, reportItem, errorSeverity)
        {
            DataContract.NotNull(filterExpression, "filterExpression");
            this.FilterExpression = filterExpression;
            this.Message = SR.InvalidFilterErrorMsg(this.FilterExpression, this.ItemTypeString);
        }

        /// <summary>
        /// Gets the filter expression that could not be parsed.
        /// </summary>
        [DataMember(Name = "FilterExpression")]
        public string FilterExpression { get; set; }
    }

    /// <summary>
    /// Encapsulates an engine error raised when the report contains a section with a group referece that could not be converted to an appropriate group source.
    /// </summary>
    [DataContract]
    public class InvalidGroupReferenceEngineError : LocalizableEngineError
    {
        internal InvalidGroupReferenceEngineError(string groupName, ReportItem reportItem, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(reportItem, errorSeverity)
        {
            DataContract.NotNull(groupName, "groupName");
            this.GroupName = groupName;
            // This resource takes the item type first and the group name second, the reverse of
            // the filter and data source messages. Keep this order if the arguments change.
            this.Message = SR.InvalidGroupReferenceErrorMsg(this.ItemTypeString, this.GroupName);
        }

        internal InvalidGroupReferenceEngineError(string groupName, System.Exception exception, ReportItem reportItem,
            ErrorSeverity errorSeverity)
            : base(exception, reportItem, errorSeverity)
        {
            DataContract.NotNull(groupName, "groupName");
            this.GroupName = groupName;
            // Same argument order as the other constructor: item type first, then group name.
            this.Message = SR.InvalidGroupReferenceErrorMsg(ItemTypeString, GroupName);
        }

        /// <summary>
        /// Gets the group name that could not be converted.
        /// </summary>
        [DataMember(Name = "GroupName")]
        public string GroupName { get; set; }
    }
    /// <summary>
    /// Encapsulates an engine error raised when the report contains a group without any group expressions.
    /// </summary>
    [DataContract]
    public class InvalidGroupWithoutGroupExpressions : LocalizableEngineError
    {

        /// <summary>
        /// Builds the error for a group that has no group expressions. The group name must not be
        /// null, but the report item may be null.
        /// </summary>
        internal InvalidGroupWithoutGroupExpressions(string groupName, ReportItem reportItem, ErrorSeverity errorSeverity = ErrorSeverity.Error)
            : base(reportItem, errorSeverity)
        {
            DataContract.NotNull(groupName, "groupName");
            GroupName = groupName;
            // A null report item yields an empty ItemName rather than null, so the serialized
            // ItemName member always holds a string.
            ItemName = (reportItem == null) ? string.Empty : reportItem.Name;
            this.Message = SR.InvalidGroupWithoutGroupExpressions(ItemName, GroupName);
        }

        internal InvalidGroupWithoutGroupExpressions(string groupName, System.Exception exception, ReportItem reportItem,
            ErrorSeverity errorSeverity)
            : base(exception, reportItem, errorSeverity)
        {
            DataContract.NotNull(groupName, "groupName");
            GroupName = groupName;
            // Same null rule as the other constructor: a missing report item gives an empty
            // ItemName.
            ItemName = (reportItem == null) ? string.Empty : reportItem.Name;
            // The message uses ItemName and GroupName, so both must be assigned before this line
            // runs.
            this.Message = SR.InvalidGroupWithoutGroupExpressions(ItemName, GroupName);
        }

        /// <summary>
        /// Gets the group name that could not be converted.
        /// </summary>
        [DataMember(Name = "GroupName")]
        public string GroupName { get; set; }
        /// <summary>
        /// Gets the item name that could not be converted.
        /// </summary>
        [DataMember(Name = "ItemName")]
        public string ItemName { get; set; }
    }
}
