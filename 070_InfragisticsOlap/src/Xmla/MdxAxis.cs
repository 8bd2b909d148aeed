/*
 * Produces the MDX text for one query axis from its sets and settings, and caches that text.
 * Adding a set or changing AxisIndex clears the cache flag. MdxExpression then rebuilds the text
 * on next read, while RebuildExpression rebuilds it at once. The build joins the enabled sets and
 * braces them when there is more than one set. It then applies, in order, Distinct, NON EMPTY,
 * DIMENSION PROPERTIES and the ON clause.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Infragistics.Olap.Xmla
{
    public class MdxAxis : IMdxAxis
    {
        private IList<IMdxSet> _setsList;
        private ReadOnlyCollection<IMdxSet> _sets;
        /// <summary>
        /// Indexed by AxisIndex; only entries 0 and 1 are used, in AddAxisName.
        /// </summary>
        private readonly string[] _axisNames = { "COLUMNS", "ROWS", "PAGES" };
        /// <summary>
        /// False means _expression is out of date and is rebuilt on the next MdxExpression read.
        /// </summary>
        private bool _isExpressionReady;
        private string _expression;
        private int _axisIndex;


        public MdxAxis(int axisIndex)
            : this(axisIndex, new MdxDimensionAxisSettings())
        {
        }

        public MdxAxis(int axisIndex, MdxAxisSettings settings)
        {
            this.AxisIndex = axisIndex;
            // A null settings argument falls back to default dimension-axis settings.
            this.MdxSettings = settings ?? new MdxDimensionAxisSettings();
            _setsList = new List<IMdxSet>();
            // The read-only wrapper is a view over _setsList, so sets added later appear through
            // Sets.
            _sets = new ReadOnlyCollection<IMdxSet>(_setsList);
        }

        public int AxisIndex 
        {
            get
            {
                return _axisIndex;
            }

            set
            {
                // Assigning the same index keeps the cached text.
                if (_axisIndex != value)
                {
                    _axisIndex = value;
                    _isExpressionReady = false;
                }
            }
        } 

        /// <summary>
        /// Assigning new settings does not clear the cache flag; the cached text stays until
        /// RebuildExpression runs or another change clears the flag.
        /// </summary>
        public MdxAxisSettings MdxSettings { get; set; }

        /// <summary>
        /// Null when the settings are of another type. GetMdxExpression passes this to the Add
        /// helpers, which read its members, so the base build needs MdxDimensionAxisSettings.
        /// </summary>
        protected MdxDimensionAxisSettings MdxDimensionAxisSettings
        {
            get
            {
                return this.MdxSettings as MdxDimensionAxisSettings;
            }
        }

        public ReadOnlyCollection<IMdxSet> Sets 
        {
            get
            {
                return _sets;
            }
        }

        public string MdxExpression
        {
            get
            {
                if (!_isExpressionReady)
                {
                    _expression = GetMdxExpression();
                    _isExpressionReady = true;
                }

                return _expression;
            }
        }

        public void RebuildExpression()
        {
            _expression = GetMdxExpression();
            _isExpressionReady = true;
        }

        public IEnumerable<IMdxSet> GetMdxSets()
        {
            foreach (var set in _sets)
	        {
                yield return set;
	        }
        }

        public void AddSet(IMdxSet mdxSet)
        {
            _setsList.Add(mdxSet);
            _isExpressionReady = false;
        }

        protected virtual string GetMdxExpression()
        {
            var stringBuilder = new StringBuilder();
            // Places commas only between enabled sets, so disabled sets leave no empty entries.
            bool isSetAdded = false;
            foreach (var set in this.Sets)
            {
                if (set.IsEnabled)
                {
                    if (isSetAdded)
                    {
                        stringBuilder.Append(",");
                        stringBuilder.Append(Environment.NewLine);
                    }

                    stringBuilder.Append(set.MdxExpression);
                    isSetAdded = true;
                }
            }

            // Counts all sets, including disabled ones, so two sets with one disabled still give
            // "{A}".
            if (this.Sets.Count > 1)
            {
                stringBuilder.Insert(0, "{");
                stringBuilder.Append("}");
            }

            // Distinct wraps the braced set first, and NON EMPTY is then prefixed outside it. The
            // result is "NON EMPTY" + newline + "Distinct({A,B})", followed by properties and "ON
            // ROWS".
            this.AddDisctinct(stringBuilder, this.MdxDimensionAxisSettings);
            this.AddNonEmpty(stringBuilder, this.MdxDimensionAxisSettings);
            this.AddDimensionProperties(stringBuilder, this.MdxDimensionAxisSettings);
            this.AddAxisName(stringBuilder);
            return stringBuilder.ToString();
        }

        protected void AddDisctinct(StringBuilder stringBuilder, MdxDimensionAxisSettings settings)
        {
            if (settings.Distinct)
            {
                stringBuilder.Insert(0, "Distinct(");
                stringBuilder.Append(")");
            }
        }

        protected void AddNonEmpty(StringBuilder stringBuilder, MdxDimensionAxisSettings settings)
        {
            if (settings.NonEmpty)
            {
                // Both inserts go at position 0, so the second one ends up first: "NON EMPTY"
                // followed by a newline.
                stringBuilder.Insert(0, Environment.NewLine);
                stringBuilder.Insert(0, "NON EMPTY");
            }
        }

        protected void AddDimensionProperties(StringBuilder stringBuilder, MdxDimensionAxisSettings settings)
        {
             if (settings.AddDimensionProperties)
            {
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append("DIMENSION PROPERTIES");
                var dimPropsCollection = settings.DimensionProperties;
                bool isDimPropertyAdded = false;
                // Each property goes on its own line, and every line after the first starts with a
                // comma: "P1", then ",P2".
                foreach (var dimProp in dimPropsCollection)
                {
                    stringBuilder.Append(Environment.NewLine);
                    if (isDimPropertyAdded)
                    {
                        stringBuilder.Append(",");
                    }

                    stringBuilder.Append(dimProp);
                    isDimPropertyAdded = true;
                }
            }
        }

        protected void AddAxisName(StringBuilder stringBuilder)
        {
            // Axis index 2 gets no ON clause.
            if (this.AxisIndex < 2)
            {
                stringBuilder.Append(Environment.NewLine);
                stringBuilder.Append("ON " + _axisNames[this.AxisIndex]);
            }
        }
    }
}
