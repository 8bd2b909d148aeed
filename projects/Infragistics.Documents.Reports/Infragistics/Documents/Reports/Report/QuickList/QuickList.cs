/*
 * Lays out a list of items inside a child Composition inset by the margins, with Interval points
 * between consecutive items. Measure is a resumable state machine. _marker holds the first item
 * not yet placed and survives across calls, so after a ContentBreak the next call continues on the
 * new page from that item. With KeepSolid, an overflow before a fresh page resets the unplaced
 * items and defers them all with BreakBefore. Otherwise, runs of KeepWithNext items are undone
 * through the Composition's Mark and Rollback. Flush modes place every remaining item without
 * checks, and Reset rewinds the items and _marker.
 */
using System;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.QuickList
{
    #region QuickList

    internal class QuickList : Block, IQuickList
    {
        #region Member Variables

        /// <summary>
        /// The constructor defaults are Arial, a black brush and an interval of 5. The Font and
        /// Brush setters reject null.
        /// </summary>
        Font _font;
        Brush _brush;
        bool _numbered;
        float _interval;
        QuickListItemCollection _items;
        bool _keepSolid;
        /// <summary>
        /// Index of the first item still to be placed. It is advanced at the end of Layout and
        /// Flush, and Reset sets it back to 0.
        /// </summary>
        int _marker;
        /// <summary>
        /// Null until InitializeParent is called.
        /// </summary>
        object parent;

        #endregion Member Variables

        #region Construction

        internal QuickList(Report report) : base(report)
        {
            _font = Fonts.Arial;
            _brush = Brushes.Black;
            _interval = 5;
            _items = new QuickListItemCollection();
        }

        #endregion Construction

        #region Internals

        public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
        {
            // Assigned before any item is measured, so items measure against this list's font with
            // zero character spacing.
            graphics.Font = _font;
            graphics.CharSpacing = 0;

            Composition content = null;

            while(true)
            {
                switch(_state)
                {

                #region MeasureState.Start

                case MeasureState.Start:

                    _freshBreak = false;
                    switch(mode)
                    {
                    case MeasureMode.Normal:
                        _state = MeasureState.CheckOffset;
                        break;
                    case MeasureMode.Flush:
                        if(composition.ResidualHeight > 0)
                            _state = MeasureState.Create;
                        else
                            _state = MeasureState.End;
                        break;
                    case MeasureMode.MasterFlush:
                        _state = MeasureState.Create;
                        break;
                    }
                    break;

                #endregion MeasureState.Start

                #region MeasureState.FreshBreak

                case MeasureState.FreshBreak:

                    _freshBreak = true;
                    switch(mode)
                    {
                    case MeasureMode.Normal:
                        _state = MeasureState.CheckOffset;
                        break;
                    case MeasureMode.Flush:
                        if(composition.ResidualHeight > 0)
                            _state = MeasureState.Create;
                        else
                            _state = MeasureState.End;
                        break;
                    case MeasureMode.MasterFlush:
                        _state = MeasureState.Create;
                        break;
                    }
                    break;

                #endregion MeasureState.FreshBreak

                #region MeasureState.CheckOffset

                case MeasureState.CheckOffset:

                    // Only the margins are checked here, not item heights, because each item
                    // reports its own break. With 8 points remaining and margins of 5 and 5, the
                    // method returns BreakBefore.
                    float marginsHeight = (_margins != null) ? _margins.Top + _margins.Bottom : 0;

                    if(composition.ResidualHeight < marginsHeight)
                    {
                        _state = MeasureState.FreshBreak;
                        return MeasureResult.BreakBefore;
                    }
                    _state = MeasureState.Create;
                    break;

                #endregion MeasureState.CheckOffset

                #region MeasureState.Create

                case MeasureState.Create:

                    // The content area is the parent's remaining space minus the margins. With a
                    // scene width of 500, 300 remaining and margins of 10 on every side, it is 480
                    // by 280, positioned 10 right and 10 below the parent's fill line.
                    content = new Composition();
                    content.Parent = composition;
                    content.Left = composition.Scene.Left;
                    content.Top = composition.Scene.Top + composition.ActiveHeight;

                    if (_margins != null)
                    {
                        content.Left += _margins.Left;
                        content.Top += _margins.Top;
                        content.Width = composition.Scene.Width - _margins.Left - _margins.Right;
                        content.Height = composition.ResidualHeight - _margins.Top - _margins.Bottom;
                    }
                    else
                    {
                        content.Width = composition.Scene.Width;
                        content.Height = composition.ResidualHeight;
                    }

                    content.Margins = _margins;
                    content.ResetScene();

                    // Flush and MasterFlush both go to the Flush state, which does no break
                    // checks.
                    if(mode == MeasureMode.Normal)
                        _state = MeasureState.Layout;
                    else
                        _state = MeasureState.Flush;
                    break;

                #endregion MeasureState.Create

                #region MeasureState.Layout

                case MeasureState.Layout:

                    bool isBreak = false;
                    // Starting at _marker resumes the list where the previous page stopped.
                    int index = _marker;
                    int count = _items.Count;

                    // The KeepSolid path moves the whole unplaced remainder to the next page
                    // unless the list is already at the top of a fresh one.
                    if(_keepSolid)
                    {

                        #region _keepSolid == true

                        while(isBreak == false && index < count)
                        {
                            QuickListItem current = _items[index];

                            // Each item is given its list position before each measure.
                            current.Index = index;

                            MeasureResult result = current.Measure(content, graphics, MeasureMode.Normal);

                            if(result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak)
                            {
                                #region BreakBefore || ContentBreak

                                // When not on a fresh page, every item from _marker through the
                                // failing one is reset and the content is dropped. For example,
                                // with _marker at 2 and item 5 overflowing, items 2 to 5 are reset
                                // and all move to the next page.
                                if(_freshBreak == false)
                                {
                                    // Odrzucamy całą zawartość listy bo się nie mieści

                                    int reset = _marker;

                                    while(reset <= index)
                                    {
                                        current = _items[reset];
                                        current.Reset();
                                        reset++;
                                    }

                                    _state = MeasureState.FreshBreak;
                                    return MeasureResult.BreakBefore;
                                }

                                // On a fresh page, a first item that cannot even start defers
                                // again. A later item failing ends this page instead, keeping what
                                // fit.
                                if(_marker == index)
                                {
                                    if(result == MeasureResult.BreakBefore)
                                    {
                                        _state = MeasureState.FreshBreak;
                                        return MeasureResult.BreakBefore;
                                    }
                                }

                                isBreak = true;

                                #endregion BreakBefore || ContentBreak
                            }
                            else
                            {
                                // Interval is added only between items, so three items get two
                                // gaps, which is 10 points at the default.
                                if(result == MeasureResult.Ok)
                                {
                                    index++;
                                    if(index < count)
                                        content.ActiveHeight += _interval;
                                }
                            }
                        }

                        #endregion _keepSolid == true

                    }
                    else
                    {

                        #region _keepSolid == false

                        // This local copy is cleared after the first success, so only the first
                        // item on a fresh page gets the forced Flush below.
                        bool freshBreak = _freshBreak;
                        int keepSolidIndex = -1;
                         
                        while(isBreak == false && index < count)
                        {
                            QuickListItem item = _items[index];

                            item.Index = index;

                            // Marks the start of a KeepWithNext run and snapshots the content so
                            // the run can be undone as a unit.
                            if(freshBreak == false && item.KeepWithNext == true && keepSolidIndex == -1)
                            {
                                keepSolidIndex = index;
                                content.Mark();
                            }

                            MeasureResult result = item.Measure(content, graphics, MeasureMode.Normal);

                            if(result != MeasureResult.Ok)
                            {
                                // On a fresh page, an item that cannot start is placed with Flush,
                                // filling what space there is, instead of deferring forever. The
                                // break is taken only if more items follow.
                                if(freshBreak == true && result == MeasureResult.BreakBefore)
                                {
                                    item.Measure(content, graphics, MeasureMode.Flush);

                                    keepSolidIndex = -1;

                                    index++;
                                    if(index < count)
                                    {
                                        content.ActiveHeight += _interval;
                                        isBreak = true;
                                    }
                                }
                                else
                                {
                                    // The first item on a non-fresh page not fitting defers the
                                    // whole list with BreakBefore.
                                    if(_marker == index)
                                    {
                                        if(result == MeasureResult.BreakBefore)
                                        {
                                            _state = MeasureState.FreshBreak;
                                            return MeasureResult.BreakBefore;
                                        }
                                    }

                                    if(result == MeasureResult.BreakBefore || result == MeasureResult.ContentBreak)
                                    {
                                        // Inside a KeepWithNext run, the run is undone when the
                                        // failing item is itself KeepWithNext or did not start at
                                        // all. For example, with item 3 KeepWithNext and item 4
                                        // returning BreakBefore, the content rolls back, items 3
                                        // and 4 are reset, and _marker becomes 3. If item 4 is not
                                        // KeepWithNext and returned ContentBreak, it stays split.
                                        if(keepSolidIndex >= 0)
                                        {
                                            // Element jest w KeepSolid
                                            // Jeżeli jest w strefie BreakBefore to True
                                            // Jeżeli nie jest BreakBefore to False

                                            if(item.KeepWithNext == true || result == MeasureResult.BreakBefore)
                                            {
                                                content.Rollback();

                                                int reset = keepSolidIndex;
                                                while(reset <= index)
                                                {
                                                    item = _items[reset];
                                                    item.Reset();
                                                    reset++;
                                                }

                                                index = keepSolidIndex;
                                                keepSolidIndex = -1;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Any other non-Ok result, such as PageBreak, ends the run
                                        // without rollback.
                                        keepSolidIndex = -1;
                                    }

                                    isBreak = true;
                                }
                            }
                            else
                            {
                                index++;
                                if(index < count)
                                    content.ActiveHeight += _interval;

                                freshBreak = false;
                            }

                            // Na wszelki wypadek ;)
                            if(item.KeepWithNext == false)
                                keepSolidIndex = -1;
                        }

                        #endregion _keepSolid == false
                    }

                    // An empty content area is not attached, and its margins are not added to the
                    // parent's used height.
                    bool isEmpty = (content.Content.Count == 0);

                    if(isEmpty == false)
                    {
                        composition.Content.Add(content);

                        // The area shrinks to its used height. With a height of 280 and 100 left
                        // unused, it becomes 180, and the parent grows by 180 plus the vertical
                        // margins.
                        if(content.ResidualHeight > 0)
                            content.Height -= content.ResidualHeight;

                        composition.ActiveHeight += content.Height;

                        if (_margins != null)
                            composition.ActiveHeight += _margins.Top + _margins.Bottom;
                    }

                    // Saved even on a break so the next call resumes at the first unplaced item.
                    _marker = index;

                    // The state becomes FreshBreak, so the next call treats the new page as fresh.
                    if(isBreak == true)
                    {
                        _state = MeasureState.FreshBreak;
                        return MeasureResult.ContentBreak;
                    }

                    _state = MeasureState.End;
                    break;

                #endregion MeasureState.Layout

                #region MeasureState.Flush

                case MeasureState.Flush:

                    index = _marker;
                    count = _items.Count;

                    // Places every remaining item with MasterFlush, inserting intervals between
                    // them, and attaches the content even when no items were left.
                    while(index < count)
                    {
                        QuickListItem currentItem = _items[index];

                        currentItem.Index = index;
                        currentItem.Measure(content, graphics, MeasureMode.MasterFlush);

                        index++;

                        if(index < count)
                            content.ActiveHeight += _interval;
                    }

                    composition.Content.Add(content);

                    if(content.ResidualHeight > 0)
                        content.Height -= content.ResidualHeight;

                    composition.ActiveHeight += content.Height;

                    if (_margins != null)
                        composition.ActiveHeight += _margins.Top + _margins.Bottom;

                    _marker = index;

                    _state = MeasureState.End;
                    break;

                #endregion MeasureState.Flush

                #region MeasureState.End

                // State stays at End, so further calls return Ok without placing anything.
                case MeasureState.End:
                    return MeasureResult.Ok;

                #endregion MeasureState.End

                }
            }
        }

        /// <summary>
        /// The visitor sees the list, then each item in list order, then the Exit call for the
        /// list.
        /// </summary>
        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            foreach(QuickListItem item in _items)
                item.Process(visitor);
            visitor.Exit(this);
        }

        #endregion Internals

        #region Reset

        /// <summary>
        /// Items are reset first, then _marker returns to 0 so the next Measure starts from the
        /// first item.
        /// </summary>
        public override void Reset()
        {
            foreach(QuickListItem item in _items)
                item.Reset();

            _marker = 0;

            base.Reset();
        }

        #endregion Reset

        #region Properties

        #region Brush

        /// <summary>
        /// Gets or sets an <see cref="Brush"/> which specifies the configuration of the content.
        /// </summary>
        public Brush Brush
        {
            get
            {
                return _brush;
            }
            set
            {
                // Throws without a parameter name.
                if(value == null)
                    throw new ArgumentNullException();

                _brush = value;
            }
        }

        #endregion Brush

        #region Font

        /// <summary>
        /// Gets or sets a <see cref="Font"/> which specifies the configuration of the content.
        /// </summary>
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                if(value == null)
                    throw new ArgumentNullException();

                _font = value;
            }
        }

        #endregion Font

        #region Interval

        /// <summary>
        /// Gets or sets a interval value as a float.
        /// </summary>
        public float Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                // No range check is made, so a negative value is stored as given.
                _interval = value;
            }
        }

        #endregion Interval

        #region Items

        /// <summary>
        /// Gets a collection of <see cref="QuickListItem"/> instances.
        /// </summary>
        public QuickListItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        #endregion Items

        #region KeepSolid

        /// <summary>
        /// Gets or sets whether the content is a quick list keeps together.
        /// </summary>
        public bool KeepSolid
        {
            get
            {
                return _keepSolid;
            }
            set
            {
                _keepSolid = value;
            }
        }

        #endregion KeepSolid

        #region Numbered

        /// <summary>
        /// Gets or sets whether the content is a numbered quick list.
        /// </summary>
        public bool Numbered
        {
            get
            {
                return _numbered;
            }
            set
            {
                _numbered = value;
            }
        }

        #endregion Numbered

        #region Parent

        /// <summary>
        /// Gets a parent element owning the current instance.
        /// </summary>
        public object Parent
        {
            get
            {
                return parent;
            }
        }
        #endregion Parent

        #region Type

        public override ElementType Type
        {
            get
            {
                return ElementType.QuickList;
            }
        }

        #endregion Type
        
        #endregion Properties

        #region Methods

        #region Add

        /// <summary>
        /// Adds a new configurable, measurable object to the current instance.
        /// </summary>
        /// <param name="text">A text string with the initial item value.</param>
        public IQuickListItem AddItem(string text)
        {
            // The item receives this list as its owner and is appended, so list position follows
            // the order of calls.
            if(text == null)
                throw new ArgumentNullException("text");

            QuickListItem item = new QuickListItem(_report, this, text);
            _items.Add(item);

            return item;
        }

        #endregion Add

        #region InitializeParent

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickList"/> class.
        /// </summary>
        /// <param name="parent">A <see cref="Object"/>.</param>
        public void InitializeParent(object parent)
        {
            // The parent must not be null.
            if (parent == null)
                throw new ArgumentNullException("parent");
            this.parent = parent;
        }

        #endregion InitializeParent

        #endregion Methods

    }
    #endregion QuickList
}
