/*
 * Walks a report as a Visitor and gathers the distinct styles used by section page and line
 * numbering, text elements and their atoms, list bullets, TOC levels, and index alphabets and
 * levels. Styles are deduplicated by the key GetHashKey returns, not by object identity. Each new
 * style gets an id equal to the collection's Count after it is added, so ids start at 1. GetId
 * recomputes the key after the traversal and returns -1 for null or unseen styles.
 */
namespace Infragistics.Documents.Reports.Report.Collectors
{
  using System;
  using System.Linq;
  using System.Collections.Generic;

  using Infragistics.Documents.Reports.Report;
  using Infragistics.Documents.Reports.Report.Section;
  using Infragistics.Documents.Reports.Report.Text;
  using Infragistics.Documents.Reports.Report.Text.Atoms;
  using Infragistics.Documents.Reports.Report.Table;
  using Infragistics.Documents.Reports.Report.Grid;
  using Infragistics.Documents.Reports.Report.Flow;
  using Infragistics.Documents.Reports.Report.List;
  using Infragistics.Documents.Reports.Report.Tree;
  using Infragistics.Documents.Reports.Report.TOC;
  using Infragistics.Documents.Reports.Report.Index;
  using Infragistics.Documents.Reports.Graphics;
  using Infragistics.Documents.Reports.Report.Shapes;
  using Infragistics.Documents.Reports.Report.QuickText;
  using Infragistics.Documents.Reports.Report.QuickList;
  using Infragistics.Documents.Reports.Report.QuickTable;

  internal class StyleCollector : Visitor
  {
    #region Members
    private StyleCollection _styles;
    private Dictionary<StyleHashKey, int> _ids;
    #endregion Members

    #region Constructors
    public StyleCollector()
    {
      _styles = new StyleCollection();
      _ids = new Dictionary<StyleHashKey, int>(25);
    }
    #endregion Constructors

    #region Properties
    public StyleCollection Styles { get { return _styles; } }
    #endregion Properties

    #region Methods
    public override void Process(Section section)
    {
      if (section.PageNumbering != null)
        ProcessStyle(section.PageNumbering.Style);

      if (section.LineNumbering != null)
        ProcessStyle(section.LineNumbering.Style);
    }

    public override void Process(Text text)
    {
      Style styleTxt = text.StyleResolved;

      ProcessStyle(styleTxt);

      if (text.LineNumbering != null)
        ProcessStyle(text.LineNumbering.Style);

      if (text.FirstLetter != null)
        ProcessStyle(text.FirstLetter.Style);

      foreach (var atom in text.Atoms)
      {
        // As in ResourceCollector, consecutive atoms sharing one Style object cost one
        // ProcessStyle call, and _ids still absorbs any later repeat.
        if (!object.ReferenceEquals(styleTxt, atom.Style))
        {
          styleTxt = atom.Style;
          ProcessStyle(styleTxt);
        }
      }
    }

    public override void Process(List list)
    {
      ProcessStyle(list.Bullets.Style);
    }

    public override void Process(TOC toc)
    {
      foreach (Level level in toc.Levels)
      {
        ProcessStyle(level.Style);
      }
    }

    public override void Process(Index index)
    {
      ProcessStyle(index.Alphabet.Style);

      foreach (IndexLevel il in index.Levels)
      {
        ProcessStyle(il.Style);  
      }
    }

    private void ProcessStyle(Style style)
    {
      StyleHashKey hashKey = style.GetHashKey();

      // Two distinct Style objects with equal hash keys share one entry and one id, and only the
      // first one seen is stored in _styles.
      if (!_ids.ContainsKey(hashKey))
      {
        _styles.Add(style);
        _ids.Add(hashKey, _styles.Count);
      }
    }

    public int GetId(Style style)
    {
      if (style == null) return -1;
      else 
      {
        // Any style whose key equals a collected one gets that style's id, whether or not it is
        // the same object.
        StyleHashKey hashKey = style.GetHashKey();

        if (_ids.ContainsKey(hashKey)) 
        {
          return _ids[hashKey];
        }
      
        return -1;
      }
    }
    #endregion Methods
  }
}
