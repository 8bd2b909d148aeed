/*
 * Holds the pen for a tree node's connecting lines; the parameterless constructor leaves the pen
 * null.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Tree
{
	public class Lines
	{

		#region Pen
		public Pen Pen
		{
			get
			{
				return this._pen;
			}
		
			set
			{
				this._pen = value;
			}
		}

		private Pen _pen;
		#endregion


        #region ctor
        public Lines()
        {
        }

        public Lines( Pen pen )
        {
            this._pen = pen;
        }
        #endregion
    }
}
