/*
 * Holds four document permission flags, all allowed by default; IsRestricted is true as soon as
 * any one is turned off, so setting only Print to false makes it true.
 */
namespace Infragistics.Documents.Reports.PDF
{
	internal class Permissions : IPermissions
	{

		private bool  _add;
		private bool  _copy;
		private bool  _modify;
		private bool  _print;

		public Permissions()
		{
			this._add    = true;
			this._copy   = true;
			this._modify = true;
			this._print  = true;
		}

		public bool Add
		{
			get { return this._add; }
			set { this._add = value; }
		}

		public bool Copy
		{
			get { return this._copy; }
			set { this._copy = value; }
		}

		public bool IsRestricted
		{
			get
			{
				if (!this._add || !this._copy || !this._modify || !this._print)
					return true;
				else
					return false;
			}
		}

		public bool Modify
		{
			get { return this._modify; }
			set { this._modify = value; }
		}

		public bool Print
		{
			get { return this._print; }
			set { this._print = value; }
		}
	}
}
