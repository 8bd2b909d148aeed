namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Provides access to a predefined set of fonts.
	/// </summary>
	public static class Fonts
	{
		#region Member variables

		/// <summary>
		/// Every property below returns one of these shared instances, so all callers get the same
		/// Font object.
		/// </summary>
		private static Font			_fontArial;
		private static Font			_fontArialBold;
		private static Font			_fontArialItalic;
		private static Font			_fontImpact;
		private static Font			_fontImpactBold;
		private static Font			_fontImpactItalic;
		private static Font			_fontTahoma;
		private static Font			_fontTahomaBold;
		private static Font			_fontTahomaItalic;
		private static Font			_fontTimesNewRoman;
		private static Font			_fontTimesNewRomanBold;
		private static Font			_fontTimesNewRomanItalic;
		private static Font			_fontVerdana;
		private static Font			_fontVerdanaBold;
		private static Font			_fontVerdanaItalic;

		#endregion // Member variables

		#region Constructor

		/// <summary>
		/// Builds all fifteen 12-point fonts first and then seals each one, so every instance is
		/// sealed before any property can hand it out.
		/// </summary>
		static Fonts()
		{
			_fontArial = new Font("Arial", 12F);
			_fontArialBold = new Font("Arial", 12F, FontStyle.Bold);
			_fontArialItalic = new Font("Arial", 12F, FontStyle.Italic);
			_fontImpact = new Font("Impact", 12F);
			_fontImpactBold = new Font("Impact", 12F, FontStyle.Bold);
			_fontImpactItalic = new Font("Impact", 12F, FontStyle.Italic);
			_fontTahoma = new Font("Tahoma", 12F);
			_fontTahomaBold = new Font("Tahoma", 12F, FontStyle.Bold);
			_fontTahomaItalic = new Font("Tahoma", 12F, FontStyle.Italic);
			_fontTimesNewRoman = new Font("Times New Roman", 12F);
			_fontTimesNewRomanBold = new Font("Times New Roman", 12F, FontStyle.Bold);
			_fontTimesNewRomanItalic = new Font("Times New Roman", 12F, FontStyle.Italic);
			_fontVerdana = new Font("Verdana", 12F);
			_fontVerdanaBold = new Font("Verdana", 12F, FontStyle.Bold);
			_fontVerdanaItalic = new Font("Verdana", 12F, FontStyle.Italic);

			// Sealing happens only after construction and before the class becomes usable; a font
			// added above also needs a Seal call here.
			_fontArial.Seal();
			_fontArialBold.Seal();
			_fontArialItalic.Seal();
			_fontImpact.Seal();
			_fontImpactBold.Seal();
			_fontImpactItalic.Seal();
			_fontTahoma.Seal();
			_fontTahomaBold.Seal();
			_fontTahomaItalic.Seal();
			_fontTimesNewRoman.Seal();
			_fontTimesNewRomanBold.Seal();
			_fontTimesNewRomanItalic.Seal();
			_fontVerdana.Seal();
			_fontVerdanaBold.Seal();
			_fontVerdanaItalic.Seal();
		}

		#endregion // Constructor

		#region Font properties

		/// <summary>
		/// Gets the predefined 12 Arial font. 
		/// </summary>
		public static Font Arial
		{ 
			get
			{
				return _fontArial;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Arial Bold font. 
		/// </summary>
		public static Font ArialBold
		{
			get
			{
				return _fontArialBold;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Arial Italic font. 
		/// </summary>
		public static Font ArialItalic
		{ 
			get
			{
				return _fontArialItalic;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Impact font. 
		/// </summary>
		public static Font Impact
		{
			get
			{
				return _fontImpact;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Impact Bold font. 
		/// </summary>
		public static Font ImpactBold
		{
			get
			{
				return _fontImpactBold;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Impact Italic font. 
		/// </summary>
		public static Font ImpactItalic
		{
			get
			{
				return _fontImpactItalic;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Tahoma font. 
		/// </summary>
		public static Font Tahoma
		{
			get
			{
				return _fontTahoma;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Tahoma Bold font. 
		/// </summary>
		public static Font TahomaBold
		{
			get
			{
				return _fontTahomaBold;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Tahoma Italic font. 
		/// </summary>
		public static Font TahomaItalic
		{
			get
			{
				return _fontTahomaItalic;
			}
		}

		/// <summary>
		/// Gets the predefined 12 TimesNewRoman font. 
		/// </summary>
		public static Font TimesNewRoman
		{
			get
			{
				return _fontTimesNewRoman;
			}
		}

		/// <summary>
		/// Gets the predefined 12 TimesNewRoman Bold font. 
		/// </summary>
		public static Font TimesNewRomanBold
		{
			get
			{
				return _fontTimesNewRomanBold;
			}
		}

		/// <summary>
		/// Gets the predefined 12 TimesNewRoman Italic font. 
		/// </summary>
		public static Font TimesNewRomanItalic
		{
			get
			{
				return _fontTimesNewRomanItalic;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Verdana font. 
		/// </summary>
		public static Font Verdana
		{
			get
			{
				return _fontVerdana;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Verdana Bold font. 
		/// </summary>
		public static Font VerdanaBold
		{
			get
			{
				return _fontVerdanaBold;
			}
		}

		/// <summary>
		/// Gets the predefined 12 Verdana Italic font. 
		/// </summary>
		public static Font VerdanaItalic
		{
			get
			{
				return _fontVerdanaItalic;
			}
		}

		#endregion // Font properties
	}
}
