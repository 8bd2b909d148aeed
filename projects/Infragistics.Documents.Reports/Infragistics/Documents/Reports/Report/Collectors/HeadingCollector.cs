/*
 * Collects headings from visited text. For each Text whose Heading is H1 through H9, it appends a
 * Heading with the matching level number (1 to 9) and that text to the collection exposed by
 * Headings, in the order Process is called.
 */
namespace Infragistics.Documents.Reports.Report.Collectors
{
  using Infragistics.Documents.Reports.Report.Headings;
  using Infragistics.Documents.Reports.Report.Text;

  internal class HeadingCollector : Visitor
  {
    private HeadingCollection _headings;

    public HeadingCollector()
    {
      _headings = new HeadingCollection();
    }

    public HeadingCollection Headings
    {
      get { return _headings; }
    }

    /// <summary>
    /// Normal text and any value outside H1 to H9 fall through without adding anything, so the
    /// collection only grows for heading text.
    /// </summary>
    public override void Process(Text text)
    {
      switch (text.Heading)
      {
        case TextHeading.Normal:
          break;

        case TextHeading.H1:
          _headings.Add(new Heading(1, text));
          break;

        case TextHeading.H2:
          _headings.Add(new Heading(2, text));
          break;

        case TextHeading.H3:
          _headings.Add(new Heading(3, text));
          break;

        case TextHeading.H4:
        {
          _headings.Add(new Heading(4, text));
          break;
        }

        case TextHeading.H5:
          _headings.Add(new Heading(5, text));
          break;

        case TextHeading.H6:
          _headings.Add(new Heading(6, text));
          break;

        case TextHeading.H7:
          _headings.Add(new Heading(7, text));
          break;

        case TextHeading.H8:
          _headings.Add(new Heading(8, text));
          break;

        case TextHeading.H9:
          _headings.Add(new Heading(9, text));
          break;

        default:
          break;
      }
    }
  }
}
