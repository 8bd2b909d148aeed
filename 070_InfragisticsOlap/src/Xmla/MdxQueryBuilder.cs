using System;
using System.Linq;
using System.Text;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// MdxQueryBuilder builds a Mdx query string based on the parameters.
    /// </summary>
    public class MdxQueryBuilder
    {
        #region Members
        #region Private
        private MdxSettings _mdxSettings;
        #endregion // Private
        #endregion // Members

        #region Constructor

		/// <summary>
		/// Initializes MdxQueryBuilder with default values.
		/// </summary>
        public MdxQueryBuilder()
            : this(new MdxSettings())
        {
        }

		/// <summary>
		/// Initializes MdxQueryBuilder with the specified settings.
		/// </summary>
        public MdxQueryBuilder(MdxSettings settings)
        {
            this.MdxSettings = settings;
        }

        #endregion // Constructor

        #region Properties
        #region Public Properties
		/// <summary>
		/// Gets or sets setting that affect the query building.
		/// </summary>
        public MdxSettings MdxSettings
        {
            get
            {
                // Lazily creates defaults, so a null assigned through the setter is replaced on
                // the next read.
                if (_mdxSettings == null)
                {
                    _mdxSettings = new MdxSettings();
                }
                return _mdxSettings;
            }
            set
            {
                _mdxSettings = value;
            }
        }

        #endregion // Public Properties

        #endregion // Properties
        
        #region Methods

        #region Public Methods

        #region Virtual

        /// <summary>
        /// Builds a Mdx query based on the specified paremeters.
        /// </summary>
        /// <param name="mdxColumnsAxis">Represents the columns axis of the query. Must implement <see cref="IMdxAxis"/></param>
        /// <param name="mdxRowsAxis">Represents the rows axis of the query. Must implement <see cref="IMdxAxis"/></param>
        /// <param name="mdxSlicerAxis">Represents the subcube axis of the query. Must implement <see cref="IMdxAxis"/></param>
        /// <param name="calculatedMembersCache">If <see cref="MdxCalculatedMembersCache"/> is specified, builds the calculated members.</param>
        /// <param name="cubeName">The name of the cube, on which the query is built.</param>
        /// <returns>A string representation of a Mdx Query.</returns>
        public virtual string BuildMdxQuery(IMdxAxis mdxColumnsAxis, IMdxAxis mdxRowsAxis, IMdxAxis mdxSlicerAxis, MdxCalculatedMembersCache calculatedMembersCache, string cubeName)
        {
            // A direct cast, so the slicer axis must implement IMdxFilterInfo or this throws
            // InvalidCastException; it must not be null either, because the clause builders
            // dereference it.
            IMdxFilterInfo mdxFilterInfo = (IMdxFilterInfo)mdxSlicerAxis;

            string calculatedMembersExpression = GetCalculatedMembers(mdxColumnsAxis, mdxRowsAxis, mdxFilterInfo, calculatedMembersCache);

            string whereClause = GetWhereClause(mdxFilterInfo);
            string fromClause = GetFromClause(mdxFilterInfo, cubeName);

            StringBuilder stringBuilder = new StringBuilder();
            // The WITH keyword appears only when there are calculated members; the member text
            // itself is appended even when empty.
            if (String.IsNullOrEmpty(calculatedMembersExpression) == false)
            {
                stringBuilder.Append("WITH" + Environment.NewLine);
            }
            stringBuilder.Append(calculatedMembersExpression);
            stringBuilder.Append("SELECT");
            stringBuilder.Append(Environment.NewLine);
            if (mdxColumnsAxis != null)
            {
                stringBuilder.Append(mdxColumnsAxis.MdxExpression);
            }
            if (mdxRowsAxis != null)
            {
                if (mdxColumnsAxis == null)
                {
                    // With no columns axis the rows axis is renumbered to 0, because an MDX query
                    // may not skip axis 0.
                    mdxRowsAxis.AxisIndex = 0;
                }
                else
                {
                    stringBuilder.Append("," + Environment.NewLine);
                }

                stringBuilder.Append(mdxRowsAxis.MdxExpression);

            }
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append(fromClause);
            if (String.IsNullOrEmpty(whereClause) == false)
            {
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append(whereClause);
            }
            string query = stringBuilder.ToString();
            return query;
        }

        #endregion // Virtual

        #endregion // Public Methods

        #region Protected methods

        #region Virtual

        /// <summary>
        /// Gets the representation of the <see cref="MdxCalculatedMembersCache"/>
        /// </summary>
        /// <param name="mdxColumnsAxis">Represents the columns axis of the query. Must implement <see cref="IMdxAxis"/></param>
        /// <param name="mdxRowsAxis">Represents the rows axis of the query. Must implement <see cref="IMdxAxis"/></param>
        /// <param name="filterInfo">Represents the subcube axis of the query. Must implement <see cref="IMdxAxis"/></param>
        /// <param name="calculatedMembersCache">An cache containing calculated members.</param>
        protected virtual string GetCalculatedMembers(IMdxAxis mdxColumnsAxis, IMdxAxis mdxRowsAxis, IMdxFilterInfo filterInfo, MdxCalculatedMembersCache calculatedMembersCache)
        {
            return MdxCalculatedMembersCache.GetCalculatedMembers(calculatedMembersCache);
        }

        /// <summary>
        /// Gets the FROM clause part of the Mdx query.
        /// </summary>
        /// <param name="filterInfo">Represents the subcube axis of the query. Must implement <see cref="IMdxAxis"/></param>
        /// <param name="cubeName">The name of the cube, on which the query is built.</param>
        protected virtual string GetFromClause(IMdxFilterInfo filterInfo, string cubeName)
        {
            // The cube name is wrapped in brackets as-is, so a name containing ']' is not escaped.
            string fromClause = "FROM " + "[" + cubeName + "]";
            IMdxExtendedFilterInfo extendedFilterInfo = filterInfo as IMdxExtendedFilterInfo;

            // Nesting order matters: the slicer filter ends up innermost, then the column and row
            // filters, and the extended filters wrap everything on the outside.
            fromClause = GetFilterFromClause(fromClause, filterInfo.FiltersFilter);

            // Rows go alongside columns in one subselect only when a column filter exists;
            // otherwise the rows filter gets its own subselect on COLUMNS.
            if (filterInfo.ColumnsFilter != null)
            {
                fromClause = GetFilterFromClause(fromClause, filterInfo.ColumnsFilter, filterInfo.RowsFilter);
            }
            else
            {
                fromClause = GetFilterFromClause(fromClause, filterInfo.RowsFilter);

            }
            if (extendedFilterInfo != null)
            {
                fromClause = GetExtendedFilterInfoFromClause(fromClause, extendedFilterInfo);
            }
            return fromClause;
        }

        /// <summary>
        /// Gets the FROM clause part of the Mdx Query based on <see cref="IMdxExtendedFilterInfo"/>
        /// </summary>
        /// <param name="fromClause">The current from clause.</param>
        /// <param name="extendedFilterInfo">Supplies filters beyond standard member filtering.</param>
        protected virtual string GetExtendedFilterInfoFromClause(string fromClause, IMdxExtendedFilterInfo extendedFilterInfo)
        {
            // Each filter wraps the previous FROM text, so the last element in the list becomes
            // the outermost subselect.
            if (extendedFilterInfo.FilterElements != null && extendedFilterInfo.FilterElements.Count > 0)
            {
                //Actual extras filters
                foreach (IMdxElement singleFilter in extendedFilterInfo.FilterElements)
                {
                    StringBuilder bufferString = new StringBuilder();
                    bufferString.Insert(0, "FROM" + Environment.NewLine + "(" + Environment.NewLine + "SELECT" + Environment.NewLine);
                    bufferString.Append(singleFilter.MdxExpression + " ON COLUMNS" + Environment.NewLine);
                    bufferString.Append(fromClause);
                    // Every nested subselect repeats the same WHERE slicer so that measure and
                    // filter context holds at each level.
                    bufferString.Append(GetWhereClause(extendedFilterInfo));
                    bufferString.Append(")" + Environment.NewLine);
                    fromClause = bufferString.ToString();
                }
            }
            return fromClause;
        }

        /// <summary>
        /// Gets the FROM clause for <see cref="IAxisFilterElement"/>(s).
        /// </summary>
        /// <param name="fromClause">The current FROM clause.</param>
        /// <param name="filterInfo1">The filter element of the first axis.</param>
        /// <param name="filterInfo2">The filter element of the second axis</param>
        protected virtual string GetFilterFromClause(string fromClause, IAxisFilterElement filterInfo1, IAxisFilterElement filterInfo2 = null)
        {
            // A missing or empty first filter leaves the FROM clause untouched, even when the
            // second filter is not empty.
            if (filterInfo1 == null || filterInfo1.FilterCollection.Count == 0)
            {
                return fromClause;
            }
            StringBuilder bufferString = new StringBuilder();
            bufferString.Append("FROM");
            bufferString.Append(Environment.NewLine);
            bufferString.Append("(");
            bufferString.Append(Environment.NewLine);

            bufferString.Append("SELECT");
            bufferString.Append(Environment.NewLine);
            bufferString.Append(filterInfo1.MdxExpression);
            bufferString.Append(" ON COLUMNS");

            if (filterInfo2 != null && filterInfo2.FilterCollection.Count > 0)
            {
                bufferString.Append(Environment.NewLine);
                bufferString.Append(", ");
                bufferString.Append(filterInfo2.MdxExpression);
                bufferString.Append(" ON ROWS");
            }

            bufferString.Append(Environment.NewLine);
            bufferString.Append(fromClause);
            bufferString.Append(Environment.NewLine);
            bufferString.Append(")");
            return bufferString.ToString();
        }

        /// <summary>
        /// Gets the WHERE clause part of the Mdx query.
        /// </summary>
        /// <param name="filterInfo">Represents the subcube axis of the query. Must implement <see cref="IMdxAxis"/></param>
        protected virtual string GetWhereClause(IMdxFilterInfo filterInfo)
        {

            MdxElementCollectionElement whereFilter = new MdxElementCollectionElement();

            //Add the singleFilterExpression to the where clause, if present
            if (filterInfo.MeasureFilter != null)
            {
                // The measure slicer is used only when it has exactly one element; with zero or
                // several it is left out.
                if (filterInfo.MeasureFilter.SingleFilterElements.Count == 1)
                {
                    whereFilter.AddElement(filterInfo.MeasureFilter.SingleFilterElements[0]);
                }
            }

            if (filterInfo.FiltersFilter != null)
            {
                foreach (IMdxElement element in filterInfo.FiltersFilter.SingleFilterElements)
                {
                    whereFilter.AddElement(element);
                }
            }

            // An empty string tells callers to add no WHERE line.
            if (whereFilter.CollectionElements.Count == 0)
            {
                return string.Empty;
            }
            // The tuple is wrapped in parentheses, giving for example WHERE (a, b).
            whereFilter.WrapExpressionWithBrackets = new string[] { "(", ")" };
            return "WHERE " + whereFilter.MdxExpression;
        }
        #endregion // Virtual

        #endregion // Protected methods

        #endregion // Methods
    }
}
