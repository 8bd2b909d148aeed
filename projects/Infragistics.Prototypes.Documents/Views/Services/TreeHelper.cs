namespace Infragistics.Prototypes.Documents.Views.Services
{
    using System.Collections.Generic;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// A helper class used to extract information from a tree structure using the conecpts
    /// of ancestors/descendants.
    /// </summary>
    public class TreeHelper
    {
        /// <summary>
        /// Delegates to ViewElementTreeHelper. The ancestor checks are bounded by the services'
        /// ModelRootContent as read at call time, so their result depends on which content is
        /// currently the model root.
        /// </summary>
        private readonly ViewDesignerServices _services;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeHelper"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        public TreeHelper(ViewDesignerServices services)
        {
            _services = services;
        }

        /// <summary>
        /// Gets the top level elements by filtering out from the given collection all elements that are 
        /// parents of other elements in the same collection.
        /// </summary>
        /// <typeparam name="T">The view element type.</typeparam>
        /// <param name="elements">The element collection.</param>
        /// <returns>Top level elements.</returns>
        public IEnumerable<T> GetTopLevelElements<T>(IEnumerable<T> elements)
            where T : ViewElement
        {
            // For example, given A, B where B is a child of A, and C, the result is A and C.
            return ViewElementTreeHelper.GetTopLevelElements(elements);
        }

        /// <summary>
        /// Answers if the <paramref name="ancestor"/> parameter is an ancestor of <paramref name="child"/>
        /// including the tested element itself.
        /// </summary>
        /// <param name="ancestor">The potential ancestor.</param>
        /// <param name="child">The potential child.</param>
        /// <returns><see langword="true"/> if the <paramref name="ancestor"/> parameter is an ancestor of <paramref name="child"/>
        /// including the tested element itself.</returns>
        public bool IsAncestorOrSelf(ViewElement ancestor, ViewElement child)
        {
            // Returns true when ancestor and child are the same element.
            return ViewElementTreeHelper.IsAncestorOrSelf(ancestor, child, _services.ModelRootContent);
        }

        /// <summary>
        /// Answers if the <paramref name="ancestor"/> parameter is an ancestor of <paramref name="child"/>
        /// including the tested element itself.
        /// </summary>
        /// <param name="ancestor">The potential ancestor.</param>
        /// <param name="child">The potential child.</param>
        /// <returns><see langword="true"/> if the <paramref name="ancestor"/> parameter is an ancestor of <paramref name="child"/>
        /// ; otherwise returns <see langword="false"/>.</returns>
        public bool IsAncestor(ViewElement ancestor, ViewElement child)
        {
            // Same lookup as IsAncestorOrSelf, bounded by the same ModelRootContent.
            return ViewElementTreeHelper.IsAncestor(ancestor, child, _services.ModelRootContent);
        }

        /// <summary>
        /// Returns true when an ancestor of the model, below the model root, is in the set.
        /// </summary>
        public bool IsAncestorIncludedInSet(DataObject model, System.Collections.Generic.ISet<DataObject> set)
        {
            return ViewElementTreeHelper.IsAncestorIncludedInSet(model, set, _services.GetParent, _services.ModelRoot);
        }

        /// <summary>
        /// Groups the specified collection by their direct parents.
        /// </summary>
        /// <param name="elements">The element collection.</param>
        /// <returns>
        /// An IEnumerable of <see cref="T:System.Collections.Generic.List`1"/> of <see cref="T:Infragistics.Prototypes.Model.Views.Control"/> that represents
        /// the grouped collections by their direct parents.
        /// </returns>
        public IEnumerable<List<Control>> GroupByParent(IEnumerable<Control> elements)
        {
            // For example, siblings B1 and B2 under A and C1 under C give two lists: [B1, B2] and
            // [C1].
            return ViewElementTreeHelper.GroupByParent(elements);
        }

        /// <summary>
        /// Gets the first ancestor of the given view element or null if the element is not found.
        /// </summary>
        /// <typeparam name="T">Must be a class type.</typeparam>
        /// <param name="element">The element.</param>
        /// <returns>
        /// The nearest ancestor of the specified element or null if the element is not in a tree.
        /// </returns>
        public T FirstAncestor<T>(ViewElement element) where T : class
        {
            // Returns null when no ancestor of type T is found.
            return ViewElementTreeHelper.FirstAncestor<T>(element);
        }

        /// <summary>
        /// Gets a collection containing the ancestors of the specified <paramref name="element"/> instance.
        /// </summary>
        /// <typeparam name="T">Must be a class type.</typeparam>
        /// <param name="element">The element.</param>
        /// <returns>An IEnumerable of <see cref="T" />.</returns>
        public IEnumerable<T> Ancestors<T>(ViewElement element) where T : class
        {
            // Only ancestors of type T are returned.
            return ViewElementTreeHelper.Ancestors<T>(element);
        }

        /// <summary>
        /// Gets a collection containing the ancestors of the specified <paramref name="element"/> instance.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>An IEnumerable of <see cref="T" />.</returns>
        public IEnumerable<ViewElement> Ancestors(ViewElement element)
        {
            return ViewElementTreeHelper.Ancestors(element);
        }

        /// <summary>
        /// Gets a collection containing the ancestors of the specified <paramref name="element"/> instance.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="predicate">The predicate.</param>
        /// <returns>An IEnumerable of <see cref="T" />.</returns>
        public IEnumerable<ViewElement> Ancestors(Control element, System.Func<Control, bool> predicate)
        {
            // The predicate filters which Control ancestors are returned.
            return ViewElementTreeHelper.Ancestors(element, predicate);
        }
    }
}
