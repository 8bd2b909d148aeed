/*
 * Groups an axis's filter collections into two outputs. Single-element collections are added by
 * default to SingleFilterElements as their lone element. Larger collections are nested in an inner
 * collection element, and only that inner element produces this element's MdxExpression. The
 * expression is wrapped in parentheses once it holds more than one collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Olap.Xmla
{
    public class MdxAxisFilterElement : IAxisFilterElement
    {
        private MdxElementCollectionElement _filterCollection;
        private IList<IMdxElement> _singleFilterElements;

        public MdxAxisFilterElement()
        {
            _singleFilterElements = new List<IMdxElement>();
            this.SingleFilterElements = new ReadOnlyCollection<IMdxElement>(_singleFilterElements);
            _filterCollection = new MdxElementCollectionElement();
        }

        public virtual string MdxExpression
        {
            get
            {
                // Parentheses are set once there are at least two collections; nothing clears them
                // afterwards.
                if (_filterCollection.CollectionElements.Count > 1)
                {
                    _filterCollection.WrapExpressionWithBrackets = new string[] { "(", ")" };
                }

                return _filterCollection.MdxExpression;
            }
        }

        public ReadOnlyCollection<IMdxElement> SingleFilterElements { get; private set; }

        public ReadOnlyCollection<IMdxElement> FilterCollection
        {
            get
            {
                return _filterCollection.CollectionElements;
            }
        }

        public void RebuildExpression()
        {
            _filterCollection.RebuildExpression();
        }

        public void AddFilterPart(IMdxCollectionElement filterCollection, bool addToSingleCollection = true)
        {
            // Empty collections are ignored entirely.
            if (filterCollection.CollectionElements.Count > 0)
            {
                if (filterCollection.CollectionElements.Count == 1)
                {
                    // With addToSingleCollection false, a one-element collection goes into the
                    // combined collection and becomes part of MdxExpression.
                    if (addToSingleCollection)
                    {
                        // Stores the element itself, not its wrapping collection, and skips the
                        // combined collection.
                        _singleFilterElements.Add(filterCollection.CollectionElements[0]);
                        return;
                    }
                }

                _filterCollection.AddElement(filterCollection);
            }
        }

        public MdxElementType ElementType
        {
            get
            {
                return MdxElementType.Filter;
            }
        }
    }
}
