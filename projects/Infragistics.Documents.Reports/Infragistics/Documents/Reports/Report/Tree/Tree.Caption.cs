/*
 * Forms the caption group of a tree node. It keeps the node it belongs to, which is fixed by the
 * constructor. A visitor sees the caption, then each element of its content in order, and then the
 * exit. Node creates one caption per node and lays it out ahead of its child nodes.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Tree;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.Tree
{
	internal class Caption : Group, ICaption
	{
		#region Node
		public Node Node
		{
			get
			{
				return this._node;
			}
		}
		
		private Node _node;
		#endregion


		#region Process
		public override void Process( Visitor visitor )
		{
			visitor.Process( this );

			foreach ( Element element in this._content )
			{
				element.Process( visitor );
			}

			visitor.Exit( this );
		}
		#endregion


        #region Caption
        public Caption( Report report, Node node ) : base( report )
        {
            this._node = node;
        }
        #endregion


        #region Type
        public override ElementType Type
        {
            get { return ElementType.TreeCaption; }
        }
        #endregion
    }
}
