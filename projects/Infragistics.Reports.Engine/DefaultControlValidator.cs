/*
 * Parses each binding source of a report item with the shared parser, turns every parse error into
 * an engine error, and stores the parse result on the binding. It reads the parser context without
 * changing it, so settings a caller put in place, such as ReplaceMembersWithAggregates, govern how
 * these bindings parse.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Reports.Expressions;

namespace Infragistics.Reports.Engine
{
	internal class DefaultControlValidator : IReportItemValidator
	{
		readonly ReportItem _item;
		readonly IControlModelManager _controlModel;

		internal DefaultControlValidator(ReportItem item, IControlModelManager controlModel)
		{
			this._item = item;
			this._controlModel = controlModel;
		}


		public IEnumerable<EngineError> Validate()
		{
			var errors = new List<EngineError>();

			foreach (Binding binding in this._item.Bindings)
			{
				ParseResult parseResult = this._controlModel.Parser.ParseExpression(binding.Source, false);
				errors.AddRange(from error in parseResult.Errors
								select new ParseExpressionEngineError(binding.Source, error.Message, this._item,
									ErrorSeverity.Error));

				// This runs whether or not parsing failed.
				Binding.SetExpression(binding, parseResult);
			}

			return errors;
		}
	}
}
