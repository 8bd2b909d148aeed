/*
 * Models a dotted member path as a list of identifiers. It never reports aggregates and needs
 * post-processing only for the two page globals.
 */
namespace Infragistics.Reports.Expressions
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A dotted name: Fields.Amount, Parameters.Region, Globals.PageNumber, or a bare field name.
    /// </summary>
    internal sealed class MemberAccessExpression : Expression
    {
        public MemberAccessExpression(IEnumerable<IdentifierLiteral> members)
        {
            // Copied into a new list here, so later changes to the source sequence don't show.
            this.Members = members.Cast<Expression>().ToList();
        }

        public IList<Expression> Members { get; private set; }

        /// <summary>
        /// Gets the names of the members.
        /// </summary>
        public string[] Names
        {
            // Only IdentifierLiteral members count, and any other expression in Members is
            // skipped.
            get { return this.Members.OfType<IdentifierLiteral>().Select(m => m.Value).ToArray(); }
        }

        internal override bool ContainsAggregates
        {
            get { return false; }
        }

        public override bool RequiresPostProcessing
        {
            get
            {
                var names = this.Names;
                // The match is exact and case-sensitive: Globals.PageNumber gives true, while
                // globals.PageNumber and Globals.PageNumber.X give false.
                return names.Length == 2 && names[0] == "Globals" && (names[1] == "PageNumber" || names[1] == "TotalPages");
            }
        }

        public override string ToString()
        {
            // Names joined with dots, such as Fields.Amount.
            return string.Join(".", this.Names);
        }
    }
}
