/*
 * Walks a report as a Visitor and collects the distinct layout patterns attached to text, table,
 * grid, flow, list and tree elements, keeping a separate collection for each kind. Each Process
 * override reads the element's Pattern and skips it if it is null. Otherwise it adds the pattern
 * to its public collection once, and records in a parallel dictionary an id equal to that
 * collection's Count just after the add. GetId maps a pattern back to that id, so the Process
 * calls of a traversal must come before any GetId lookup that should succeed. Unseen or null
 * patterns give -1.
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

  internal class PatternCollector : Visitor
  {
    #region Members
    private TextPatternCollection _textPatterns;
    private TablePatternCollection _tablePatterns;
    private GridPatternCollection _gridPatterns;
    private FlowPatternCollection _flowPatterns;
    private ListPatternCollection _listPatterns;
    private TreePatternCollection _treePatterns;

    /// <summary>
    /// Each dictionary mirrors the collection of the same kind: the key is a pattern already added
    /// and the value is its id. This is what makes repeated Process calls for a shared pattern add
    /// it only once.
    /// </summary>
    private Dictionary<TextPattern, int> _textPatternIds;
    private Dictionary<TablePattern, int> _tablePatternIds;
    private Dictionary<GridPattern, int> _gridPatternIds;
    private Dictionary<FlowPattern, int> _flowPatternIds;
    private Dictionary<ListPattern, int> _listPatternIds;
    private Dictionary<TreePattern, int> _treePatternIds;
    #endregion Members

    #region Constructors
    public PatternCollector()
    {
      _textPatterns  = new TextPatternCollection();
      _tablePatterns = new TablePatternCollection();
      _gridPatterns = new GridPatternCollection();
      _flowPatterns = new FlowPatternCollection();
      _listPatterns = new ListPatternCollection();
      _treePatterns = new TreePatternCollection();

      // 25 is only the starting capacity, and the dictionaries grow past it as more distinct
      // patterns are found.
      _textPatternIds  = new Dictionary<TextPattern, int>(25);
      _tablePatternIds = new Dictionary<TablePattern, int>(25);
      _gridPatternIds = new Dictionary<GridPattern, int>(25);
      _flowPatternIds = new Dictionary<FlowPattern, int>(25);
      _listPatternIds = new Dictionary<ListPattern, int>(25);
      _treePatternIds = new Dictionary<TreePattern, int>(25);
    }
    #endregion Constructors

    #region Properties
    public FlowPatternCollection FlowPatterns { get { return _flowPatterns; } }
    public GridPatternCollection GridPatterns { get { return _gridPatterns; } }
    public ListPatternCollection ListPatterns { get { return _listPatterns; } }
    public TablePatternCollection TablePatterns { get { return _tablePatterns; } }
    public TextPatternCollection TextPatterns { get { return _textPatterns; } }
    public TreePatternCollection TreePatterns { get { return _treePatterns; } }
    #endregion Properties

    #region Methods
    public override void Process(Text text)
    {
      TextPattern pattern = text.Pattern;

      // The duplicate check uses the dictionary's key equality for TextPattern, so a pattern
      // reached from several Text elements is stored once and keeps the id from its first visit.
      if (pattern != null && !_textPatternIds.ContainsKey(pattern))
      {
        _textPatterns.Add(pattern);
        // The id is read after Add, so starting empty the first distinct pattern gets 1 and the
        // third gets 3. The Table, Grid, Flow, List and Tree overloads below number their own
        // kinds independently in the same way.
        _textPatternIds.Add(pattern, _textPatterns.Count);
      }
    }

    public override void Process(Table table)
    {
      TablePattern pattern = table.Pattern;
      
      if (pattern != null && !_tablePatternIds.ContainsKey(pattern))
      {
        _tablePatterns.Add(pattern);
        _tablePatternIds.Add(pattern, _tablePatterns.Count);
      }
    }

    public override void Process(Grid grid)
    {
      GridPattern pattern = grid.Pattern;

      if (pattern != null && !_gridPatternIds.ContainsKey(pattern))
      {
        _gridPatterns.Add(pattern);
        _gridPatternIds.Add(pattern, _gridPatterns.Count);
      }
    }

    public override void Process(Flow flow)
    {
      FlowPattern pattern = flow.Pattern;

      if (pattern != null && !_flowPatternIds.ContainsKey(pattern))
      {
        _flowPatterns.Add(pattern);
        _flowPatternIds.Add(pattern, _flowPatterns.Count);
      }
    }

    public override void Process(List list)
    {
      ListPattern pattern = list.Pattern;

      if (pattern != null && !_listPatternIds.ContainsKey(pattern))
      {
        _listPatterns.Add(pattern);
        _listPatternIds.Add(pattern, _listPatterns.Count);
      }
    }

    public override void Process(Tree tree)
    {
      TreePattern pattern = tree.Pattern;

      if (pattern != null && !_treePatternIds.ContainsKey(pattern))
      {
        _treePatterns.Add(pattern);
        _treePatternIds.Add(pattern, _treePatterns.Count);
      }
    }

    /// <summary>
    /// Returns -1 both for null and for a pattern that no Process call registered, including one
    /// whose element was never visited. Otherwise it returns the 1-based id stored at registration.
    /// </summary>
    public int GetId(TextPattern pattern)
    {
      if (pattern == null) return -1;
      else if (_textPatternIds.ContainsKey(pattern))
        return _textPatternIds[pattern];
      else return -1;
    }

    public int GetId(TablePattern pattern)
    {
      if (pattern == null) return -1;
      else if (_tablePatternIds.ContainsKey(pattern))
        return _tablePatternIds[pattern];
      else return -1;
    }

    public int GetId(GridPattern pattern)
    {
      if (pattern == null) return -1;
      else if (_gridPatternIds.ContainsKey(pattern))
        return _gridPatternIds[pattern];
      else return -1;
    }

    public int GetId(FlowPattern pattern)
    {
      if (pattern == null) return -1;
      else if (_flowPatternIds.ContainsKey(pattern))
        return _flowPatternIds[pattern];
      else return -1;
    }

    public int GetId(ListPattern pattern)
    {
      if (pattern == null) return -1;
      else if (_listPatternIds.ContainsKey(pattern))
        return _listPatternIds[pattern];
      else return -1;
    }

    public int GetId(TreePattern pattern)
    {
      // A tree pattern is found only if Process(Tree) already ran for an element carrying it, as
      // with the other overloads.
      if (pattern == null) return -1;
      else if (_treePatternIds.ContainsKey(pattern))
        return _treePatternIds[pattern];
      else return -1;
    }
    #endregion Methods
  }
}
