/*
 * Band footer node: a Group that stores a Repeat flag without acting on it here, reports
 * BandFooter as its type, and on Process visits itself, its children in list order, then calls
 * Exit.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Band
{
	internal class BandFooter : Group, IBandFooter
	{
		private bool _repeat;

		public BandFooter( Report report )
			: base( report )
		{

		}

		#region IBandFooter Members

		public bool Repeat
		{
			get
			{

				return _repeat;
			}

			set
			{

				_repeat = value;
			}
		}

		#endregion

		public override void Process( Visitor visitor )
		{

			visitor.Process( this );

			foreach ( Element element in _content )
			{

				element.Process( visitor );
			}

			visitor.Exit( this );
		}

		public override ElementType Type
		{
			get
			{

				return ElementType.BandFooter;
			}
		}
	}
}
