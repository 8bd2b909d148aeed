namespace Infragistics.Reports.Expressions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Gives expressions the field values of the record or group that the processing stands on.
    /// </summary>
    public interface IReportDataSourceAccessor
    {
        DataSource CurrentDataSource { get; }

        object GetValue(string fieldName);

        IEnumerable GetValues(string fieldName);

        IEnumerable GetValues(string fieldName, string scope);

        IEnumerable<object> GetValues(Func<object, object> selector);

        IEnumerable<object> GetValues(Func<object, object> selector, string scope);

        IEnumerable<object> CurrentGroupPath { get; }

        void AddCachedValue(object expression, object value);

        bool TryGetCachedValue(object expression, out object value);
    }
}
