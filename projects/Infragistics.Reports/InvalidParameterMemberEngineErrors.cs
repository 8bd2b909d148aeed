namespace Infragistics.Reports
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Raised when a parameter reads its values from a data source without naming the value member.
    /// </summary>
    [DataContract]
    public class InvalidParameterValueMember : EngineError
    {
        public InvalidParameterValueMember(string parameterName, string dataSourceName)
            : base(ErrorSeverity.Error)
        {
            this.Message = SR.ParameterValueMemberErrorMsg(parameterName, dataSourceName);
        }
    }

    /// <summary>
    /// Raised when a parameter reads its values from a data source without naming the label member.
    /// </summary>
    [DataContract]
    public class InvalidParameterLabelMember : EngineError
    {
        public InvalidParameterLabelMember(string parameterName, string dataSourceName)
            : base(ErrorSeverity.Error)
        {
            this.Message = SR.ParameterLabelMemberErrorMsg(parameterName, dataSourceName);
        }
    }
}
