using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a <see cref="IMdxExpression"/> as set.
    /// </summary>
    public class MdxSet : IMdxSet
    {
        private IList<IMdxElement> _elementsList;

        private ReadOnlyCollection<IMdxElement> _elements;

        private bool _isExpressionReady;

        private string _expression;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxSet" />
        /// </summary>
        public MdxSet()
            : this(new MdxSetSettings())
        {
            // The chained constructor already initialises these fields, so this second
            // initialisation only swaps in new, equivalent empty lists.
            this._elementsList = new List<IMdxElement>();
            this._elements = new ReadOnlyCollection<IMdxElement>(this._elementsList);
            this.IsEnabled = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxSet"/>
        /// </summary>
        public MdxSet(MdxSetSettings mdxSettings)
        {
            this._elementsList = new List<IMdxElement>();
            this._elements = new ReadOnlyCollection<IMdxElement>(this._elementsList);
            this.IsEnabled = true;
            this.MdxSettings = mdxSettings != null ? mdxSettings : new MdxSetSettings();
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the settings for the current instance.
        /// </summary>
        public MdxSetSettings MdxSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current instance is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the <see cref="IMdxElement"/> collection.
        /// </summary>
        public ReadOnlyCollection<IMdxElement> Elements
        {
            get
            {
                return this._elements;
            }
        }

        /// <summary>
        /// The Mdx representation of the current instance.
        /// </summary>
        public string MdxExpression
        {
            get
            {
                // The expression is cached. AddElement clears the cache, but changes to
                // MdxSettings or to an element do not, so RebuildExpression is needed after them.
                if (!this._isExpressionReady)
                {
                    this._expression = this.GetMdxExpression();
                    this._isExpressionReady = true;
                }

                return this._expression;
            }
        }
        #endregion // Properties

        #region Methods

        #region Public Methods

        /// <summary>
        /// Forces the current intance to rebuild its Mdx Expression.
        /// </summary>
        public void RebuildExpression()
        {
            this._expression = this.GetMdxExpression();
            this._isExpressionReady = true;
        }

        /// <summary>
        /// Adds <see cref="IMdxElement"/> to <see cref="MdxSet"/>
        /// </summary>
        /// <param name="mdxElement">The element which will be added to the <see cref="MdxSet" />.</param>
        public void AddElement(IMdxElement mdxElement)
        {
            // Unsupported element types are silently ignored rather than rejected.
            if (this.SupportsElementType(mdxElement))
            {
                this._elementsList.Add(mdxElement);
                this._isExpressionReady = false;
            }
        }

        /// <summary>
        /// Gets all of the member expression inside a set.
        /// </summary>
        /// <returns>Returns collection of <see cref="IMdxElement"/></returns>
        public IEnumerable<IMdxElement> GetMdxElements()
        {
            foreach (var element in this._elementsList)
            {
                yield return element;
            }
        }

        /// <summary>
        /// Determines if the <see cref="IMdxElement"/> can be added to the <see cref="MdxSet"/>.
        /// </summary>
        /// <param name="mdxElement">The <see cref="IMdxElement"/> to check.</param>
        public virtual bool SupportsElementType(IMdxElement mdxElement)
        {
            switch (mdxElement.ElementType)
            {
                case MdxElementType.Member:
                case MdxElementType.MemberTree:
                case MdxElementType.Calculated:
                case MdxElementType.Collection:
                    {
                        return true;
                    }
            }
            return false;
        }

        #endregion // Public Methods

        #region Private Methods

        #region Protected

        /// <summary>
        /// Generates Mdx expression for the current instancs.
        /// </summary>
        protected virtual string GetMdxExpression()
        {
            StringBuilder bufferString = new StringBuilder();
            // Indexing element 0 throws when the set is empty, so callers must add at least one
            // element first.
            IMdxElement firstElement = this.Elements[0];
            this.AddElementExpression(bufferString, firstElement);
            // Builds left-nested joins. For example, with elements A, B, C the result is
            // CrossJoin(CrossJoin(A, B), C).
            for (int i = 1; i < this.Elements.Count; i++)
            {
                bufferString.Insert(0, "CrossJoin(");
                // Offset 10 is the length of "CrossJoin(", so the newline goes right after the
                // opening parenthesis just inserted.
                bufferString.Insert(10, Environment.NewLine);
                bufferString.Append(",");
                bufferString.Append(Environment.NewLine);
                IMdxElement element = this.Elements[i];
                this.AddElementExpression(bufferString, element);
                bufferString.Append(")");
            }

            string mdxSetExpression = bufferString.ToString();
            return mdxSetExpression;
        }

        /// <summary>
        /// Add the expression of <see cref="IMdxElement"/> to the buffer string.
        /// </summary>
        /// <param name="stringBuilder">String buffer containing the expression of <see cref="MdxSet"/></param>
        /// <param name="mdxElement"><see cref="IMdxElement"/> to be added to the string buffer.</param>
        protected virtual void AddElementExpression(StringBuilder stringBuilder, IMdxElement mdxElement)
        {
            StringBuilder bufferString = new StringBuilder();
            switch (mdxElement.ElementType)
            {
                // A calculated member is written by its unique name in braces, not by its
                // MdxExpression.
                case MdxElementType.Calculated:
                    {
                        MdxSingleElement calculatedMdxElement = (MdxSingleElement)mdxElement;
                        string uniqueName = calculatedMdxElement.ElementUniqueName;
                        bufferString.Append("{");
                        bufferString.Append(uniqueName);
                        bufferString.Append("}");
                        break;
                    }
                case MdxElementType.Member:
                    {
                        bufferString.Append("{");
                        bufferString.Append(mdxElement.MdxExpression);
                        bufferString.Append("}");
                        break;
                    }

                case MdxElementType.MemberTree:
                case MdxElementType.Collection:
                    {
                        bufferString.Append(mdxElement.MdxExpression);
                        break;
                    }
            }

            // Only level-members and children collections are wrapped with AddCalculatedMembers,
            // because those are the sets the server can extend.
            if (mdxElement is MdxLevelMembersElement || mdxElement is MdxChildrenCollectionElement)
            {
                this.AddCalculatedMembers(bufferString, mdxElement);
            }

            switch (mdxElement.ElementType)
            {
                case (MdxElementType.Member):
                case MdxElementType.MemberTree:
                    {
                        this.AddVisualTotals(bufferString, mdxElement);
                        break;
                    }
            }

            // The element's text is built in its own buffer, so the insert at position 0 in
            // AddCalculatedMembers wraps only this element and not the whole set.
            stringBuilder.Append(bufferString);
        }

        /// <summary>
        /// Appends logic that adds visual totals to the MdxSet
        /// </summary>
        /// <param name="stringBuilder">The string buffer to which the visual totals are added.</param>
        /// <param name="mdxElement">The <see cref="IMdxExpression"/> to which the visual totals are added.</param>
        protected virtual void AddVisualTotals(StringBuilder stringBuilder, IMdxElement mdxElement)
        {
        }

        /// <summary>
        /// Appends the logic for displyaing calculated members.
        /// </summary>
        /// <param name="stringBuilder">The string buffer to which the logic for calculated members is added.</param>
        /// <param name="mdxElement">The <see cref="IMdxExpression"/> to which the members are added.</param>
        protected virtual void AddCalculatedMembers(StringBuilder stringBuilder, IMdxElement mdxElement)
        {

            if (this.MdxSettings.AddCalculatedMembers)
            {
                // With the setting on, the set becomes, for example,
                // AddCalculatedMembers([L].MEMBERS).
                stringBuilder.Insert(0, "AddCalculatedMembers(");
                stringBuilder.Append(")");
            }
        }

        #endregion // Protected

        #region ICloneable Members
        /// <summary>
        /// Creates a new <see cref="MdxSet" /> with the same set of members.
        /// </summary>
        public IMdxSet Clone()
        {
            // The clone shares the settings object and the element instances with this set; only
            // the list itself is new.
            MdxSet newSet = new MdxSet(this.MdxSettings);
            foreach (IMdxElement element in this.Elements)
            {
                newSet.AddElement(element);
            }

            return newSet;
        }
        #endregion
        #endregion // Private Methods
        #endregion // Methods
        
    }
}
