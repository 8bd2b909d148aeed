namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// Represents an Engine's components that verify the report's definition.
    /// </summary>
    internal partial class ReportDefinitionValidator
        : GroupValidatorBase
        , IReportItemValidator
    {
        /// <summary>
        /// Holds the report that is validated.
        /// </summary>
        private readonly Report _reportDefinition;

        /// <summary>
        /// Holds the report's model.
        /// </summary>
        private readonly IControlModelManager _controlModel;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="reportDefinition">A report that will be validated.</param>
        /// <param name="controlModel">The report's model.</param>
        public ReportDefinitionValidator(Report reportDefinition, IControlModelManager controlModel)
            : base(reportDefinition, controlModel)
        {
            this._reportDefinition = reportDefinition;
            this._controlModel = controlModel;
        }

        /// <summary>
        /// Performs report's definitions verification.
        /// </summary>
        public IEnumerable<EngineError> Validate()
        {
            // Structure is validated before bindings; both lists are merged into one result rather
            // than stopping at the first failure.
            var errors = new List<EngineError>();

            errors.AddRange(this.ValidateReportStructure());
            errors.AddRange(this.ValidateReportBindings());

            return errors;
        }

        /// <summary>
        /// Performs report's parameters verification.
        /// </summary>
        public IEnumerable<EngineError> ValidateParameters()
        {
            var errors = new List<EngineError>();

            errors.AddRange(this.ValidateReportParameters(this._reportDefinition.Parameters));

            return errors;
        }

        /// <summary>
        /// Creates a validator for the specified report.
        /// </summary>
        /// <param name="item">The report to be validated.</param>
        /// <param name="controlModel">The report's model.</param>
        /// <returns>The report's validator.</returns>
        [ControlValidatorFactory(typeof(Report))]
        internal static IReportItemValidator ReportValidatorFactory(ReportItem item, IControlModelManager controlModel)
        {
            return new ReportDefinitionValidator((Report)item, controlModel);
        }

        /// <summary>
        /// Validates report's structure.
        /// </summary>
        /// <returns>An enumeration of the errors.</returns>
        private IEnumerable<EngineError> ValidateReportStructure()
        {
            var errors = new List<EngineError>();
 
            // verify if sections' sizes do not exceed report's page
            if (!this._reportDefinition.ValidateSectionsSize())
            {
                errors.Add(new ReportStructureEngineError(SR.NotEnoughSpaceForContentErrorMsg, ErrorSeverity.Error));
            }

            // Each data source becomes the active parse context while its filters are parsed, so
            // filter members resolve against that source.
            IEvaluationContext context = this._controlModel.Parser.ParseContext;
            foreach (var dataSource in this._reportDefinition.DataSources)
            {
                context.ActiveDataSource = dataSource;

                errors.AddRange(this.ParseFilters(dataSource.Filters));
            }

            // The active data source is cleared afterwards so later parsing does not resolve
            // against the last source in the list.
            context.ActiveDataSource = null;

            return errors;
        }

        /// <summary>
        /// Validates bindings in the report definitions.
        /// </summary>
        /// <returns>An enumeration of the errors.</returns>
        private IEnumerable<EngineError> ValidateReportBindings()
        {
            var errors = new List<EngineError>();

            DataSource activeDataSource = null;

            // An empty data source name means no active source is set; a name that matches nothing
            // is reported and parsing continues without one.
            if (!string.IsNullOrEmpty(this._reportDefinition.DataSourceName))
            {
                // Names are matched ignoring case, the same as group names below.
                activeDataSource = this._reportDefinition.DataSources.FirstOrDefault(
                    ds => ds.Name.Equals(this._reportDefinition.DataSourceName, StringComparison.OrdinalIgnoreCase));

                if (activeDataSource == null)
                {
                    errors.Add(new InvalidDataSourceReferenceEngineError(
                        this._reportDefinition, 
                        this._reportDefinition.DataSourceName));
                }
            }

            var context = this._controlModel.Parser.ParseContext;

            if (activeDataSource != null)
            {
                context.ActiveDataSource = activeDataSource;
            }

            foreach (var section in this._reportDefinition.Sections)
            {
                // validate grouping
                Group matchingReportGroup = null;

                var groupSection = section as GroupSection;
                var isGroupSection = groupSection != null;
                // Every section other than a detail section parses its bindings with members
                // replaced by aggregates.
                var membersToAggregates = !(section is DetailSection); 

                if (isGroupSection)
                {
                    // Groups are flattened with their children, so a group section may name a
                    // group at any nesting depth.
                    var allGroups = new List<Group>(); 
                    foreach (var group in this._reportDefinition.Groups)
                    {
                        allGroups.AddRange(group.Flatten(g => g.Children));
                    }

                    matchingReportGroup = allGroups.FirstOrDefault(g => g.Name.Equals(
                        groupSection.GroupName, 
                        StringComparison.OrdinalIgnoreCase));
                    
                    // An unknown group name is reported, and the section's bindings and items are
                    // still validated.
                    if (matchingReportGroup == null)
                    {
                        var err = new InvalidGroupReferenceEngineError(groupSection.GroupName, section);
                        errors.Add(err);
                    }
                    else
                    {
                        errors.AddRange(this.ParseGroup(matchingReportGroup));
                    }
                }

                errors.AddRange(this.ValidateBindings(section, membersToAggregates));
                errors.AddRange(this.ValidateReportItems(section.Children.Cast<ReportItem>(), membersToAggregates));
            }

            // The active data source is reset even when it was never set here.
            context.ActiveDataSource = null;

            return errors;
        }

        /// <summary>
        /// Validates bindings in the specified report item.
        /// </summary>
        /// <param name="reportItem">The report item to be validated.</param>
        /// <param name="membersToAggregates">if set to <c>true</c> the unambiguous members 
        /// are converted to first item aggregates.</param>
        /// <returns>An enumeration of the errors.</returns>
        private IEnumerable<EngineError> ValidateBindings(ReportItem reportItem, bool membersToAggregates)
        {
            var errors = new List<EngineError>();

            // The flag is only ever turned on by the OR, never turned off, so nested items inherit
            // aggregate replacement from an enclosing section.
            bool oldAggregationsFlag = this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates;
            this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates |= membersToAggregates;

            foreach (var binding in reportItem.Bindings)
            {
                var parseResult = this._controlModel.Parser.ParseExpression(binding.Source, false);

                errors.AddRange(parseResult.Errors.Select(error => 
                    new ParseExpressionEngineError(binding.Source, error.Message, reportItem)));

                // The parse result is stored on the binding even when it has errors.
                Binding.SetExpression(binding, parseResult);
            }

            // The previous flag is restored so sibling sections are parsed with their own setting.
            this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates = oldAggregationsFlag;

            return errors;
        }

        /// <summary>
        /// Validates report items.
        /// </summary>
        /// <param name="reportItems">The report items.</param>
        /// <param name="membersToAggregates">if set to <c>true</c> the unambiguous members 
        /// are converted to first item aggregates.</param>
        /// <returns>An enumeration of the errors.</returns>
        private IEnumerable<EngineError> ValidateReportItems(IEnumerable<ReportItem> reportItems, bool membersToAggregates)
        {
            var errors = new List<EngineError>();

            // The same save, OR and restore pattern as in ValidateBindings; each child validator
            // sees the combined flag.
            bool oldAggregationsFlag = this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates;
            this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates |= membersToAggregates;

            foreach (var reportItem in reportItems)
            {
                errors.AddRange(this._controlModel.ControlModel.GetValidator(reportItem).Validate());
            }

            this._controlModel.Parser.ParseContext.ReplaceMembersWithAggregates = oldAggregationsFlag;

            return errors;
        }
    }
}
