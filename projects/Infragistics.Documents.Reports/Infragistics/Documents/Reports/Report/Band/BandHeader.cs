/*
 * Band header node: a Group that stores a Repeat flag without acting on it here and reports
 * BandHeader as its type.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Band
{
    internal class BandHeader : Group, IBandHeader
    {
        private bool _repeat;

        public BandHeader( Report report )
            : base( report ) {
        }

        #region IBandHeader Members

        public bool Repeat {
            get {

                return _repeat;
            }

            set {

                _repeat = value;
            }
        }

        #endregion

        /// <summary>
        /// The visitor is called for this header before and after its children, so every child's
        /// visit falls between Process and Exit for this element.
        /// </summary>
        public override void Process( Visitor visitor ) {

            visitor.Process( this );

            foreach( Element element in _content ) {

                element.Process( visitor );
            }

            visitor.Exit( this );
        }

        public override ElementType Type {
            get {

                return ElementType.BandHeader;
            }
        }
    }
}
