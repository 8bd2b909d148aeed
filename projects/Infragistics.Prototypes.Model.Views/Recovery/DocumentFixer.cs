using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Fixes errors in a <see cref="View"/> document and reports fixes.
    /// </summary>
    public class DocumentFixer
    {
        /// <summary>
        /// Factories rather than instances, so each Fix call gets fresh fixers that carry no state
        /// from a previous document.
        /// </summary>
        readonly List<Func<IFixer>> _fixers;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentFixer"/> class.
        /// </summary>
        public DocumentFixer()
        {
            _fixers = new List<Func<IFixer>>();
            // Registration order is run order; duplicate ids are checked before the scene fixer
            // runs.
            RegisterFixer(() => new DuplicateIdFixer());
            RegisterFixer(() => new SceneFixer());
        }

        /// <summary>
        /// Adds an <see cref="IFixer"/> implementation that
        /// is used when <see cref="Fix"/> is called.
        /// </summary>
        /// <param name="fixerFactory">A function that creates an <see cref="IFixer"/> instance.</param>
        public void RegisterFixer(Func<IFixer> fixerFactory) 
        { 
            _fixers.Add(fixerFactory); 
        }

        /// <summary>
        /// Fixes a <see cref="View"/> document and reports fixes in a <see cref="FixReport"/>.
        /// </summary>
        /// <param name="view">The <see cref="View"/> document to fix errors for.</param>
        /// <param name="report">The report that stores found errors and fixes.</param>
        /// <returns>A report that indicates if fixes succeeded.</returns>
        public DocumentFixResult Fix(View view, FixReport report)
        {
            foreach (var factory in _fixers)
            {
                var fixer = factory();
                // False asks for a walk over every object in the view; true skips the walk.
                if (!fixer.PrepareFix(view, report))
                {
                    // Each DataObject reaches the fixer once, even when it is referenced from
                    // several places.
                    var seen = new HashSet<DataObject>();
                    DataVisitor.Visit(view, (source, property, value) =>
                        !seen.Add(value) ?
                            VisitorAction.Skip :
                            fixer.PrepareFix(source, property, value, report));
                }
                fixer.Fix(report);
                // Later fixers don't run once unfixed errors exist; the report is shared, so
                // errors already in it on entry also stop the loop.
                if (report.UnfixedErrors.Count > 0)
                    break;
            }
            // Failed whenever the report holds any unfixed error, including ones added before this
            // call.
            return new DocumentFixResult(report.UnfixedErrors.Count > 0 ? FixResult.CannotFix : FixResult.Fixed);
        }
    }

    /// <summary>
    /// Describes results of fixing a <see cref="View"/> document.
    /// </summary>
    public class DocumentFixResult
    {
        private readonly FixResult _fixResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentFixResult"/> class.
        /// </summary>
        /// <param name="fixResult">The result of the document fixing.</param>
        public DocumentFixResult(FixResult fixResult)
        {
            _fixResult = fixResult;
        }

        /// <summary>
        /// Gets the result of fixing the document.
        /// </summary>
        public FixResult FixResult 
        { 
            get { return _fixResult; } 
        }
    }
}
