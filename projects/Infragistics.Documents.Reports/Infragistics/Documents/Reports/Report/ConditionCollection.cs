using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report
{
    /// <summary>
    /// Conditions bound to one container, kept in the order they were added.
    /// </summary>
    internal class ConditionCollection : List<Condition>
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the ConditionCollection class.
        /// </summary>
        public ConditionCollection() 
        {
        }

        #endregion Construction
    }
}
