/*
 * Turns the report definition's parameters into runtime Parameter objects and fills in their
 * selected and available values. CreateParametersForProcessing sorts the definitions and builds
 * each one through CreateParameter, which registers it in the shared evaluation context.
 * GetParametersValues then loads each parameter's listed values and its data-source values.
 * Expression failures come back as the ErrorToken string rather than as exceptions. Any parent
 * named in an expression or a data-source query gets the dependent parameter added as a child.
 */
namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Infragistics.Reports;
    using Infragistics.Reports.Engine.Data;
    using Infragistics.Reports.Expressions;

    internal class ParametersHelper
    {
        /// <summary>
        /// Sentinel returned by EvaluateParameterValueExpression for every parse, reference or
        /// evaluation failure; callers compare against it ordinally.
        /// </summary>
        internal const string ErrorToken = "#ERROR#";
        internal readonly ServiceModelFacade<IReportProcessor> ServiceModel;

        internal ParametersHelper(ServiceModelFacade<IReportProcessor> serviceModel)
        {
            this.ServiceModel = serviceModel;
        }

        /// <summary>
        /// An empty default becomes bool.FalseString only for bool parameters. A bool with an empty
        /// default yields "False", while a string with an empty default yields "". DefaultValue is
        /// read through ToString, so it must not be null.
        /// </summary>
        internal static string CreateParameterDefaultValue(Infragistics.Reports.Parameter parameterDefinition)
        {
            if (!string.IsNullOrEmpty(parameterDefinition.DefaultValue.ToString()) || parameterDefinition.DataType != typeof(bool))
            {
                return parameterDefinition.DefaultValue.ToString();
            }

            return bool.FalseString;
        }

        /// <summary>
        /// Chooses values in this order: the caller's entry for the name, then a non-empty default,
        /// then a single empty string for a string parameter that allows blanks, then null for a
        /// nullable parameter. For example, a non-nullable int with no entry and an empty default
        /// reaches the last branch.
        /// </summary>
        internal static IEnumerable<object> CreateParameterSelectedValues(Infragistics.Reports.Parameter parameterDefinition, IDictionary<string, string> parameterValues, bool isProcessing)
        {
            if (parameterValues != null && parameterValues.ContainsKey(parameterDefinition.Name))
            {
                return Parameter.GetParameterSelectedValuesList(parameterDefinition.DataType, parameterValues[parameterDefinition.Name]);
            }

            if (!string.IsNullOrEmpty(parameterDefinition.DefaultValue.ToString()))
            {
                return Parameter.GetParameterSelectedValuesList(parameterDefinition.DataType, parameterDefinition.DefaultValue.ToString());
            }

            if (parameterDefinition.DataType == typeof(string) && parameterDefinition.AllowBlank)
            {
                return new[] { string.Empty };
            }

            if (parameterDefinition.Nullable)
            {
                return null;
            }

            // Only a processing run throws for a missing required value. GetParametersValues
            // passes false, so it receives null instead.
            if (isProcessing)
            {
                var error = new ParameterValueEngineError(parameterDefinition.Name, ErrorSeverity.Error);
                var internalException = new InternalProcessorException(error.Message);
                internalException.AddError(error);

                throw internalException;
            }

            return null;
        }

        /// <summary>
        /// Copies the definition's fields and adds the new parameter to the evaluation context
        /// before returning it.
        /// </summary>
        internal Parameter CreateParameter(Infragistics.Reports.Parameter parameterDefinition, IDictionary<string, string> parameterValues, bool isProcessing)
        {
            Parameter newParameter = new Parameter
            {
                Name = parameterDefinition.Name,
                DisplayName = parameterDefinition.DisplayName,
                ParameterType = parameterDefinition.DataType,
                Nullable = parameterDefinition.Nullable,
                AllowBlank = parameterDefinition.AllowBlank,
                Hidden = parameterDefinition.Hidden,
                DefaultValue = CreateParameterDefaultValue(parameterDefinition),
                SelectedValues = CreateParameterSelectedValues(parameterDefinition, parameterValues, isProcessing),
            };

            this.ServiceModel.EvaluationContext.AddParameter(newParameter);
            return newParameter;
        }

        /// <summary>
        /// Creates the parameters with isProcessing false, then loads the listed and data-source
        /// values for each one. Each load receives every created parameter, so that dependencies on
        /// any of them can be linked.
        /// </summary>
        internal IEnumerable<Parameter> GetParametersValues(IDictionary<string, string> parametersValues)
        {
            IDictionary<Infragistics.Reports.Parameter, Parameter> parameterMap = this.CreateParametersForProcessing(parametersValues, false);
            foreach (var kvp in parameterMap)
            {
                this.LoadParameterValues(kvp.Key, kvp.Value, parameterMap.Values, parametersValues);
                this.LoadParameterDataSourceReference(kvp.Key, kvp.Value, parameterMap.Values, parametersValues);
            }

            // The session is marked finished only after all loads succeed; an exception from a
            // load leaves the flag unset.
            this.ServiceModel.ReportSession.ProcessingFinished = true;
            return parameterMap.Values;
        }

        internal void LoadParameterValues(Infragistics.Reports.Parameter definition, Parameter parameter, IEnumerable<Parameter> parameters, IDictionary<string, string> parametersValues)
        {
            if (definition.ValidValues == null || definition.ValidValues.ParameterValues == null)
            {
                return;
            }

            bool removeValidValues = false;
            foreach (var validValue in definition.ValidValues.ParameterValues)
            {
                ParameterValuePair pair = new ParameterValuePair();
                // A value that starts with "=" is treated as an expression, and its label is
                // evaluated as well. Other values and labels are copied as written.
                if (validValue.Value.ToString().StartsWith("=", StringComparison.Ordinal))
                {
                    var parameterValue =
                        this.EvaluateParameterValueExpression(parameter, parameters, validValue.Value.ToString(), parametersValues);
                    if (parameterValue.Equals(ErrorToken, StringComparison.Ordinal))
                    {
                        // The first failing value or label ends the loop, and every value already
                        // added is then cleared, so the parameter offers either all of its listed
                        // values or none. For example, if the second of three values refers to an
                        // unselected parameter, the first value is added, the loop stops at the
                        // second, and the list is emptied.
                        removeValidValues = true;
                        break;
                    }

                    pair.Value = parameterValue;
                    var labelValue =
                        this.EvaluateParameterValueExpression(
                            parameter, parameters, validValue.Label, parametersValues);
                    if (labelValue.Equals(ErrorToken, StringComparison.Ordinal))
                    {
                        removeValidValues = true;
                        break;
                    }

                    pair.Label = labelValue;
                }
                else
                {
                    pair.Value = validValue.Value.ToString();
                    pair.Label = validValue.Label;
                }

                parameter.AddAvailableValue(pair);
            }

            if (removeValidValues && parameter.AvailableValues != null)
            {
                parameter.AvailableValues.Clear();
            }
        }

        /// <summary>
        /// Returns the evaluated value as text. It returns ErrorToken when parsing fails, when a
        /// reference does not start with an identifier, when any referenced parameter has no
        /// selected entry, or when evaluation reports errors.
        /// </summary>
        internal string EvaluateParameterValueExpression(Parameter currentParameter, IEnumerable<Parameter> processingParameters, string value, IDictionary<string, string> selectedParametersValues)
        {
            ParseResult result = this.ServiceModel.Parser.ParseExpression(value);
            if (result.Errors.Any())
            {
               return ErrorToken;
            }

            IEnumerable<MemberAccessExpression> memberAccessExpressions = Utilities.GetParametersMemberAccessExpression(result.Expression);
            bool areValidParameters = true;

            foreach (MemberAccessExpression accessExpression in memberAccessExpressions)
            {
                var parameterIdentifier = accessExpression.Members[0] as IdentifierLiteral;
                if (parameterIdentifier == null)
                {
                    return ErrorToken;
                }

                string parameterName = parameterIdentifier.Value;
                // string.Equals compares ordinally and is case-sensitive; a name that matches no
                // parameter only skips the linking step.
                Parameter parentParameter = processingParameters.FirstOrDefault(x => x.Name.Equals(parameterName));
                if (selectedParametersValues == null || !selectedParametersValues.ContainsKey(parameterName))
                {
                    // A missing selection does not stop the loop, so every referenced parent is
                    // still linked. For example, if an expression names Country and City and only
                    // Country is selected, the current parameter becomes a child of both, and the
                    // result is ErrorToken.
                    areValidParameters = false;
                }

                if (parentParameter != null && !parentParameter.ContainsChildParameter(currentParameter))
                {
                    parentParameter.AddChildParameter(currentParameter);
                }
            }

            if (!areValidParameters)
            {
                return ErrorToken;
            }

            var evaluationResult = this.ServiceModel.ExpressionEvaluator.Evaluate(result.Expression);
            if (!evaluationResult.Errors.Any())
            {
                return evaluationResult.Value.ToString();
            }

            return ErrorToken;
        }

        /// <summary>
        /// OrderBy finishes sorting before ToDictionary begins, so the comparer sees the evaluation
        /// context as it was before any of these parameters was added. CreateParameter then runs
        /// once per definition in sorted order. With processingReport set to true, a missing
        /// required value throws partway through, after the earlier parameters have already been
        /// registered.
        /// </summary>
        internal IDictionary<Infragistics.Reports.Parameter, Parameter> CreateParametersForProcessing(IDictionary<string, string> parametersValues, bool processingReport)
        {
            ParameterComparer comparer = new ParameterComparer(this.ServiceModel.ReportModel.ReportDefinition.DataSources, this.ServiceModel.EvaluationContext);
            var parameterMap = this.ServiceModel.ReportModel.ReportDefinition
                .Parameters
                .OrderBy(x => x, comparer)
                .ToDictionary(
                parameterDefinition => parameterDefinition,
                parameterDefinition => this.CreateParameter(parameterDefinition, parametersValues, processingReport));

            return parameterMap;
        }

        internal void LoadParameterDataSourceReference(Infragistics.Reports.Parameter definition, Parameter parameter, IEnumerable<Parameter> parameters, IDictionary<string, string> selectedParametersValues)
        {
            if (definition.ValidValues == null || definition.ValidValues.DataSourceReference == null)
            {
                return;
            }

            ParameterDataSourceReference dataSourceReference = definition.ValidValues.DataSourceReference;
            // Each query parameter name that matches a created parameter makes that parameter a
            // parent of this one; names with no match are skipped. A parent's SelectedValues come
            // from the caller's entry, or else from its non-empty default.
            IEnumerable<string> queryParameterNames = this.ServiceModel.DataSourceManager.GetQueryParameterNames(dataSourceReference.DataSourceName);
            bool parentsSelected = true;
            if (queryParameterNames != null)
            {
                foreach (string parentParameterName in queryParameterNames)
                {
                    string parentParameterValue;
                    Parameter parentParameter =
                        parameters.FirstOrDefault(x => x.Name.Equals(parentParameterName));
                    if (parentParameter == null)
                    {
                        continue;
                    }

                    parentParameter.AddChildParameter(parameter);
                    if (selectedParametersValues != null &&
                        selectedParametersValues.TryGetValue(parentParameterName, out parentParameterValue))
                    {
                        parentParameter.SelectedValues = Parameter.GetParameterSelectedValuesList(parentParameter.ParameterType, parentParameterValue);
                    }
                    else if (!string.IsNullOrEmpty(parentParameter.DefaultValue))
                    {
                        parentParameter.SelectedValues = Parameter.GetParameterSelectedValuesList(parentParameter.ParameterType, parentParameter.DefaultValue);
                    }
                    else
                    {
                        // With neither a caller entry nor a default, this parameter is disabled
                        // and no data is loaded. The loop still continues, so the remaining
                        // parents are linked.
                        parentsSelected = false;
                        parameter.Disabled = true;
                    }
                }
            }

            if (!parentsSelected)
            {
                return;
            }

            // The data source is looked up by ordinal name; if none matches, the method returns
            // without disabling the parameter.
            var dataSource = this.ServiceModel.ReportModel.ReportDefinition.DataSources.FirstOrDefault(
                x => x.Name.Equals(dataSourceReference.DataSourceName, StringComparison.Ordinal));
            if (dataSource == null)
            {
                return;
            }

            // Removal happens only after the early returns and after the parent selections above
            // were set, so a disabled parameter or an unknown data source leaves the manager's
            // sources untouched.
            this.ServiceModel.DataSourceManager.RemoveReportDataSources();

            var reportDataSource = this.ServiceModel.DataSourceManager.GetReportDataSource(dataSource);
            foreach (var reportDataItem in reportDataSource)
            {
                // Each data item adds one pair, read from the label and value members; a null
                // property stays null through Format.
                parameter.AddAvailableValue(new ParameterValuePair
                {
                    Label = Format(reportDataItem.GetProperty(dataSourceReference.LabelMember)),
                    Value = Format(reportDataItem.GetProperty(dataSourceReference.ValueMember))
                });
            }

            // If no pair was added, as with an empty data source, the list can still be null, and
            // the parameter is then disabled.
            if (parameter.AvailableValues == null)
            {
                parameter.Disabled = true;
            }
        }

        /// <summary>
        /// Returns null for a null value rather than an empty string; otherwise returns the value's
        /// ToString.
        /// </summary>
        private static string Format(object value)
        {
            if (value == null)
            {
                return null;
            }

            return value.ToString();
        }
    }
}
