using System;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Contains list of standard page sizes.
	/// </summary>
	public static class PageSizes
	{
		private static System.Collections.Generic.Dictionary<String, PageSize> _pageSizes;
		private static System.Collections.Generic.Dictionary<String, String> _names;

		#region PageSize

		private static PageSize _pageSizeLetter;
		private static PageSize _pageSizeLegal;
		private static PageSize _pageSizeTabloid;
		private static PageSize _pageSizeLedger;
		private static PageSize _pageSizeStatement;
		private static PageSize _pageSizeExecutive;
		private static PageSize _pageSizeFolio;
		private static PageSize _pageSizeQuarto;
		private static PageSize _pageSizeA5;
		private static PageSize _pageSizeA4;
		private static PageSize _pageSizeA3;

		#endregion

		/// <summary>
		/// Builds two lookups, name to size and ToString text to name, so names and sizes can be
		/// mapped both ways.
		/// </summary>
		static PageSizes()
		{
			_pageSizes = new System.Collections.Generic.Dictionary<String, PageSize>(25);
			_names     = new System.Collections.Generic.Dictionary<String, String>(25);

			_pageSizeLetter    = new PageSize(612, 792);
			_pageSizeLegal     = new PageSize(612, 1008);
			_pageSizeTabloid   = new PageSize(792, 1224);
			// Ledger is Tabloid with width and height swapped. Since the reverse lookup keys on
			// "width, height" text, the two stay distinct.
			_pageSizeLedger    = new PageSize(1224, 792);
			_pageSizeStatement = new PageSize(396, 612);
			_pageSizeExecutive = new PageSize(540, 720);
			_pageSizeFolio     = new PageSize(612, 936);
			_pageSizeQuarto    = new PageSize(610, 780);
			_pageSizeA5        = new PageSize(420, 595);
			_pageSizeA4        = new PageSize(595, 842);
			_pageSizeA3        = new PageSize(842, 1190);

			_pageSizes.Add("Letter", _pageSizeLetter);
			_pageSizes.Add("Legal", _pageSizeLegal);
			_pageSizes.Add("Tabloid", _pageSizeTabloid);
			_pageSizes.Add("Ledger", _pageSizeLedger);
			_pageSizes.Add("Statement", _pageSizeStatement);
			_pageSizes.Add("Executive", _pageSizeExecutive);
			_pageSizes.Add("Folio", _pageSizeFolio);
			_pageSizes.Add("Quarto", _pageSizeQuarto);
			_pageSizes.Add("A5", _pageSizeA5);
			_pageSizes.Add("A4", _pageSizeA4);
			_pageSizes.Add("A3", _pageSizeA3);

			// The reverse lookup is keyed by ToString. Two predefined sizes with equal dimensions
			// would make Add throw here and break static initialization.
			_names.Add(_pageSizeLetter.ToString(), "Letter");
			_names.Add(_pageSizeLegal.ToString(), "Legal");
			_names.Add(_pageSizeTabloid.ToString(), "Tabloid");
			_names.Add(_pageSizeLedger.ToString(), "Ledger");
			_names.Add(_pageSizeStatement.ToString(), "Statement");
			_names.Add(_pageSizeExecutive.ToString(), "Executive");
			_names.Add(_pageSizeFolio.ToString(), "Folio");
			_names.Add(_pageSizeQuarto.ToString(), "Quarto");
			_names.Add(_pageSizeA5.ToString(), "A5");
			_names.Add(_pageSizeA4.ToString(), "A4");
			_names.Add(_pageSizeA3.ToString(), "A3");
		}

		/// <summary>
		/// Gets the predefined name of the of the given page size.
		/// </summary>
		/// <param name="pageSize">Page size to examine.</param>
		/// <returns>Name of page size if found, null otherwise.</returns>
		public static String GetName(PageSize pageSize)
		{
			// A null size has no name, so the method returns null instead of throwing.
			if (pageSize == null)
				return null;
			String sizeName = pageSize.ToString();
			if (_names.ContainsKey(sizeName))
				return _names[sizeName];
			return null;			
		}

		/// <summary>
		/// Gets the predefined page size for the specified name.
		/// </summary>
		/// <param name="name">Predefined name of the size.</param>
		/// <returns>Page size if found, null otherwise.</returns>
		public static PageSize GetPageSize(String name)
		{
			if (name == null)
				return null;
			if (_pageSizes.ContainsKey(name))
				return _pageSizes[name];
			return null;
		}

		/// <summary>
		/// Gets predefined A3 page size.
		/// </summary>
		public static PageSize A3
		{            
			get { return _pageSizeA3; }
		}

		/// <summary>
		/// Gets predefined A4 page size.
		/// </summary>
		public static PageSize A4
		{            
			get { return _pageSizeA4; }
		}

		/// <summary>
		/// Gets predefined A5 page size.
		/// </summary>
		public static PageSize A5
		{            
			get { return _pageSizeA5; }
		}

		/// <summary>
		/// Gets predefined Executive page size.
		/// </summary>
		public static PageSize Executive
		{            
			get { return _pageSizeExecutive; }
		}

		/// <summary>
		/// Gets predefined Folio page size.
		/// </summary>
		public static PageSize Folio
		{            
			get { return _pageSizeFolio; }
		}

		/// <summary>
		/// Gets predefined Ledger page size.
		/// </summary>
		public static PageSize Ledger
		{            
			get { return _pageSizeLedger; }
		}

		/// <summary>
		/// Gets predefined Legal page size.
		/// </summary>
		public static PageSize Legal
		{            
			get { return _pageSizeLegal; }
		}

		/// <summary>
		/// Gets predefined Letter page size.
		/// </summary>
		public static PageSize Letter
		{            
			get { return _pageSizeLetter; }
		}

		/// <summary>
		/// Gets predefined Quarto page size.
		/// </summary>
		public static PageSize Quarto
		{            
			get { return _pageSizeQuarto; }
		}

		/// <summary>
		/// Gets predefined Statement page size.
		/// </summary>
		public static PageSize Statement
		{            
			get { return _pageSizeStatement; }
		}

		/// <summary>
		/// Gets predefined Tabloid page size.
		/// </summary>
		public static PageSize Tabloid
		{            
			get { return _pageSizeTabloid; }
		}
	}
}
