/*
 * Declares a text element that is filled through its Add methods. They take characters, strings,
 * images, date-time formats, leaders, merge codes, page numbers, targets and line breaks. Style
 * can be set, while StyleResolved is read-only, just as Margins pairs with MarginsResolved.
 * Pattern has no setter, so a TextPattern is given only through ApplyPattern. Clear and Reset are
 * separate members.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text
{
	public interface IText
	{
		string Caption { get; set; }
		FirstLetter FirstLetter { get; set; }
		TextHeading Heading { get; set; }
		Indents Indents { get; set; }
		float Interval { get; set; }
		bool KeepSolid { get; set; }
		/// <summary>
		/// LastLineNumber is read-only, while the LineNumbering settings beside it can be set.
		/// </summary>
		int LastLineNumber { get; }
		TextLineNumbering LineNumbering { get; set; }
		object Parent { get; }
		TextPattern Pattern { get; }
		Style Style { get; set; }
		Style StyleResolved { get; }
		Tabs Tabs { get; set; }
		TextAlignment Alignment { get; set; }
		/// <summary>
		/// Single characters, char arrays and strings each come in the same four overloads: bare,
		/// with a Style, with a Hyperlink, or with both.
		/// </summary>
		void AddContent(char ch);
		void AddContent(char ch, Style style);
		void AddContent(char ch, Hyperlink hyperlink);
		void AddContent(char ch, Style style, Hyperlink hyperlink);
		void AddContent(char[] text);
		void AddContent(char[] text, Style style);
		void AddContent(char[] text, Hyperlink hyperlink);
		void AddContent(char[] text, Style style, Hyperlink hyperlink);
		void AddContent(string text);
		void AddContent(string text, Style style);
		void AddContent(string text, Hyperlink hyperlink);
		void AddContent(string text, Style style, Hyperlink hyperlink);
		/// <summary>
		/// Image overloads combine an optional Size, Indents and ImageAlignment. Only the two
		/// longest take a Hyperlink, and both of those also need a Size and an ImageAlignment.
		/// </summary>
		void AddContent(Graphics.Image image);
		void AddContent(Graphics.Image image, Size size);
		void AddContent(Graphics.Image image, Indents indents);
		void AddContent(Graphics.Image image, ImageAlignment alignment);
		void AddContent(Graphics.Image image, Indents indents, ImageAlignment alignment);
		void AddContent(Graphics.Image image, Size size, ImageAlignment alignment);
		void AddContent(Graphics.Image image, Size size, Indents indents, ImageAlignment alignment);
		void AddContent(Graphics.Image image, Size size, ImageAlignment alignment, Hyperlink hyperlink);
		void AddContent(Graphics.Image image, Size size, Indents indents, ImageAlignment alignment, Hyperlink hyperlink);
		/// <summary>
		/// Date-time, leader, merge-code and page-number content each follow the same four-overload
		/// pattern with optional Style and Hyperlink.
		/// </summary>
		void AddDateTime(string format);
		void AddDateTime(string format, Style style);
		void AddDateTime(string format, Hyperlink hyperlink);
		void AddDateTime(string format, Style style, Hyperlink hyperlink);
		void AddLeader(LeaderFormat format);
		void AddLeader(LeaderFormat format, Style style);
		void AddLeader(LeaderFormat format, Hyperlink hyperlink);
		void AddLeader(LeaderFormat format, Style style, Hyperlink hyperlink);
		void AddLineBreak();
		void AddMergeCode(string name);
		void AddMergeCode(string name, Style style);
		void AddMergeCode(string name, Hyperlink hyperlink);
		void AddMergeCode(string name, Style style, Hyperlink hyperlink);
		void AddPageNumber(PageNumberFormat format);
		void AddPageNumber(PageNumberFormat format, Style style);
		void AddPageNumber(PageNumberFormat format, Hyperlink hyperlink);
		void AddPageNumber(PageNumberFormat format, Style style, Hyperlink hyperlink);
		/// <summary>
		/// AddTarget has no Style or Hyperlink forms; its second overload adds a caption string
		/// next to the name.
		/// </summary>
		void AddTarget(string name);
		void AddTarget(string name, string caption);
		void ApplyPattern(TextPattern pattern);
		void Clear();
		void InitializeParent(object parent);
		Background Background { get; set; }
		Borders Borders { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		Width Width { get; set; }
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
