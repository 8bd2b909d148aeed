/*
 * Band divider node in the report tree: a Group whose Process visits itself, then each child in
 * list order, then calls Exit, so a visitor sees the children's visits nested inside this element.
 * The Inner flag is only stored here, and Type reports BandDivider.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Band
{
    internal class BandDivider : Group, IBandDivider
    {
        private bool _inner;

        public BandDivider( Report report ) : base( report ) {
        }

        #region IBandDivider Members

        public bool Inner {
            get {

                return _inner;
            }

            set {

                _inner = value;
            }
        }

        public override void Process( Visitor visitor ) {

            visitor.Process( this );

            foreach( Element element in _content ) {

                element.Process( visitor );
            }

            visitor.Exit( this );
        }

        public override ElementType Type {
            get {

                return ElementType.BandDivider;
            }
        }

        #endregion
    }
}
