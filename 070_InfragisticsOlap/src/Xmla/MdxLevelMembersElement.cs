namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Represents an <see cref="IMdxElement"/> that is a members collection of a level.
	/// </summary>
    public class MdxLevelMembersElement : MdxSingleElement
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxLevelMembersElement"/> class with the specified parameters.
        /// </summary>
        /// <param name="elementExpression">The element Mdx expression.</param>
        /// <param name="elementUniqueName">The unique name of the element.</param>
        /// <param name="memberDepth">Depth of the element.</param>
        public MdxLevelMembersElement(string elementExpression, string elementUniqueName, int memberDepth)
            : base(elementExpression, elementUniqueName, memberDepth)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Mdx representation of the current instance.
        /// </summary>
        public override string MdxExpression
        {
            // Appends the MDX .MEMBERS function, so the element expands to every member of the
            // level.
            get { return this.SourceItemExpression + ".MEMBERS"; }
        }

        #endregion
    }
}
