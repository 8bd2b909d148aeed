/*
 * Checks report parameters whose valid values come from a named data source and collects engine
 * errors instead of throwing. For each such parameter it checks the value and label members, then
 * looks the data source up in the report model. A missing source adds a warning. A found source is
 * checked for recursion against the definition's parameters and data sources.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;
    using System.Linq;

    using Infragistics.Reports;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// Contains a set of methods used to validate report's parameters
    /// </summary>
    internal partial class ReportDefinitionValidator
    {
        private IEnumerable<EngineError> ValidateReportParameters(IEnumerable<Reports.Parameter> parameters)
        {
            var errors = new List<EngineError>();
            // Parameters are skipped here, and produce no errors, if they have no valid values, no
            // data source reference or an empty data source name.
            var parametersWithDS = parameters.Where(parameter =>
                    parameter.ValidValues != null &&
                    parameter.ValidValues.DataSourceReference != null &&
                    !string.IsNullOrEmpty(parameter.ValidValues.DataSourceReference.DataSourceName));

            foreach (var parameter in parametersWithDS)
            {
                var datasourceReference = parameter.ValidValues.DataSourceReference;

                // The two member checks run independently, so one parameter can add both errors
                // before the lookup.
                if (string.IsNullOrEmpty(datasourceReference.ValueMember))
                {
                    errors.Add(new InvalidParameterValueMember(parameter.Name, datasourceReference.DataSourceName));
                }     
        
                if (string.IsNullOrEmpty(datasourceReference.LabelMember))
                {
                    errors.Add(new InvalidParameterLabelMember(parameter.Name, datasourceReference.DataSourceName));
                }

                DataSource datasource = this._controlModel.ReportModel.GetDataSourceByName(datasourceReference.DataSourceName);

                // A missing data source is only a warning, and the recursion check is skipped
                // because it needs the found source's name.
                if (datasource == null)
                {
                    errors.Add(
                        new DataSourceNotFoundEngineError(
                            name: datasourceReference.DataSourceName,
                            parameterName: parameter.Name,
                            errorSeverity: ErrorSeverity.Warning));
                }
                else
                {
                    bool isRecursionCreated = Utilities.CheckIfDataSourceCausesRecursion(
                        parameter.Name,
                        this._controlModel.Parser.ParseContext,
                        this._reportDefinition.Parameters,
                        this._reportDefinition.DataSources,
                        datasource.Name);

                    if (isRecursionCreated)
                    {
                        errors.Add(new RecursiveParameterDefinitionEngineError(parameter.Name, datasource.Name));
                    }
                }
            }

            // An empty list means no parameter problems were found.
            return errors;
        }
    }
}
