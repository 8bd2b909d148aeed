using System;
using System.ComponentModel.Composition;

namespace Infragistics.Reports
{
    /// <summary>
    /// An attribute which indicates the data type which report exporter can take as input
    /// </summary>
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public abstract class ReportExportAttribute : ExportAttribute
    {
        /// <summary>
        /// Exports under a named contract only. As a MetadataAttribute, the public
        /// ReportSearchPattern property is exposed to importers as export metadata.
        /// </summary>
        protected ReportExportAttribute(string contractName) : base(contractName) {}
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportExportAttribute"/> class.
        /// </summary>
        /// <param name="contractType">The contract type.</param>
        protected ReportExportAttribute(Type contractType) : base(contractType) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportExportAttribute"/> class.
        /// </summary>
        /// <param name="contractName">The contract name.</param>
        /// <param name="contractType">The contract type.</param>
        protected ReportExportAttribute(string contractName, Type contractType) : base(contractName, contractType){}

        /// <summary>
        /// Gets or sets the get report type.
        /// </summary>
        /// <value>
        /// The get report type.
        /// </value>
        public string ReportSearchPattern { get; set; }
    }

    /// <summary>
    /// An attribute which indicates the data type which report exporter can take as input
    /// </summary>
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ReportDataSourceExportAttribute : ReportExportAttribute
    {
        /// <summary>
        /// Takes no arguments, so every data source provider exports under the
        /// IReportDataSourceProvider contract type. Only ReportSearchPattern differs between
        /// providers.
        /// </summary>
        public ReportDataSourceExportAttribute() : base(typeof(IReportDataSourceProvider)) { }
    }
}
