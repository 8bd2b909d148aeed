using System;
using System.IO;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Text.Atoms;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.IO.PlainText
{
	/// <summary>
	/// Provides a fuctionality to convert a Report object to plain text.
	/// </summary>
	internal class Writer : Visitor
	{
		private Report	_report;
		private StreamWriter _writer;
		/// <summary>
		/// Initializes a new instance of the Writer class with a specified report.
		/// </summary>
		/// <param name="report"></param>
		public Writer( Report report )
		{
			_report = report;
		}

		/// <summary>
		/// Writes the report to a specified stream.
		/// </summary>
		/// <param name="stream"></param>
		public void Write( System.IO.Stream stream )
		{
			// The writer owns the stream from here: closing it at the end also closes the stream
			// the caller passed in.
			_writer = new StreamWriter( stream );

			IInfo info = _report.Info;
			_writer.Write("Title : "); _writer.WriteLine(info.Title);
			_writer.Write("Subject : "); _writer.WriteLine(info.Subject);
			_writer.Write("Author : "); _writer.WriteLine(info.Author);
			_writer.Write("Manager : "); _writer.WriteLine(info.Manager);
			_writer.Write("Company : "); _writer.WriteLine(info.Company);
			_writer.Write("Creator : "); _writer.WriteLine(info.Creator);
			_writer.Write("Copyright : "); _writer.WriteLine(info.Copyright);
			_writer.Write("Category : "); _writer.WriteLine(info.Category);
			_writer.Write("Keywords : "); _writer.WriteLine(info.Keywords);
			_writer.Write("Comments : "); _writer.WriteLine(info.Comments);
			// Dates are written with the shared converter format, so the output does not depend on
			// the current culture.
			_writer.Write("Created : "); _writer.WriteLine(Convert.ToString(info.Created, Converter.DateTimeFormatInfo));
			_writer.Write("Modified : "); _writer.WriteLine(Convert.ToString(info.Modified, Converter.DateTimeFormatInfo));

			// Walking the report calls the Process overloads below, one line per section separator
			// and one per text.
			_report.Process( this );
			_writer.Close();
		}

		/// <summary>
		/// Writes only one separator for each section.
		/// </summary>
		/// <param name="section"></param>
		public override void Process( Section.Section section )
		{
			_writer.WriteLine("==================================================");
		}

		/// <summary>
		/// Writes a text to the stream by converting its atoms.
		/// </summary>
		/// <param name="text"></param>
		public override void Process( Text.Text text )
		{
			CharBuffer buffer = new CharBuffer();
			char c;
			foreach (Atom atom in text.Atoms)
			{
				// Only character atoms are kept; all other atom types are dropped from the plain
				// text.
				if (atom.Type == AtomType.Char)
				{
					c = ((Text.Atoms.Char)atom).Value;
					// A bare line feed inside a text becomes a carriage return plus line feed, to
					// match the line endings WriteLine produces.
					if (c == '\n')
						buffer.Add('\r');

					buffer.Add(c);
				}
			}

			_writer.WriteLine(buffer.ToString());
		}
	}
}
