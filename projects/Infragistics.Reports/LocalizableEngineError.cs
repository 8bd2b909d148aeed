using System;
using System.Runtime.Serialization;

namespace Infragistics.Reports
{
    /// <summary>
    ///     Engine error that occurs on a report item processing.
    /// </summary>
    [DataContract]
    public abstract class LocalizableEngineError : EngineError
    {
        #region Constructor

        /// <summary>
        /// The item's name and runtime type name are stored so the message can point to the failing
        /// item.
        /// </summary>
        internal LocalizableEngineError(ReportItem reportItem, ErrorSeverity errorSeverity) : base(errorSeverity)
        {
            DataContract.NotNull(reportItem, "reportItem");
            this.ItemId = reportItem.Name;
            this.ItemTypeString = reportItem.GetType().ToString();
        }

        internal LocalizableEngineError(Exception exception, ReportItem reportItem, ErrorSeverity errorSeverity) : base(exception, errorSeverity)
        {
            DataContract.NotNull(exception, "exception");
            DataContract.NotNull(reportItem, "reportItem");
            this.ItemId = reportItem.Name;
            this.ItemTypeString = reportItem.GetType().ToString();
        }

        /// <summary>
        /// Sets nothing, so ItemId and ItemTypeString stay null.
        /// </summary>
        protected LocalizableEngineError()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating the id of an item that has an error.
        /// </summary>
        [DataMember(Name = "ItemId")]
        public string ItemId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the type of an item that has an error.
        /// </summary>
        [DataMember(Name = "ItemTypeString")]
        public string ItemTypeString { get; set; }
        #endregion
    }
}
