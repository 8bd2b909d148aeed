/*
 * Writes a PDF GoTo action object that jumps to the given destination, placing the destination
 * under the D key.
 */
using System;
using Bound = Infragistics.Documents.Reports.PDF.Atoms.Bound;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using Destination = Infragistics.Documents.Reports.PDF.Atoms.Destination;
using Name = Infragistics.Documents.Reports.PDF.Atoms.Name;

namespace Infragistics.Documents.Reports.PDF
{
    /// <summary>
    /// Summary description for GotoAction.
    /// </summary>
    internal class GotoAction : Action
    {
        #region Constructors
        /// <summary>
        /// Null is rejected here because Write adds the destination to the dictionary without
        /// checking it.
        /// </summary>
        public GotoAction(Atoms.Destination destination)
        {
            if (destination == null) throw new ArgumentNullException("destination");

            m_destination = destination;
        }
        #endregion

        #region Methods
        public override void Write(Writer writer)
        {
            writer.Write(_id);
            writer.Write(" 0 obj");
            writer.Write(Constants.LF);
            Dictionary dict = new Dictionary();
            dict.WrapBound = Bound.BracketBound;
            dict.Add(new Name("Type"), new Name("Action"));
            dict.Add(new Name("S"), new Name("GoTo"));
            // The destination atom is embedded directly rather than as a reference, so it is
            // written as part of this action's dictionary.
            dict.Add(new Name("D"), m_destination);
            dict.Write(writer);
            writer.Write(Constants.LF);
            writer.Write("endobj");
            writer.Write(Constants.LF);
        }
        #endregion

        #region Instance variables
        private Atoms.Destination m_destination;
        #endregion
    }
}
