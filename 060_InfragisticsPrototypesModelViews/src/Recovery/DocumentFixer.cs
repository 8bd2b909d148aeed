/*
 * Runs a chain of fixers over a view in registration order. Each factory yields a fresh fixer,
 * which is shown the view first, then each distinct data object the visitor reaches, and is then
 * asked to apply its fixes to the shared report. The chain stops after the first fixer that leaves
 * unfixed errors, and the result is Failed whenever the report holds any.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    public class DocumentFixer
    {
        #region Fields

        private readonly List<Func<IFixer>> _fixers;

        #endregion Fields

        #region Constructors

        public DocumentFixer()
        {
            this._fixers = new List<Func<IFixer>>();
            this.RegisterFixer(() => new DuplicateIdFixer());
            this.RegisterFixer(() => new SceneFixer());
        }

        #endregion Constructors

        #region Methods

        public void RegisterFixer(Func<IFixer> fixerFactory)
        {
            this._fixers.Add(fixerFactory);
        }

        public DocumentFixResult Fix(View view, FixReport report)
        {
            foreach (var fixerFactory in this._fixers)
            {
                var fixer = fixerFactory();
                // A new set for each fixer. An object reached a second time gets Skip and is not
                // shown to the fixer again.
                var seen = new HashSet<DataObject>();
                DataVisitor.Visit(view, (source, property, value) =>
                    {
                        if (source == null && property == null)
                        {
                            return fixer.PrepareFix(view, report) ? VisitorAction.Skip : VisitorAction.Continue;
                        }
                        else
                        {
                            return seen.Add(value) ? fixer.PrepareFix(source, property, value, report) : VisitorAction.Skip;
                        }
                    });

                fixer.Fix(report);

                // Counts every entry in the report, including any present before this method was
                // called. So a report that already holds unfixed errors stops the chain after the
                // first fixer.
                if (report.UnfixedErrors.Count > 0)
                {
                    break;
                }
            }

            return new DocumentFixResult(report.UnfixedErrors.Count > 0 ? FixResult.Failed : FixResult.Success);
        }

        #endregion Methods
    }
}
