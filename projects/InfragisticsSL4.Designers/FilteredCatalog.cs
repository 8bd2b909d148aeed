using System;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Linq.Expressions;

namespace Infragistics.Designers
{
    /// <summary>
    /// Class to encapsulate a filter search on a container catalog.
    /// </summary>
    internal class FilteredCatalog : ComposablePartCatalog
    {
        #region member variables
        /// <summary>
        /// The queryable list containing the filtered composable parts.
        /// </summary>
        private readonly IQueryable<ComposablePartDefinition> _partsQuery;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FilteredCatalog"/> class.
        /// </summary>
        /// <param name="inner">The given parts catalog.</param>
        /// <param name="expression">Contains the filter expression.</param>
        public FilteredCatalog(ComposablePartCatalog inner, Expression<System.Func<ComposablePartDefinition, bool>> expression)
        {
            // When inner is null the query field stays null, so Parts returns null for this
            // instance.
            if (inner == null)
            {
                return;
            }
            // The filter is applied lazily, so it runs each time Parts is enumerated, not once
            // here.
            _partsQuery = inner.Parts.Where(expression);
        }

        /// <summary>
        /// Gets the parts as an <see cref="IQueryable{ComposablePartDefinition}"/>.
        /// </summary>
        /// <value>A <see cref="IQueryable{ComposablePartDefinition}"/> containing the filtered catalog parts.</value>
        public override IQueryable<ComposablePartDefinition> Parts
        {
            // Returns the filtered query itself, so every enumeration re-evaluates the filter
            // against the inner catalog's parts.
            get { return _partsQuery; }
        }
    }
}
