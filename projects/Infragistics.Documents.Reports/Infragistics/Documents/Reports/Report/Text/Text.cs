/*
 * Lays out a text block made of atoms (characters, images, leaders, merge codes, dates, page
 * numbers, targets) into one or more page compositions. The Add methods only append atoms. Measure
 * turns the atoms into units with ComposeUnits, packs those units into lines and floating frames
 * with ComposeBody, and positions the lines with Align. Measure is a state machine kept in the
 * inherited _state field. A Marker holds the unit and line index where the next composition
 * resumes, so a block can continue across breaks. Frames that did not fit wait in _frames for the
 * next composition; Reset discards units, queued frames and the marker.
 */
#region Infragistics Source Cleanup Region

using System;

using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.Text;
using Infragistics.Documents.Reports.Report.Targets;
using Infragistics.Documents.Reports.Report.Text.Atoms;
using Infragistics.Documents.Reports.Report.Text.Blocks;
using Frame = Infragistics.Documents.Reports.Report.Text.Blocks.Frame;
using Image = Infragistics.Documents.Reports.Report.Text.Blocks.Image;
using Line = Infragistics.Documents.Reports.Report.Text.Blocks.Line;
using Target = Infragistics.Documents.Reports.Report.Text.Blocks.Target;
using Unit = Infragistics.Documents.Reports.Report.Text.Blocks.Unit;
using Word = Infragistics.Documents.Reports.Report.Text.Blocks.Word;
using AtomCollection = Infragistics.Documents.Reports.Report.Text.Atoms.AtomCollection;
using Char = Infragistics.Documents.Reports.Report.Text.Atoms.Char;

using IGraphics = Infragistics.Documents.Reports.Graphics.IGraphics;
using Graphics = Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Documents.Reports.Graphics;
using ReportAlignment = Infragistics.Documents.Reports.Report.Alignment;
using DateTime = System.DateTime;

#endregion // Infragistics Source Cleanup Region


namespace Infragistics.Documents.Reports.Report.Text
{
    #region public class Text : DecoratedBlock, IText

    /// <summary>
    /// Represents a text block.
    /// </summary>
    internal class Text : DecoratedBlock, IText
    {
        #region Private Members

        /// <summary>
        /// Null until the Style getter or setter runs. StyleResolved falls back to the shared
        /// default, and the AddContent methods use that resolved style when a caller passes none.
        /// </summary>
        private Style _style;
        private TextHeading _heading;
        private string _caption;
        /// <summary>
        /// Null means layout uses the shared DefaultAlignment. The Alignment getter creates a
        /// private instance on first access.
        /// </summary>
        private TextAlignment _alignment;
        /// <summary>
        /// Vertical gap that ComposeBody and Align add between consecutive lines; 0 unless set.
        /// </summary>
        private float _interval;
        /// <summary>
        /// Null means layout uses the shared DefaultIndents. The Indents getter creates a private
        /// instance on first access, so callers never modify the shared one.
        /// </summary>
        private Indents _indents;
        /// <summary>
        /// Null means layout uses the shared DefaultTabs, following the same lazy pattern as the
        /// indents.
        /// </summary>
        private Tabs _tabs;
        private TextLineNumbering _lineNumbering;
        /// <summary>
        /// Set together with _lastLineNumber when Measure reaches the End state and line numbering
        /// is configured.
        /// </summary>
        private int _firstLineNumber;
        private int _lastLineNumber;
        /// <summary>
        /// When set, the first character atom of the text becomes a CharFrame drop cap instead of
        /// ordinary text. See ComposeUnits and the drop-cap check in Align.
        /// </summary>
        private FirstLetter _firstLetter;

        /// <summary>
        /// When true, Measure turns a partial composition into BreakBefore unless the block was
        /// already moved once; see the Layout state.
        /// </summary>
        private bool _keepSolid;
        private TextPattern _pattern;

        /// <summary>
        /// Source content in insertion order. Clear empties it, and ComposeUnits reads it each time
        /// units are rebuilt.
        /// </summary>
        private AtomCollection _atoms;
        /// <summary>
        /// Units built from _atoms. They are created lazily in Measure or GetBounds and set back to
        /// null at the End state and on Reset, so each new measurement pass rebuilds them.
        /// ComposeBody may replace words in this list with split pieces or insert pieces into it.
        /// </summary>
        private UnitCollection _units;
        /// <summary>
        /// Queue of floating frames that still need a position. ComposeBody takes from the front
        /// and appends frames it had to defer. The queue persists between compositions, so an
        /// unplaced frame is tried first in the next one.
        /// </summary>
        private FrameCollection _frames;
        /// <summary>
        /// First composition produced for this text. GetDestination uses it as the jump position,
        /// and Reset clears it.
        /// </summary>
        private TextComposition _firstBody;

        /// <summary>
        /// Resume point for layout across compositions: UnitIndex is the next unit to lay out and
        /// LineIndex counts the lines already produced. Measure works on a copy and stores it back
        /// only once a composition is accepted.
        /// </summary>
        private Marker _marker;

        /// <summary>
        /// Set only through InitializeParent, which rejects null; it stays null otherwise.
        /// </summary>
        private object parent;

        #endregion // Private Members

        #region Constructor

        /// <summary>
        /// Only the heading, atom list, frame queue and marker are created here. Style, indents,
        /// tabs and alignment stay null until first accessed, so their Resolved properties fall
        /// back to the shared defaults.
        /// </summary>
        public Text(Report report)
            : base(report)
        {
            _heading = TextHeading.Normal;
            _atoms = new AtomCollection();
            _frames = new FrameCollection();
            _marker = new Marker();
        }
        #endregion // Constructor



        #region Internal Members

        #region DefaultStyle

        /// <summary>
        /// Shared instance that StyleResolved returns for texts without their own style. The Style
        /// getter clones it before handing out a copy, so changes to one text do not reach the
        /// shared default.
        /// </summary>
        public static Style DefaultStyle
        {
            get { return _defaultStyle; }
        }

        static Style _defaultStyle = new Style(
            new Infragistics.Documents.Reports.Graphics.Font("Arial", 12.0f),
            new SolidColorBrush(Graphics.Colors.Black));
        #endregion //DefaultStyle

        #region DefaultIndents

        /// <summary>
        /// Shared fallback returned by IndentsResolved when no indents were set. Like DefaultTabs
        /// and DefaultAlignment, it is one instance for all texts, so layout code only reads it.
        /// </summary>
        static Indents DefaultIndents = new Indents();
        #endregion //DefaultIndents

        #region DefaultTabs

        static Tabs DefaultTabs = new Tabs();
        #endregion //DefaultTabs

        #region DefaultAlignment

        static TextAlignment DefaultAlignment = new TextAlignment();
        #endregion //DefaultAlignment

        #region Adjust lines

        // Method for adjusting lines when image alignment is used
        // it is used internally to prepare the lines for measuring
        private static void AdjustLine(Line line, ImageCollection images)
        {
            // Fits the inline images collected for a closed line into it. The tallest image height
            // forms the image band, and the line ascent is raised so Middle or Bottom images fit
            // above the baseline. The line height then grows to keep the previous descent below,
            // and each image gets its top offset within the band. An empty collection leaves the
            // line untouched.
            if (images.Count == 0)
                return;

            float ascent = 0.0f;
            float ascentOffset = 0.0f;
            Blocks.Image image = null;

            // Example: images of heights 20 (Bottom) and 10 (Middle) on a line with ascent 10 and
            // height 14 give an ascent of 20 here.
            foreach (Blocks.Image i in images)
            {
                image = i;
                if (ascent < image.Height) ascent = image.Height;
            }

            // When every image is shorter than the text ascent, that ascent defines the band and
            // the line keeps it. Otherwise the image alignments decide how far the baseline must
            // move down.
            if (ascent < line.Ascent)
            {
                ascent = line.Ascent;
                ascentOffset = line.Ascent;
            }
            else
            {
                foreach (Blocks.Image i in images)
                {
                    image = i;
                    float ofs = 0.0f;
                    // Top images add no offset. In the example, the Middle image asks for (20 +
                    // 10) / 2 = 15 and the Bottom image for 20, so ascentOffset ends at 20.
                    switch (image.Alignment)
                    {
                        case ImageAlignment.Middle:
                            ofs = (ascent + line.Ascent) / 2.0f;
                            break;
                        case ImageAlignment.Bottom:
                            ofs = ascent;
                            break;
                    }
                    if (ascentOffset < ofs)
                        ascentOffset = ofs;
                }
            }

            // Descent is taken before the ascent changes so it can be restored below the new
            // ascent. In the example the descent is 4, the ascent becomes 20, and the height grows
            // from 14 to 20 and then to 24.
            float descent = line.Height - line.Ascent;
            if (line.Ascent < ascentOffset) line.Ascent = ascentOffset;
            if (line.Height < ascent) line.Height = ascent;
            if (line.Ascent + descent > line.Height) line.Height = line.Ascent + descent;

            foreach (Blocks.Image i in images)
            {
                image = i;
                // Offsets are measured from the top of the band. In the example the Bottom image
                // gets 20 - 20 = 0 and the Middle image gets (20 - 10) / 2 = 5. Negative results
                // can occur when the band comes from the text ascent; these are clamped to 0.
                switch (image.Alignment)
                {
                    case ImageAlignment.Top:
                        image.Ascent = 0.0f;
                        break;
                    case ImageAlignment.Middle:
                        image.Ascent = (ascent - image.Height) / 2.0f;
                        break;
                    case ImageAlignment.Bottom:
                        image.Ascent = ascent - image.Height;
                        break;
                }
                if (image.Ascent < 0.0f) image.Ascent = 0.0f;
            }
            // Emptied so the next line collects its own images, since ComposeBody reuses one
            // collection for every line.
            images.Clear();
        }
        #endregion //Adjust Lines

        #region Align

        // Method for aligning the lines
        private static void Align(
            TextComposition body,
            Indents indents,
            float interval,
            TextAlignment alignment,
            bool first,
            bool last)
        {
            // Aligns every line of a composed body and records where the lines are. When first is
            // true, the first-line indent goes only to the first line, unless the body starts with
            // a drop-cap frame, which already takes that space. Horizontal alignment sets each
            // line's Indent and justification spreads spare width into unit ExtraWidth. Frame
            // indents and target positions are then applied per line, and vertical alignment
            // shifts the whole body.
            if (body.Frames.Count > 0 && // Skip indenting for lines containing a frame formed by a drop cap
                ((IFrame)(body.Frames[0])).Type == FrameType.Char)
                first = false;

            Line line;
            Unit unit;
            // Width between the left and right paragraph indents; the line widths below are
            // compared against it.
            float totalWidth = body.Scene.Width - indents.Left - indents.Right; ;

            // ExtraWidth is cleared on every unit first. This way, aligning the same lines again
            // does not add justification space twice, and non-justified alignments leave none
            // behind.
            foreach (Line l in body.Lines)
            {
                line = l;
                foreach (Unit u in line.Units)
                {
                    unit = u;
                    unit.ExtraWidth = 0.0f;
                }
            }

            switch (alignment.Horizontal)
            {
                case ReportAlignment.Left:
                    foreach (Line l in body.Lines)
                    {
                        line = l;
                        line.Indent = indents.Left;
                        if (first)
                        {
                            line.Indent += indents.First;
                            first = false;
                        }
                    }
                    break;
                case ReportAlignment.Center:
                    foreach (Line l in body.Lines)
                    {
                        line = l;
                        // Example: totalWidth 300, ActiveWidth 200 and a left indent of 10 give an
                        // indent of (300 - 200) / 2 + 10 = 60. ActiveWidth leaves out trailing
                        // spaces, so they do not shift the line.
                        line.Indent = (totalWidth - line.ActiveWidth) / 2.0f + indents.Left;
                        if (first)
                        {
                            line.Indent += indents.First;
                            first = false;
                        }
                    }
                    break;
                case ReportAlignment.Right:
                    foreach (Line l in body.Lines)
                    {
                        line = l;
                        // Right alignment puts all the spare width before the line; with the same
                        // numbers the indent is 300 - 200 + 10 = 110.
                        line.Indent = totalWidth - line.ActiveWidth + indents.Left;
                        if (first)
                        {
                            line.Indent += indents.First;
                            first = false;
                        }
                    }
                    break;
                case ReportAlignment.Justify:
                    // Counts down so linesCount reaches 0 on the final line. Together with last,
                    // this keeps the closing line of the text unjustified, while lines ending in a
                    // hard break (Wrapped) are never stretched.
                    int linesCount = body.Lines.Count;
                    foreach (Line l in body.Lines)
                    {
                        line = l;
                        linesCount--;

                        if (!line.Wrapped && (!last || linesCount != 0))
                        {
                            UnitCollection units = line.Units;

                            // When the line has a tab, only the units after the last tab are
                            // stretched, so the tab stop keeps its position.
                            if (line.LastTabIndex != -1)
                            {
                                int firstIndex = line.LastTabIndex + 1;
                                int lastIndex = line.ActiveCount - 1;

                                if (lastIndex - firstIndex > 0)
                                {
                                    // Example: a last tab at index 1 and ActiveCount 6 give
                                    // firstIndex 2 and lastIndex 5. Units 2, 3 and 4 each receive
                                    // a third of the spare width, and the last active unit gets
                                    // none.
                                    float extraWidth = (totalWidth - line.ActiveWidth) / (lastIndex - firstIndex);
                                    for (; firstIndex < lastIndex; firstIndex++)
                                    {
                                        unit = units[firstIndex];
                                        unit.ExtraWidth = extraWidth;
                                    }
                                }
                            }
                            else
                            {
                                int lastIndex = line.ActiveCount - 1;
                                if (lastIndex > 0)
                                {
                                    // Example: totalWidth 200, ActiveWidth 170 and ActiveCount 4
                                    // give lastIndex 3, so units 0, 1 and 2 each receive 30 / 3 =
                                    // 10. A line with a single active unit is left as it is.
                                    float extraWidth = (totalWidth - line.ActiveWidth) / lastIndex;
                                    int firstIndex = 0;
                                    for (; firstIndex < lastIndex; firstIndex++)
                                    {
                                        unit = units[firstIndex];
                                        unit.ExtraWidth = extraWidth;
                                    }
                                }
                            }
                        }
                        // Justified lines always start at the left indent; the stretching fills
                        // the rest of the width.
                        line.Indent = indents.Left;
                        if (first)
                        {
                            line.Indent += indents.First;
                            first = false;
                        }
                    }
                    break;
            }

            // Top of the body in view coordinates. Each target on a line is pointed at this value
            // plus the heights of the lines above it, so a jump lands on the line holding the
            // target.
            float y = body.ClientToView(0.0f, 0.0f).Y + body.Scene.Top;
            ProjectionPage page = body.Page;
            float height = 0.0f;
            foreach (Line l in body.Lines)
            {
                line = l;
                // Left frames whose vertical span contains this line's offset push the line right
                // by the widest such frame.
                line.Indent += GetLeftIndent(body.Frames, height);
                foreach (Target t in line.Targets)
                {
                    t.Destination.Page = page;
                    t.Destination.Y = y + height;
                }
                // The interval follows every line here, including the last; it affects only the
                // positions computed in this loop.
                height += line.Height + interval;
            }

            // Top leaves OffsetY untouched. Middle and Bottom move the content down by half or all
            // of the body's remaining free height.
            switch (alignment.Vertical)
            {
                case ReportAlignment.Top:
                    break;
                case ReportAlignment.Middle:
                    body.OffsetY = body.ResidualHeight / 2.0f;
                    break;
                case ReportAlignment.Bottom:
                    body.OffsetY = body.ResidualHeight;
                    break;
            }
        }
        #endregion //Align

        #region ComposeBody

        // Method for composing the body
        private static MeasureResult ComposeBody(
            TextComposition body,
            IGraphics graphics,
            UnitCollection units,
            FrameCollection frames,
            Indents indents,
            Tabs tabs,
            float interval,
            Marker marker,
            bool flush)
        {
            // Lays out units starting at marker.UnitIndex into body, line by line, until the units
            // run out or the next line or frame no longer fits. It returns BreakBefore when
            // nothing was placed (exclusive still true), ContentBreak when only part fit, and Ok
            // when everything was placed. With flush set, line height checks are skipped. Floating
            // frames stack along the left and right edges, and maxLeft and maxRight track the
            // bottom of each stack.
            float totalWidth = body.Scene.Width - indents.Left - indents.Right;

            // images collects the current line's inline images for AdjustLine. stand holds frames
            // met in the middle of a line, which are queued only after that line is committed.
            Line line = new Line();
            ImageCollection images = new ImageCollection();
            FrameCollection stand = new FrameCollection();
            // withoutSeparatorCount counts the units on the current line. activeCount holds the
            // index of its last non-separator unit, so ActiveCount = activeCount + 1 leaves
            // trailing spaces out of alignment.
            int withoutSeparatorCount = 0;
            int activeCount = 0;

            // masterBody stays true until the first frame or visible unit is handled, so only a
            // frame at the very start is placed at the top. exclusive stays true until something
            // is placed in this body.
            bool masterBody = true;
            bool exclusive = true;

            // The first-line indent applies only when layout starts at unit 0. A continuation in a
            // later composition starts without it, and a frame met there waits in stand.
            if (marker.UnitIndex == 0)
                line.Width += indents.First;
            else masterBody = false;
            line.ActiveWidth = line.Width;

            float height;
            float maxLeft = 0.0f;
            float maxRight = 0.0f;
            Frame newFrame, oldFrame = null;

            // A frame left in the queue by the previous composition is placed at the top before
            // any text. If it does not fit and flush is off, it stays queued.
            if (frames.Count > 0)
            {
                newFrame = frames[0];

                if (flush || newFrame.Height <= body.ResidualHeight)
                {
                    if (newFrame.Alignment == FrameAlignment.Left)
                    {
                        newFrame.Y = maxLeft;
                        maxLeft += newFrame.Height;
                    }
                    else
                    {
                        newFrame.Y = maxRight;
                        maxRight += newFrame.Height;
                    }

                    body.Frames.Add(newFrame);
                    exclusive = false;

                    frames.RemoveAt(0);
                    // The first line is widened by the frame's width so text starts beside the
                    // frame.
                    line.Width += newFrame.Width;
                    line.ActiveWidth = line.Width;
                }
            }

            int i = marker.UnitIndex;
            int unitsCount = units.Count;
            // unitsCount is a local that grows when a split word inserts its tail, because the
            // loop edits units while walking it.
            while (i < unitsCount)
            {
                Unit unit = units[i];
                unit.Reset();

                // Targets take no space. They ride on the current line so that Align can point
                // them at that line's position.
                if (unit.Type == UnitType.Target)
                {
                    line.Targets.Add((Target)unit);
                    i++;
                }
                else if (unit.Type == UnitType.Frame)
                {
                    newFrame = (Frame)unit;

                    // A frame before any text is placed at the top at once. If it cannot fit, the
                    // whole block must move, so BreakBefore is returned before anything is added.
                    if (masterBody)
                    {
                        if (body.ResidualHeight < newFrame.Height)
                            return MeasureResult.BreakBefore;

                        // On the first line the frame width replaces the first-line indent instead
                        // of adding to it.
                        if (marker.UnitIndex == 0) line.Width -= indents.First;
                        line.Width += newFrame.Width;
                        line.ActiveWidth = line.Width;

                        if (newFrame.Alignment == FrameAlignment.Left)
                            maxLeft += newFrame.Height;
                        else maxRight += newFrame.Height;

                        body.Frames.Add(newFrame);
                        exclusive = false;
                        marker.UnitIndex = 1;
                    }
                    else
                    {
                        // Later frames wait in stand until the current line is committed; they
                        // then join the queue for the next line.
                        oldFrame = newFrame;
                        stand.Add(oldFrame);
                    }

                    masterBody = false;
                    i++;
                }
                else
                {
                    masterBody = false;
                    line.Width += unit.Width;

                    // Separators never cause an overflow wrap. Trailing spaces may run past the
                    // width, but ActiveCount and ActiveWidth leave them out.
                    if (unit.Type != UnitType.Separator)
                    {
                        // Overflow: the unit's width is taken back, and the unit is then either
                        // cut or moved to the next line.
                        if (line.Width > totalWidth)
                        {
                            line.Width -= unit.Width;
                            bool wordCutted = false;
                            bool tailInserted = false;
                            // A word is cut only when it is the first unit on the line, so nothing
                            // precedes it to wrap, or when it is wider than the whole line.
                            // Otherwise it moves intact to the next line.
                            if (withoutSeparatorCount == 0 ||
                                unit.Width > totalWidth)
                            {
                                if (unit.Type == UnitType.Word ||
                                    unit.Type == UnitType.MixedWord)
                                {
                                    Word word = (Word)unit;
                                    Word secondWord = null;
                                    Word firstWord = null;

                                    // SplitWord fills its wordStart argument, here secondWord,
                                    // with the leading characters that fit the remaining width,
                                    // and its wordEnd argument, here firstWord, with the rest.
                                    // Passing withoutSeparatorCount == 0 forces at least one
                                    // character onto an empty line, so layout always advances.
                                    if (unit.Type == UnitType.Word)
                                    {
                                        secondWord = new Word(word.Style, word.Hyperlink);
                                        firstWord = new Word(word.Style, word.Hyperlink);
                                        SplitWord(graphics, word, secondWord, firstWord, totalWidth - line.Width, withoutSeparatorCount == 0);
                                    }
                                    else
                                    {
                                        secondWord = new MixedWord(word.Style, word.Hyperlink);
                                        firstWord = new MixedWord(word.Style, word.Hyperlink);
                                        SplitWord(graphics, (MixedWord)word, (MixedWord)secondWord, (MixedWord)firstWord, totalWidth - line.Width, withoutSeparatorCount == 0);
                                    }

                                    // The leading piece joins the current line and replaces the
                                    // original word in units. The list then reads: leading piece,
                                    // tail piece, following units.
                                    if (secondWord.Width > 0.0f)
                                    {
                                        secondWord.Height = word.Height;
                                        secondWord.Ascent = word.Ascent;
                                        line.Units.Add(secondWord);
                                        line.Width += secondWord.Width;
                                        line.ActiveWidth = line.Width;
                                        if (line.Height < secondWord.Height) line.Height = secondWord.Height;
                                        if (line.Ascent < secondWord.Ascent) line.Ascent = secondWord.Ascent;
                                        activeCount = withoutSeparatorCount;
                                    }

                                    // The original word is still referenced by unit, which lets
                                    // the no-room branch below put it back.
                                    units.RemoveAt(i);
                                    units.Insert(i, secondWord);

                                    // The tail becomes the next unit and starts the following
                                    // line; unitsCount grows to match.
                                    if (firstWord.Width > 0.0f)
                                    {
                                        firstWord.Height = word.Height;
                                        firstWord.Ascent = word.Ascent;
                                        units.Insert(i + 1, firstWord);
                                        unitsCount++;
                                        tailInserted = true;
                                    }

                                    wordCutted = true;
                                }
                            }

                            // The line is closed with the units placed so far. An uncut current
                            // unit still waits to start the next line.
                            line.ActiveCount = activeCount + 1;
                            AdjustLine(line, images);
                            // No room for this line: units is restored to the uncut word, so a
                            // later attempt cuts it again against its own width.
                            if (!flush && body.ResidualHeight < line.Height)
                            {
                                if (wordCutted)
                                {
                                    if (tailInserted)
                                    {
                                        units.RemoveAt(i + 1);
                                    }
                                    units.RemoveAt(i);
                                    units.Insert(i, unit);
                                }

                                // Nothing has been placed in this body yet, so the caller must
                                // move the whole text on rather than accept an empty composition.
                                if (exclusive)
                                {
                                    return MeasureResult.BreakBefore;
                                }
                                // ActiveHeight is raised to the bottom of the taller frame stack
                                // so that placed frames count in the used height.
                                height = body.ActiveHeight;
                                if (height < maxLeft) height = maxLeft;
                                if (height < maxRight) height = maxRight;
                                body.ActiveHeight = height;
                                return MeasureResult.ContentBreak;
                            }

                            // The interval is added after a line closed by overflow, since more
                            // units follow it.
                            body.ActiveHeight += line.Height + interval;
                            body.Lines.Add(line);
                            exclusive = false;

                            // Frames deferred while this line was built join the end of the queue.
                            foreach (Frame f in stand)
                            {
                                oldFrame = f;
                                frames.Add(oldFrame);
                            }
                            stand.Clear();

                            // Both frame stacks are raised to at least the bottom of the text, so
                            // a new frame starts no higher than the next line.
                            height = body.ActiveHeight;
                            if (maxLeft < height) maxLeft = height;
                            if (maxRight < height) maxRight = height;

                            // Only the head of the queue is tried. ActiveHeight is set to that
                            // side's stack bottom before the ResidualHeight check and set back to
                            // the text height afterwards. A frame that does not fit stays queued.
                            if (frames.Count > 0)
                            {
                                newFrame = frames[0];
                                if (newFrame.Alignment == FrameAlignment.Left)
                                {
                                    body.ActiveHeight = maxLeft;
                                    if (flush || newFrame.Height <= body.ResidualHeight)
                                    {
                                        newFrame.Y = maxLeft;
                                        body.Frames.Add(newFrame);
                                        exclusive = false;
                                        maxLeft += newFrame.Height;
                                        frames.RemoveAt(0);
                                    }
                                }
                                else
                                {
                                    body.ActiveHeight = maxRight;
                                    if (flush || newFrame.Height <= body.ResidualHeight)
                                    {
                                        newFrame.Y = maxRight;
                                        body.Frames.Add(newFrame);
                                        exclusive = false;
                                        maxRight += newFrame.Height;
                                        frames.RemoveAt(0);
                                    }
                                }
                            }

                            body.ActiveHeight = height;

                            // The new line starts at the combined width of the frames whose
                            // vertical spans contain the current text height.
                            line = new Line();
                            withoutSeparatorCount = 0;
                            activeCount = 0;
                            line.Width = GetTotalIndent(body.Frames, body.ActiveHeight);

                            // After a cut, i++ moves to the tail piece, or past the word when
                            // there is no tail. continue skips the code that would add the cut
                            // unit again.
                            if (wordCutted)
                            {
                                line.ActiveWidth = line.Width;
                                i++;
                                marker.UnitIndex = i;
                                continue;
                            }

                            // A leader that caused the wrap fills the whole rest of the new line.
                            if (unit.Type == UnitType.Leader)
                            {
                                unit.Width = totalWidth - line.Width;
                                line.Width = totalWidth;
                            }
                            else
                            {
                                // A word that still does not fit beside the frames of the new line
                                // is not added here. continue goes around the loop with the same
                                // i, where withoutSeparatorCount is 0, so the word is then cut
                                // against the narrower line.
                                if (line.Width + unit.Width > totalWidth &&
                                    (unit.Type == UnitType.Word ||
                                    unit.Type == UnitType.MixedWord))
                                {
                                    line.ActiveWidth = line.Width;
                                    marker.UnitIndex = i - 1; // Wrap before current unit
                                    continue;
                                }
                                // The unit that overflowed starts the new line; it is added to
                                // line.Units further down.
                                line.Width += unit.Width;
                            }

                            line.ActiveWidth = line.Width;
                            marker.UnitIndex = i;
                        }

                        else
                        {
                            // A leader that fits stretches to the right edge: its width is removed
                            // and replaced by whatever width is left. Example: totalWidth 300 and
                            // a line width of 180 without the leader make the leader 120 wide.
                            if (unit.Type == UnitType.Leader)
                            {
                                line.Width -= unit.Width;
                                unit.Width = totalWidth - line.Width;
                                line.Width = totalWidth;
                            }
                            line.ActiveWidth = line.Width;
                            activeCount = withoutSeparatorCount;
                        }
                    }

                    // Inline images do not raise the line height directly; AdjustLine accounts for
                    // them when the line is closed.
                    if (unit.Type == UnitType.Image)
                    {
                        images.Add((Blocks.Image)unit);
                    }
                    else
                    {
                        if (line.Height < unit.Height) line.Height = unit.Height;
                        if (line.Ascent < unit.Ascent) line.Ascent = unit.Ascent;
                    }
                    line.Units.Add(unit);
                    withoutSeparatorCount++;

                    if (unit.Type == UnitType.Separator)
                    {
                        bool wrapped = false;
                        SeparatorType type = ((ISeparator)unit).Type;
                        switch (type)
                        {
                            case SeparatorType.Tab:
                                // It complicates, because tabs can be moved and 
                                // therefore measuring takes little bit more effort for tabs
                                float rightRootIndent = GetRightIndent(body.Frames, body.ActiveHeight);
                                // The tab stop is looked up from the current width less the right
                                // frame indent, and the tab unit is widened to reach it. Example:
                                // no frames, line width 40 and a stop at 72 give a tab 32 wide and
                                // a line width of 72.
                                Tab tab = tabs.GetTab(line.Width - rightRootIndent);
                                float space = rightRootIndent + tab.Offset;

                                ((TabSeparator)unit).Leader = tab.Leader;
                                // If the stop is beyond the width and other units precede the tab,
                                // the tab wraps to the next line. The i-- and the later i++ leave
                                // i on the tab, so it is measured again there. As the first unit,
                                // the tab fills the rest of the line instead.
                                if (space > totalWidth)
                                {
                                    if (withoutSeparatorCount > 1)
                                    {
                                        line.Units.RemoveAt(line.Units.Count - 1);
                                        wrapped = true;
                                        i--;
                                    }
                                    else
                                    {
                                        unit.Width = totalWidth - line.Width;
                                        line.Width = totalWidth;
                                        line.ActiveWidth = line.Width;
                                        activeCount = withoutSeparatorCount - 1;
                                    }
                                }
                                else
                                {
                                    unit.Width = space - line.Width;
                                    line.Width += unit.Width;
                                    line.ActiveWidth = line.Width;
                                    activeCount = withoutSeparatorCount - 1;
                                }
                                // Justification later stretches only the units after this index.
                                if (!wrapped)
                                    line.LastTabIndex = withoutSeparatorCount - 1;
                                break;
                            // A hard break ends the line, and Wrapped keeps Align from justifying
                            // it.
                            case SeparatorType.EOL:
                                line.Wrapped = true;
                                wrapped = true;
                                break;
                        }

                        // A line closed at a separator is handled like the overflow path, except
                        // that the interval is added only when more units follow.
                        if (wrapped)
                        {
                            line.ActiveCount = activeCount + 1;
                            AdjustLine(line, images);

                            if (!flush && body.ResidualHeight < line.Height)
                            {
                                if (exclusive)
                                {
                                    return MeasureResult.BreakBefore;
                                }
                                height = body.ActiveHeight;
                                if (height < maxLeft) height = maxLeft;
                                if (height < maxRight) height = maxRight;
                                body.ActiveHeight = height;
                                return MeasureResult.ContentBreak;
                            }

                            body.ActiveHeight += line.Height;
                            // Example: with 5 units and the EOL at index 4, no interval is added,
                            // because nothing follows.
                            if (i < unitsCount - 1)
                                body.ActiveHeight += interval;

                            body.Lines.Add(line);
                            exclusive = false;

                            foreach (Frame f in stand)
                            {
                                oldFrame = f;
                                frames.Add(oldFrame);
                            }
                            stand.Clear();

                            height = body.ActiveHeight;
                            if (maxLeft < height) maxLeft = height;
                            if (maxRight < height) maxRight = height;

                            if (frames.Count > 0)
                            {
                                newFrame = frames[0];
                                if (newFrame.Alignment == FrameAlignment.Left)
                                {
                                    body.ActiveHeight = maxLeft;
                                    // Only a frame that fits is placed here; otherwise it stays at
                                    // the head of the queue.
                                    if (newFrame.Height <= body.ResidualHeight)
                                    {
                                        newFrame.Y = maxLeft;
                                        body.Frames.Add(newFrame);
                                        exclusive = false;
                                        maxLeft += newFrame.Height;
                                        frames.RemoveAt(0);
                                    }
                                }
                                else
                                {
                                    body.ActiveHeight = maxRight;
                                    if (newFrame.Height <= body.ResidualHeight)
                                    {
                                        newFrame.Y = maxRight;
                                        body.Frames.Add(newFrame);
                                        exclusive = false;
                                        maxRight += newFrame.Height;
                                        frames.RemoveAt(0);
                                    }
                                }
                            }

                            body.ActiveHeight = height;

                            line = new Line();
                            line.Width = GetTotalIndent(body.Frames, body.ActiveHeight);
                            line.ActiveWidth = line.Width;
                            // A later composition would resume right after the separator.
                            marker.UnitIndex = i + 1;
                            withoutSeparatorCount = 0;
                            activeCount = 0;
                        }
                    }
                    i++;
                }
            }

            // Units or targets left after the last break form a final line, closed the same way.
            // This final line gets no interval.
            if (line.Units.Count > 0 || line.Targets.Count > 0)
            {
                line.ActiveCount = activeCount + 1;
                AdjustLine(line, images);
                if (!flush && body.ResidualHeight < line.Height)
                {
                    if (exclusive)
                    {
                        return MeasureResult.BreakBefore;
                    }
                    height = body.ActiveHeight;
                    if (height < maxLeft) height = maxLeft;
                    if (height < maxRight) height = maxRight;
                    body.ActiveHeight = height;
                    return MeasureResult.ContentBreak;
                }

                body.ActiveHeight += line.Height;
                body.Lines.Add(line);
                exclusive = false;
            }

            // Equal to units.Count once the loop has finished, which Measure reads as having
            // reached the end of the text.
            marker.UnitIndex = i;

            // Frames still waiting from the final line join the queue, so they are placed below
            // the text.
            if (stand.Count > 0)
            {
                foreach (Frame f in stand)
                {
                    oldFrame = f;
                    frames.Add(oldFrame);
                }
                stand.Clear();
            }

            // All queued frames are placed below the text, with each side stacking from the same
            // start height. Without flush, a frame that does not fit stops placement, and it and
            // the ones after it stay queued for the next composition.
            height = body.ActiveHeight;
            if (frames.Count > 0)
            {
                if (height < maxLeft) height = maxLeft;
                if (height < maxRight) height = maxRight;
                maxLeft = height;
                maxRight = height;

                while (frames.Count > 0)
                {
                    newFrame = frames[0];
                    if (newFrame.Alignment == FrameAlignment.Left)
                    {
                        body.ActiveHeight = maxLeft;

                        if (!flush && body.ResidualHeight < newFrame.Height)
                        {
                            if (exclusive) return MeasureResult.BreakBefore;
                            return MeasureResult.ContentBreak;
                        }

                        newFrame.Y = maxLeft;
                        body.Frames.Add(newFrame);
                        exclusive = false;
                        maxLeft += newFrame.Height;
                        frames.RemoveAt(0);
                    }
                    else
                    {
                        body.ActiveHeight = maxRight;

                        if (!flush && body.ResidualHeight < newFrame.Height)
                        {
                            if (exclusive) return MeasureResult.BreakBefore;
                            return MeasureResult.ContentBreak;
                        }

                        newFrame.Y = maxRight;
                        body.Frames.Add(newFrame);
                        exclusive = false;
                        maxRight += newFrame.Height;
                        frames.RemoveAt(0);
                    }
                }
            }

            // The used height covers the text and the bottom of the taller frame stack.
            if (height < maxLeft) height = maxLeft;
            if (height < maxRight) height = maxRight;
            body.ActiveHeight = height;
            return MeasureResult.Ok;
        }
        #endregion //ComposeBody

        #region Compose units

        // A method for creating one long sequence of units formed by words, spaces and lines from atom collection content
        // units are returned to use them in method ComposeBody
        private static UnitCollection ComposeUnits(Text text, Composition composition, IGraphics graphics)
        {
            // Turns the atoms into a flat list of layout units. Characters group into words, and
            // spaces, tabs and line breaks become separators. Images become inline images or
            // floating frames, and leaders become stretchable units. Merge codes, dates and page
            // numbers are expanded to text here. Each character is measured as it is added, so the
            // graphics font and char spacing change as a side effect.
            UnitCollection units = new UnitCollection();
            char[] data = null;
            // style and hyperlink describe the atom whose characters are in data. oldStyle and
            // oldHyperlink describe the word being built; setting them to null makes the next
            // character reload metrics and start a new word.
            Style style = _defaultStyle;
            Hyperlink hyperlink = null;
            Style oldStyle = null;
            Style styleLower = null;
            Style styleUpper = null;
            Hyperlink oldHyperlink = null;
            float ascent = 0.0f;
            float descent = 0.0f;
            float height = 0.0f;
            Word word = null;
            MixedWord mixedWord = null;
            MixedWord.Brick brick = null;
            // True only while the first atom is handled, which is the only place a drop cap can
            // start.
            bool startAtom = true;

            foreach (Atom atom in text.Atoms)
            {
                switch (atom.Type)
                {
                    case AtomType.MergeCode:
                        {
                            // Merge code text comes from the report callback when units are built.
                            // Without a callback, or with a null value, the atom adds no
                            // characters.
                            MergeCode atomMerge = (MergeCode)atom;
                            if (text.Report.Callback != null)
                            {
                                string value = text.Report.Callback.OnMergeCode(atomMerge.Name);
                                if (value != null)
                                {
                                    // \r\n is folded to \r so that each line break yields one EOL
                                    // separator, not two.
                                    value = value.Replace("\r\n", "\r");
                                    data = value.ToCharArray();
                                }
                            }
                            style = atomMerge.Style;
                            hyperlink = atomMerge.Hyperlink;
                        }
                        break;
                    case AtomType.DateTime:
                        {
                            Atoms.DateTime atomDateTime = (Atoms.DateTime)atom;
                            // Formatted with the current local time when units are built. Units
                            // are rebuilt for each measurement pass, so each pass takes a fresh
                            // time.
                            data = DateTime.Now.ToString(atomDateTime.Format).ToCharArray();
                            style = atomDateTime.Style;
                            hyperlink = atomDateTime.Hyperlink;
                        }
                        break;
                    case AtomType.PageNumber:
                        {
                            PageNumber atomPageNumber = (PageNumber)atom;
                            // Formatted from the page being composed, so the text depends on which
                            // page the units are built for.
                            data = composition.Page.FormattedNumber(atomPageNumber.Format, "{0}").ToCharArray();
                            style = atomPageNumber.Style;
                            hyperlink = atomPageNumber.Hyperlink;
                        }
                        break;
                    case AtomType.Leader:
                        {
                            Atoms.Leader atomLeader = (Atoms.Leader)atom;
                            // A leader contributes one fill character; its unit is built
                            // separately below.
                            data = new char[1];
                            switch (atomLeader.Format)
                            {
                                case LeaderFormat.Dots:
                                    data[0] = '.';
                                    break;
                                case LeaderFormat.Dashes:
                                    data[0] = '-';
                                    break;
                                case LeaderFormat.Lines:
                                    data[0] = '_';
                                    break;
                                case LeaderFormat.Spaces:
                                    data[0] = ' ';
                                    break;
                            }
                            style = atomLeader.Style;
                            hyperlink = atomLeader.Hyperlink;
                        }
                        break;
                    case AtomType.Target:
                        {
                            Atoms.Target atomTarget = (Atoms.Target)atom;
                            // Targets become zero-width units and end any current word.
                            units.Add(new Target(atomTarget.Value.Destination));
                            oldStyle = null;
                            oldHyperlink = null;
                            word = null;
                        }
                        break;
                    case AtomType.Char:
                        {
                            Atoms.Char atomChar = (Atoms.Char)atom;
                            // Only the first atom can become a drop cap. Its width and height come
                            // from the first-letter font plus the first-letter indents. The break
                            // leaves data null, so the character is not also added as text.
                            if (startAtom)
                            {
                                FirstLetter firstLetter = text.FirstLetter;
                                if (firstLetter != null)
                                {
                                    graphics.Font = firstLetter.Style.Font;
                                    CharFrame charFrame = new CharFrame(firstLetter.Style, atomChar.Hyperlink, atomChar.Value, firstLetter.Indents);
                                    charFrame.Width = graphics.GetCharWidth(charFrame.Value) + firstLetter.Indents.Left + firstLetter.Indents.Right;
                                    charFrame.Height = graphics.FontMetrics.Height + firstLetter.Indents.Top + firstLetter.Indents.Bottom;
                                    units.Add(charFrame);
                                    oldStyle = null;
                                    oldHyperlink = null;
                                    word = null;
                                    break;
                                }
                            }
                            data = new char[1];
                            data[0] = atomChar.Value;
                            style = atomChar.Style;
                            hyperlink = atomChar.Hyperlink;
                        }
                        break;
                    case AtomType.Image:
                        {
                            Atoms.Image atomImage = (Atoms.Image)atom;
                            // Left and Right images float beside the text as frames, while other
                            // alignments stay inline within a line. Both kinds include the image
                            // indents in their size: a 100-wide image with 5 on each side is 110
                            // wide.
                            if (atomImage.Alignment == ImageAlignment.Left ||
                                atomImage.Alignment == ImageAlignment.Right)
                            {
                                ImageFrame frame;
                                if (atomImage.Alignment == ImageAlignment.Left)
                                    frame = new ImageFrame(atomImage.Hyperlink, atomImage.Value, atomImage.Indents, FrameAlignment.Left);
                                else
                                    frame = new ImageFrame(atomImage.Hyperlink, atomImage.Value, atomImage.Indents, FrameAlignment.Right);
                                frame.Width = atomImage.Size.Width + atomImage.Indents.Left + atomImage.Indents.Right;
                                frame.Height = atomImage.Size.Height + atomImage.Indents.Top + atomImage.Indents.Bottom;
                                units.Add(frame);
                            }
                            else
                            {
                                Blocks.Image image = new Blocks.Image(atomImage.Hyperlink, atomImage.Value, atomImage.Indents, atomImage.Alignment);
                                image.Width = atomImage.Size.Width + atomImage.Indents.Left + atomImage.Indents.Right;
                                image.Height = atomImage.Size.Height + atomImage.Indents.Top + atomImage.Indents.Bottom;
                                units.Add(image);
                            }
                            oldStyle = null;
                            oldHyperlink = null;
                            word = null;
                        }
                        break;
                }

                if (data != null)
                {
                    bool newStyle = false;
                    // Metrics are read again only when the style changes. newStyle also makes the
                    // next character start a new word or brick.
                    if (oldStyle != style)
                    {
                        oldStyle = style;
                        newStyle = true;

                        graphics.Font = oldStyle.Font;
                        graphics.CharSpacing = oldStyle.CharSpacing;
                        FontMetrics charMetrics = graphics.FontMetrics;

                        ascent = charMetrics.Ascent;
                        descent = charMetrics.Descent;
                        height = charMetrics.Height;

                        // Correction to disable font using for both bitmap generation and text measurement
                        if (oldStyle.FontVariant == FontVariant.Subscript ||
                            oldStyle.FontVariant == FontVariant.Superscript)
                        {
                            // For subscript and superscript, the font from GetFont is set on
                            // graphics for measuring widths, while height keeps the base font's
                            // value. For subscript only, ascent is recomputed as that font's
                            // height minus the base descent.
                            graphics.Font = oldStyle.GetFont();
                            if (oldStyle.FontVariant == FontVariant.Subscript)
                                ascent = graphics.FontMetrics.Height - descent;
                        }
                    }

                    // A change of hyperlink starts a new word or brick even when the text
                    // continues without a space.
                    bool newHyperlink = false;
                    if (oldHyperlink != hyperlink)
                    {
                        oldHyperlink = hyperlink;
                        newHyperlink = true;
                    }

                    // FixedWidth is three widths of the fill character; ComposeBody later
                    // stretches the leader to fill the space left.
                    if (atom.Type == AtomType.Leader)
                    {
                        char c = data[0];
                        float w = graphics.GetCharWidth(c);
                        Blocks.Leader leader = new Blocks.Leader(oldStyle, oldHyperlink, c, w);
                        leader.FixedWidth = w * 3.0f;
                        leader.Height = height;
                        leader.Ascent = ascent;
                        units.Add(leader);
                        word = null;
                    }
                    else
                    {
                        bool upperLayer = true;
                        // Small caps use two derived styles. styleLower keeps the base font and
                        // serves characters that are not lowercase. styleUpper uses the font from
                        // GetFont and serves lowercase characters, which are uppercased.
                        // upperLayer is true while styleLower is active.
                        if (style.FontVariant == FontVariant.SmallCaps)
                        {
                            styleLower = new Style(oldStyle.Font, oldStyle.Brush);
                            styleLower.CharSpacing = oldStyle.CharSpacing;
                            styleLower.WordSpacing = oldStyle.WordSpacing;
                            
                            styleUpper = new Style(oldStyle.GetFont(), oldStyle.Brush);
                            styleUpper.CharSpacing = oldStyle.CharSpacing;
                            styleUpper.WordSpacing = oldStyle.WordSpacing;
                            
                            oldStyle = styleLower;
                        }

                        int dataCount = data.Length;
                        // Each character is measured on its own with the current font, and its
                        // width is added to the word or separator it lands in.
                        for (int i = 0; i < dataCount; i++)
                        {
                            char c = data[i];

                            // AllCaps only changes the characters; it keeps one style and so one
                            // word.
                            if (style.FontVariant == FontVariant.AllCaps)
                            {
                                // Processing for AllCaps text
                                c = char.ToUpper(c);
                            }
                            else if (style.FontVariant == FontVariant.SmallCaps)
                            {
                                // Processing for SmallCaps text
                                if (char.IsLower(c))
                                {
                                    c = char.ToUpper(c);
                                    if (upperLayer)
                                    {
                                        oldStyle = styleUpper;
                                        newStyle = true;
                                        upperLayer = false;
                                    }
                                }
                                else
                                {
                                    if (!upperLayer)
                                    {
                                        oldStyle = styleLower;
                                        newStyle = true;
                                        upperLayer = true;
                                    }
                                }
                                // Metrics are refreshed after every switch between the two
                                // small-caps styles.
                                if (newStyle)
                                {
                                    graphics.Font = oldStyle.Font;
                                    graphics.CharSpacing = oldStyle.CharSpacing;
                                    FontMetrics charMetrics = graphics.FontMetrics;

                                    ascent = charMetrics.Ascent;
                                    descent = charMetrics.Descent;
                                    height = charMetrics.Height;
                                }
                            }

                            float width = graphics.GetCharWidth(c);

                            Separator separator = null;
                            switch (c)
                            {
                                // A nonzero WordSpacing replaces the measured space width. Tab
                                // width stays 0 here and is set by ComposeBody from the tab stops,
                                // while EOL separators get a fixed width of 10.
                                case ' ':
                                    separator = new SpaceSeparator(oldStyle, oldHyperlink);
                                    if (oldStyle.WordSpacing != 0) separator.Width = oldStyle.WordSpacing;
                                    else separator.Width = width;
                                    break;
                                case '\t':
                                    separator = new TabSeparator(oldStyle, oldHyperlink);
                                    break;
                                case '\n':
                                case '\r':
                                    separator = new EOLSeparator(oldStyle, oldHyperlink);
                                    separator.Width = 10.0f;
                                    break;
                            }

                            if (separator != null)
                            {
                                separator.Height = height;
                                separator.Ascent = ascent;
                                units.Add(separator);
                                word = null;
                            }
                            else
                            {
                                // A new word starts after a separator or any other unit. A style
                                // or hyperlink change inside a word turns it into a MixedWord, so
                                // each piece keeps its own style.
                                if (word == null || newStyle || newHyperlink)
                                {
                                    if (word == null)
                                    {
                                        word = new Word(oldStyle, oldHyperlink);
                                        units.Add(word);
                                    }
                                    else
                                    {
                                        // Example: "ab" in style A followed by "cd" in style B
                                        // becomes one MixedWord "abcd" with bricks "ab" (A) and
                                        // "cd" (B). In units, the plain Word is replaced by a
                                        // MixedWord whose first brick carries the old text.
                                        if (word.Type == UnitType.Word)
                                        {
                                            mixedWord = new MixedWord(word.Style, word.Hyperlink, word.Text);
                                            mixedWord.Width = word.Width;
                                            mixedWord.Height = word.Height;
                                            mixedWord.Ascent = word.Ascent;
                                            
                                            brick = new MixedWord.Brick(word.Style, word.Hyperlink, word.Text.Clone());
                                            brick.Width = word.Width;
                                            brick.Height = word.Height;
                                            brick.Ascent = word.Ascent;
                                            
                                            mixedWord.Bricks.Add(brick);
                                            units.RemoveAt(units.Count - 1);
                                            units.Add(mixedWord);
                                        }
                                        else
                                        {
                                            mixedWord = (MixedWord)word;
                                        }
                                        // The new brick starts empty and is filled by the
                                        // characters that follow.
                                        brick = new MixedWord.Brick(oldStyle, oldHyperlink);
                                        brick.Height = height;
                                        brick.Ascent = ascent;
                                        mixedWord.Bricks.Add(brick);
                                        word = mixedWord;
                                    }

                                    // Word height and ascent are the maxima over all of its
                                    // bricks.
                                    if (word.Ascent < ascent) word.Ascent = ascent;
                                    if (word.Height < height) word.Height = height;
                                }
                                // Characters always go to the word and, for a mixed word, also to
                                // the current brick, so the brick widths add up to the word width.
                                word.Width += width;
                                word.Text.Add(c);
                                if (word.Type == UnitType.MixedWord)
                                {
                                    brick.Width += width;
                                    brick.Text.Add(c);
                                }
                            }

                            newStyle = false;
                            newHyperlink = false;
                        }
                    }
                    // Cleared so that an atom producing no data, such as a target, adds no
                    // characters.
                    data = null;
                }
                // Cleared after the first atom, so a drop cap is considered only there.
                startAtom = false;
            }
            return units;
        }
        #endregion //ComposeUnits

        #region Get indents

        // Method for getting length of left indent in appropriate level
        private static float GetLeftIndent(FrameCollection frames, float y)
        {
            // Returns the widest left frame whose vertical span [Y, Y + Height) contains y, or 0.
            // Example: a frame at Y 0 with height 30 and width 40 gives 40 for y = 29 and 0 for y
            // = 30.
            float result = 0.0f;
            foreach (Frame frame in frames)
            {
                if (frame.Alignment == FrameAlignment.Left)
                {
                    if (y >= frame.Y && y < frame.Y + frame.Height)
                        if (result < frame.Width) result = frame.Width;
                }
            }
            return result;
        }

        // Method for getting length of right indent in appropriate level
        private static float GetRightIndent(FrameCollection frames, float y)
        {
            // Same rule as GetLeftIndent, applied to right-aligned frames.
            float result = 0.0f;
            foreach (Frame frame in frames)
            {
                if (frame.Alignment == FrameAlignment.Right)
                {
                    if (y >= frame.Y && y < frame.Y + frame.Height)
                        if (result < frame.Width) result = frame.Width;
                }
            }
            return result;
        }

        // Method for getting total length of indents in appropriate level
        private static float GetTotalIndent(FrameCollection frames, float y)
        {
            // Sum of the widest left frame and the widest non-left frame spanning y. ComposeBody
            // starts each new line at this width.
            float left = 0.0f, right = 0.0f;
            foreach (Frame frame in frames)
            {
                if (y >= frame.Y && y < frame.Y + frame.Height)
                {
                    if (frame.Alignment == FrameAlignment.Left)
                    {
                        if (left < frame.Width) left = frame.Width;
                    }
                    else
                    {
                        if (right < frame.Width) right = frame.Width;
                    }
                }
            }
            return  left + right;
        }
        #endregion //Get indents

        #region Split word

        // Split one word into two parts - first will be for current layer,
        // second for another layer
        private static void SplitWord(IGraphics graphics, Word word, Word wordStart, Word wordEnd, float width, bool first)
        {
            // Measures with the font from GetFont of the word's style. Characters go to wordStart
            // while the running width stays within width; from the first one that does not fit,
            // every character goes to wordEnd. When first is true, the first character goes to
            // wordStart even if it alone exceeds width. Example: width 25 and three characters of
            // width 10 put two (20) in wordStart and one in wordEnd.
            graphics.Font = word.Style.GetFont();
            graphics.CharSpacing = word.Style.CharSpacing;

            bool begin = true;
            float totalWidth = 0.0f;

            foreach (char ch in word.Text)
            {
                float charWidth = graphics.GetCharWidth(ch);
                if (begin)
                {
                    totalWidth += charWidth;

                    if (totalWidth <= width || first)
                    {
                        wordStart.Text.Add(ch);
                        wordStart.Width = totalWidth;
                        first = false;
                    }
                    else
                    {
                        begin = false;
                    }
                }
                if (!begin)
                {
                    wordEnd.Text.Add(ch);
                    wordEnd.Width += charWidth;
                }
            }
        }

        // Split one mixed word into two parts - first will be for current layer,
        // second for another layer
        private static void SplitWord(IGraphics graphics, MixedWord word, MixedWord wordStart, MixedWord wordEnd, float width, bool first)
        {
            // Whole bricks move into wordStart while they fit. The first brick that does not fit
            // is cut character by character into a new start brick and end brick with the same
            // style, and every later brick moves whole into wordEnd. The first flag applies only
            // to this character-level cut, not to whole bricks.
            bool begin = true;
            float totalWidth = 0.0f;

            foreach (MixedWord.Brick brick in word.Bricks)
            {
                if (begin)
                {
                    if (totalWidth + brick.Width <= width)
                    {
                        totalWidth += brick.Width;
                        wordStart.Bricks.Add(brick);
                        wordStart.Text.Add(brick.Text);
                        wordStart.Width = totalWidth;
                        if (wordStart.Height < brick.Height) wordStart.Height = brick.Height;
                        if (wordStart.Ascent < brick.Ascent) wordStart.Ascent = brick.Ascent;
                        first = false;
                    }
                    else
                    {
                        graphics.Font = brick.Style.GetFont();
                        graphics.CharSpacing = brick.Style.CharSpacing;

                        MixedWord.Brick brickStart = new MixedWord.Brick(brick.Style, brick.Hyperlink);
                        brickStart.Height = brick.Height;
                        brickStart.Ascent = brick.Ascent;
                        wordStart.Bricks.Add(brickStart);

                        MixedWord.Brick brickEnd = new MixedWord.Brick(brick.Style, brick.Hyperlink);
                        brickEnd.Height = brick.Height;
                        brickEnd.Ascent = brick.Ascent;
                        wordEnd.Bricks.Add(brickEnd);

                        foreach (char ch in brick.Text)
                        {
                            float charWidth = graphics.GetCharWidth(ch);
                            if (begin)
                            {
                                totalWidth += charWidth;

                                if (totalWidth <= width || first)
                                {
                                    wordStart.Text.Add(ch);
                                    brickStart.Text.Add(ch);
                                    wordStart.Width = totalWidth;
                                    brickStart.Width += charWidth;
                                    first = false;
                                }
                                else
                                {
                                    begin = false;
                                }
                            }
                            if (!begin)
                            {
                                wordEnd.Text.Add(ch);
                                brickEnd.Text.Add(ch);
                                wordEnd.Width += charWidth;
                                brickEnd.Width += charWidth;
                            }
                        }
                        // The split brick raises the heights and ascents of both halves. Clearing
                        // begin sends all later bricks to wordEnd.
                        if (wordStart.Height < brickStart.Height) wordStart.Height = brickStart.Height;
                        if (wordStart.Ascent < brickStart.Ascent) wordStart.Ascent = brickStart.Ascent;
                        if (wordEnd.Height < brickEnd.Height) wordEnd.Height = brickEnd.Height;
                        if (wordEnd.Ascent < brickEnd.Ascent) wordEnd.Ascent = brickEnd.Ascent;
                        begin = false;
                    }
                }
                else
                {
                    wordEnd.Bricks.Add(brick);
                    wordEnd.Text.Add(brick.Text);
                    wordEnd.Width += brick.Width;
                    if (wordEnd.Ascent < brick.Ascent) wordEnd.Ascent = brick.Ascent;
                    if (wordEnd.Height < brick.Height) wordEnd.Height = brick.Height;
                }
            }
        }
        #endregion //Split word

        #endregion // Internal Members


        #region Public Members

        #region Atoms

        /// <summary>
        /// Live list: changes are seen the next time units are rebuilt from it.
        /// </summary>
        public AtomCollection Atoms
        {
            get
            {
                return _atoms;
            }
        }
        #endregion //Atoms

        #region Caption

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        #endregion //Caption

        #region FirstLetter

        public FirstLetter FirstLetter
        {
            get { return _firstLetter; }
            set { _firstLetter = value; }
        }
        #endregion //FirstLetter

        #region Heading

        public TextHeading Heading
        {
            get { return _heading; }
            set { _heading = value; }
        }
        #endregion //Heading

        #region Indents

        /// <summary>
        /// The getter creates and keeps a private instance on first access, so even reading it
        /// stops this text from using DefaultIndents.
        /// </summary>
        public Indents Indents
        {
            get
            {
                if (_indents == null)
                    _indents = new Indents();
                return _indents;
            }

            set
            {
                _indents = value;
            }
        }

        /// <summary>
        /// Read access for layout that creates no instance; it returns the shared default when none
        /// was set.
        /// </summary>
        internal Indents IndentsResolved
        {
            get
            {
                if (_indents == null)
                    return DefaultIndents;
                else return _indents;
            }
        }
        #endregion //Indents

        #region Interval

        public float Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }
        #endregion //Interval

        #region KeepSolid

        public bool KeepSolid
        {
            get { return _keepSolid; }
            set { _keepSolid = value; }
        }
        #endregion //KeepSolid

        #region LastLineNumber

        /// <summary>
        /// Set only when Measure reaches its End state with line numbering set; otherwise it keeps
        /// its previous value, initially 0.
        /// </summary>
        public int LastLineNumber
        {
            get { return _lastLineNumber; }
        }
        #endregion //LastLineNumber

        #region LineNumbering

        public TextLineNumbering LineNumbering
        {
            get { return _lineNumbering; }
            set { _lineNumbering = value; }
        }
        #endregion //LineNumbering

        #region Parent

        public object Parent
        {
            get 
            {
                return this.parent; 
            }
        }
        #endregion //Parent

        #region Pattern

        /// <summary>
        /// Set only through ApplyPattern.
        /// </summary>
        public TextPattern Pattern
        {
            get { return _pattern; }
        }
        #endregion //Pattern

        #region Style

        /// <summary>
        /// The first read clones the shared default, so changes made through the returned style
        /// affect only this text.
        /// </summary>
        public Style Style
        {
            get
            {
                if (_style == null)
                {
                    _style = _defaultStyle.Clone();
                }
                return _style;
            }

            set
            {
                _style = value;
            }
        }

        /// <summary>
        /// Returns the shared default without cloning when no style was set, so the result is meant
        /// to be read, not changed.
        /// </summary>
        public Style StyleResolved
        {
            get
            {
                if (_style == null)
                    return _defaultStyle;
                else return _style;
            }
        }
        #endregion //Style

        #region Tabs

        /// <summary>
        /// Like Indents, except that the setter rejects null, so a text keeps its own Tabs once one
        /// exists.
        /// </summary>
        public Tabs Tabs
        {
            get
            {
                if (_tabs == null)
                    _tabs = new Tabs();
                return _tabs;
            }

            set
            {
                if (value == null) throw new ArgumentNullException();
                _tabs = value;
            }
        }

        internal Tabs TabsResolved
        {
            get
            {
                if (_tabs == null)
                    return DefaultTabs;
                else
                    return _tabs;
            }
        }
        #endregion //Tabs

        #region Alignment

        /// <summary>
        /// Same pattern as Tabs; AlignmentResolved is what Align receives.
        /// </summary>
        public TextAlignment Alignment
        {
            get
            {
                if (_alignment == null) _alignment = new TextAlignment();
                return _alignment;
            }
            set
            {
                if (value == null) throw new ArgumentNullException();
                _alignment = value;
            }
        }

        internal TextAlignment AlignmentResolved
        {
            get
            {
                if (_alignment == null)
                    return DefaultAlignment;
                else
                    return _alignment;
            }
        }
        #endregion //Alignment

        #region AddContent

        #region char
        public void AddContent(char ch)
        {
            // Stores the style resolved at the time of the call, so assigning a different Style
            // later does not affect characters already added.
            AddContent(ch, StyleResolved, (Hyperlink)null);
        }

        public void AddContent(char ch, Style style)
        {
            AddContent(ch, style, (Hyperlink)null);
        }

        public void AddContent(char ch, Hyperlink hyperlink)
        {
            // Passes a null style, which the four-argument overload resolves to StyleResolved.
            AddContent(ch, null, hyperlink);
        }

        public void AddContent(char ch, Style style, Hyperlink hyperlink)
        {
            if (style == null) style = StyleResolved;
            _atoms.Add(new Char(ch, style, hyperlink));
        }
        #endregion //char

        #region char[]
        public void AddContent(char[] text)
        {
            // Character arrays are turned into a string and go through the string overload, which
            // folds \r\n and splits the text into characters.
            AddContent(new String(text), StyleResolved, (Hyperlink)null);
        }

        public void AddContent(char[] text, Style style)
        {
            AddContent(new String(text), style, (Hyperlink)null);
        }

        public void AddContent(char[] text, Hyperlink hyperlink)
        {
            AddContent(new String(text), null, hyperlink);
        }

        public void AddContent(char[] text, Style style, Hyperlink hyperlink)
        {
            AddContent(new String(text),style,hyperlink);
        }
        #endregion //char[]

        #region string
        public void AddContent(string text)
        {
            AddContent(text, null, (Hyperlink)null);
        }

        public void AddContent(string text, Style style)
        {
            AddContent(text, style, (Hyperlink)null);
        }

        public void AddContent(string text, Hyperlink hyperlink)
        {
            AddContent(text, null, hyperlink);
        }

        public void AddContent(string text, Style style, Hyperlink hyperlink)
        {
            // Null text is rejected, while an empty string adds no atoms.
            if (text == null) throw new ArgumentNullException("text");

            if (style == null) style = StyleResolved;

            // \r\n becomes a single \r so each line break yields one EOL separator. A lone \n is
            // kept and also ends a line.
            text = text.Replace("\r\n", "\r");

            // Supports characters in the surrogate range
            char[] chars = Utilities.GetUnicodeSafeCharArray(text);
            
            
            // Each character is stored as its own atom with the same style and hyperlink;
            // ComposeUnits regroups them into words.
            foreach (char ch in chars)
            {
                _atoms.Add(new Char(ch, style, hyperlink));
            }
        }
        #endregion //string

        #region Image
        public void AddContent(Graphics.Image image)
        {
            // Overloads without an alignment use Bottom, which keeps the image inline and aligns
            // its bottom with the line's image band.
            AddContent(image, null, null, ImageAlignment.Bottom, null);
        }

        public void AddContent(Graphics.Image image, Size size)
        {
            AddContent(image, size, null, ImageAlignment.Bottom, null);
        }

        public void AddContent(Graphics.Image image, Indents indents)
        {
            AddContent(image, null, indents, ImageAlignment.Bottom, null);
        }

        public void AddContent(Graphics.Image image, ImageAlignment alignment)
        {
            AddContent(image, null, null, alignment, null);
        }

        public void AddContent(Graphics.Image image, Indents indents, ImageAlignment alignment)
        {
            AddContent(image, null, indents, alignment, null);
        }

        public void AddContent(Graphics.Image image, Size size, ImageAlignment alignment)
        {
            AddContent(image, size, null, alignment, null);
        }

        public void AddContent(Graphics.Image image, Size size, Indents indents, ImageAlignment alignment)
        {
            AddContent(image, size, indents, alignment, null);
        }

        public void AddContent(Graphics.Image image, Size size, ImageAlignment alignment, Hyperlink hyperlink)
        {
            AddContent(image, size, null, alignment, hyperlink);
        }

        public void AddContent(Graphics.Image image, Size size, Indents indents, ImageAlignment alignment, Hyperlink hyperlink)
        {
            if (image == null) throw new ArgumentNullException("image");

            // Without a size, the image's pixel dimensions are converted to points.
            if (size == null)
                size = new Size(Utils.Converter.PixelsToPoints(image.Width), Utils.Converter.PixelsToPoints(image.Height));

            // An empty Indents is created so the size calculations in ComposeUnits can always add
            // its sides.
            if (indents == null) indents = new Indents();

            _atoms.Add(new Atoms.Image(image, size, indents, alignment, hyperlink));
        }
        #endregion //Image

        #region DateTime
        public void AddDateTime(string format)
        {
            AddDateTime(format, null, (Hyperlink)null);
        }

        public void AddDateTime(string format, Style style)
        {
            AddDateTime(format, style, (Hyperlink)null);
        }

        public void AddDateTime(string format, Hyperlink hyperlink)
        {
            AddDateTime(format, null, hyperlink);
        }

        public void AddDateTime(string format, Style style, Hyperlink hyperlink)
        {
            if (style == null) style = StyleResolved;
            // The format is stored and applied to the current time each time units are built.
            _atoms.Add(new Atoms.DateTime(format, style, hyperlink));
        }
        #endregion //DateTime

        #region Leader
        public void AddLeader(LeaderFormat format)
        {
            AddLeader(format, null, (Hyperlink)null);
        }

        public void AddLeader(LeaderFormat format, Style style)
        {
            AddLeader(format, style, (Hyperlink)null);
        }

        public void AddLeader(LeaderFormat format, Hyperlink hyperlink)
        {
            AddLeader(format, null, hyperlink);
        }

        public void AddLeader(LeaderFormat format, Style style, Hyperlink hyperlink)
        {
            if (style == null) style = StyleResolved;
            _atoms.Add(new Atoms.Leader(format, style, hyperlink));
        }
        #endregion //Leader

        #region LineBreak
        public void AddLineBreak()
        {
            // A line break is stored as a \r character with the resolved style; ComposeUnits turns
            // it into an EOL separator.
            _atoms.Add(new Char('\r', StyleResolved, null));
        }

        #endregion //LineBreak

        #region MergeCode
        public void AddMergeCode(string name)
        {
            AddMergeCode(name, null, (Hyperlink)null);
        }

        public void AddMergeCode(string name, Style style)
        {
            AddMergeCode(name, style, (Hyperlink)null);
        }

        public void AddMergeCode(string name, Hyperlink hyperlink)
        {
            AddMergeCode(name, null, hyperlink);
        }

        public void AddMergeCode(string name, Style style, Hyperlink hyperlink)
        {
            // Only the name is stored; its value is requested from the report callback when units
            // are built.
            if (name == null) throw new ArgumentNullException("name");
            if (style == null) style = StyleResolved;
            _atoms.Add(new Atoms.MergeCode(name, style, hyperlink));
        }
        #endregion //MergeCode

        #region PageNumber
        public void AddPageNumber(PageNumberFormat format)
        {
            AddPageNumber(format, null, (Hyperlink)null);
        }

        public void AddPageNumber(PageNumberFormat format, Style style)
        {
            AddPageNumber(format, style, (Hyperlink)null);
        }

        public void AddPageNumber(PageNumberFormat format, Hyperlink hyperlink)
        {
            AddPageNumber(format, null, hyperlink);
        }

        public void AddPageNumber(PageNumberFormat format, Style style, Hyperlink hyperlink)
        {
            if (style == null) style = StyleResolved;
            _atoms.Add(new Atoms.PageNumber(format, style, hyperlink));
        }
        #endregion //PageNumber

        #region Target
        public void AddTarget(string name)
        {
            AddTarget(name, null);
        }

        public void AddTarget(string name, string caption)
        {
            if (name == null) throw new ArgumentNullException("name");

            // The target is stored as an atom, which ComposeUnits turns into a zero-width unit,
            // and is also registered with the report under its name. Align later fills in its page
            // and Y.
            ReportTarget target = new ReportTarget(name, caption);
            _atoms.Add(new Atoms.Target(target));
            _report.AddTarget(name, target);
        }
        #endregion //Target
        #endregion //AddContent

        #region ApplyPattern
        public void ApplyPattern(TextPattern pattern)
        {
            // Stores the pattern even when it is null; only a non-null pattern is applied to this
            // text.
            _pattern = pattern;
            if (_pattern != null)
                _pattern.Apply(this);
        }

        #endregion //ApplyPattern
        
        #region Clear
        public void Clear()
        {
            // Clears only the atoms. Layout state is reset only when measurement has finished, so
            // clearing mid-measurement keeps the current units and marker.
            _atoms.Clear();
            if (_state == MeasureState.End)
                Reset();
        }
        #endregion //Clear
        
        #region InitializeParent
        public void InitializeParent(object parent)
        {
            // Rejects null, so once set the parent cannot be cleared through this method.
            if (parent == null) throw new ArgumentNullException("parent");
            this.parent = parent;
        }
        #endregion //InitializeParent
        
        #region GetDestination

        public Destination GetDestination()
        {
            // Needs Measure to have added at least one composition, since _firstBody is null
            // before that and after Reset. X is 0, and Y is the top of the first composition in
            // view coordinates.
            return new Destination(
                _firstBody.Page, 
                0.0f,
                _firstBody.ClientToView(0.0f, 0.0f).Y + _firstBody.Scene.Top);
        }
        #endregion // GetDestination

        #region GetBounds
        public override Bounds GetBounds(Composition composition, IGraphics graphics)
        {
            float left = 0.0f;
            float right = 0.0f;
            // Margins reduce the space that a relative or max width can use, and both bounds
            // include them at the end.
            float margins = _margins != null ? _margins.Left + _margins.Right : 0.0f;

            // calculating from width
            switch (_width.Type)
            {
                #region Fixed

                case WidthType.Fixed:
                    // A fixed width gives the same minimum and maximum.
                    left = ((FixedWidth)_width).Value;
                    right = left;
                    break;

                #endregion //Fixed

                #region Relative

                case WidthType.Relative:
                    RelativeWidth rw = (RelativeWidth)_width;
                    right = composition.Scene.Width - margins;
                    // Example: scene width 500, margins 20 and a relative value of 50 give a
                    // maximum of 240 before the constraint.
                    right *= rw.Value / 100.0f;
                    if (rw.Constraint != null)
                    {
                        left = rw.Constraint.Apply(left);
                        right = rw.Constraint.Apply(right);
                    }
                    break;

                #endregion // Relative

                #region Max

                case WidthType.Max:
                    right = composition.Scene.Width - margins;
                    break;

                #endregion // Max

                #region Auto

                case WidthType.Auto:
                    // Units are built here if needed and kept, so a following Measure reuses them.
                    if (_units == null) _units = ComposeUnits(this, composition, graphics);
                    float sub_left = 0.0f;
                    float sub_right = 0.0f;

                    // Per line, sub_left tracks the widest single unit, which gives the minimum
                    // bound, and sub_right the sum of all units, which gives the maximum. An EOL
                    // closes the line. Example: units of 30, 5 and 50, then an EOL, then 20 give a
                    // minimum of 50 and a maximum of 85.
                    foreach (Unit unit in _units)
                    {
                        if (unit.Type == UnitType.Separator && ((ISeparator)unit).Type == SeparatorType.EOL)
                        {
                            if (left < sub_left) left = sub_left;
                            if (right < sub_right) right = sub_right;
                            sub_left = 0.0f;
                            sub_right = 0.0f;
                        }
                        else
                        {
                            float w = unit.Width;
                            if (sub_left < w) sub_left = w;
                            sub_right += w;
                        }
                    }

                    if (left < sub_left) left = sub_left;
                    if (right < sub_right) right = sub_right;

                    // For auto width, paddings and half of each border pen width join the margins
                    // before the maximum is capped to the scene.
                    if (_paddings != null)
                        margins += _paddings.Left + _paddings.Right;

                    if (BordersResolved.HasLeft && BordersResolved.Left.Pen != null)
                        margins += BordersResolved.Left.Pen.Width / 2.0f;

                    if (BordersResolved.HasRight && BordersResolved.Right.Pen != null)
                        margins += BordersResolved.Right.Pen.Width / 2.0f;

                    if (right > composition.Scene.Width - margins) right = composition.Scene.Width - margins;

                    break;

                #endregion // Auto
            }

            // Both bounds include the margins and are rounded up to whole units.
            return new Bounds((float)Math.Ceiling(left + margins), (float)Math.Ceiling(right + margins));
        }

        #endregion // GetBounds

        #region Measure

        /// <summary>
        /// Runs the state machine until a result is returned. A call either produces one
        /// composition and returns Ok or ContentBreak, or returns BreakBefore to ask the caller to
        /// move the block. FreshBreak records that the block was moved, so the next call accepts a
        /// partial composition instead of breaking again.
        /// </summary>
        public override MeasureResult Measure(Composition composition, IGraphics graphics, MeasureMode mode)
        {
            TextComposition result = null;

            #region Calculating text width

            float viewWidth = 0.0f;

            switch (_width.Type)
            {
                // Example for Relative: scene width 400, margins of 20 and 20, and a value of 25
                // give (400 - 40) * 0.25 = 90 before the constraint.
                case WidthType.Fixed:
                    viewWidth = ((FixedWidth)_width).Value;
                    break;
                case WidthType.Relative:
                    RelativeWidth rw = (RelativeWidth)_width;
                    viewWidth = composition.Scene.Width;
                    if (_margins != null) viewWidth -= _margins.Left + _margins.Right;
                    viewWidth *= rw.Value / 100.0f;
                    if (rw.Constraint != null)
                        viewWidth = rw.Constraint.Apply(viewWidth);
                    break;
                case WidthType.Max:
                    viewWidth = composition.Scene.Width;
                    if (_margins != null) viewWidth -= _margins.Left + _margins.Right;
                    break;
                case WidthType.Auto:
                    // Auto width takes the bounds fitted to the scene width, then subtracts the
                    // margins that the bounds included.
                    viewWidth = GetBounds(composition, graphics).Fit(composition.Scene.Width);
                    if (_margins != null) viewWidth -= _margins.Left + _margins.Right;
                    break;
            }

            if (viewWidth < 0.0f) viewWidth = 0.0f;

            #endregion //Calculating text width

            #region Calculating text height

            // Starting value, kept only for Auto height in MasterFlush mode, where no residual
            // height limits the text.
            float viewHeight = 65535.0f;

            switch (_height.Type)
            {
                case HeightType.Fixed:
                    viewHeight = ((FixedHeight)_height).Value;
                    break;
                case HeightType.Relative:
                    RelativeHeight ch = (RelativeHeight)_height;
                    // A relative height is a percentage of the height left in the parent
                    // composition after margins.
                    viewHeight = composition.ResidualHeight;
                    if (_margins != null) viewHeight -= _margins.Top + _margins.Bottom;
                    viewHeight *= ch.Value / 100.0f;
                    if (ch.Constraint != null)
                        viewHeight = ch.Constraint.Apply(viewHeight);
                    break;
                case HeightType.Max:
                    viewHeight = composition.ResidualHeight;
                    if (_margins != null) viewHeight -= _margins.Top + _margins.Bottom;
                    break;
                case HeightType.Auto:
                    if (!(mode == MeasureMode.MasterFlush))
                    {
                        viewHeight = composition.ResidualHeight;
                        if (_margins != null) viewHeight -= _margins.Top + _margins.Bottom;
                    }
                    break;
            }

            if (viewHeight < 0.0f) viewHeight = 0.0f;

            #endregion //Calculating text height

            for (;;)
            {
                switch (_state)
                {
                    #region MeasureState.Start

                    case MeasureState.Start:
                        // A normal start clears the fresh-break flag; only the FreshBreak state
                        // sets it.
                        _freshBreak = false;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                _state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                                // Flush mode with no height left ends at once without producing a
                                // composition.
                                if (composition.ResidualHeight > 0.0f)
                                    _state = MeasureState.Create;
                                else _state = MeasureState.End;
                                break;
                            case MeasureMode.MasterFlush:
                                _state = MeasureState.Create;
                                break;
                        }
                        // Units are built only when something will be composed.
                        if (_state != MeasureState.End && _units == null)
                            _units = ComposeUnits(this, composition, graphics);
                        break;

                    #endregion //MeasureState.Start

                    #region MeasureState.FreshBreak

                    case MeasureState.FreshBreak:
                        _freshBreak = true;
                        switch (mode)
                        {
                            case MeasureMode.Normal:
                                _state = MeasureState.CheckOffset;
                                break;
                            case MeasureMode.Flush:
                                if (composition.ResidualHeight > 0.0f)
                                    _state = MeasureState.Create;
                                else _state = MeasureState.End;
                                break;
                            case MeasureMode.MasterFlush:
                                _state = MeasureState.Create;
                                break;
                        }
                        break;

                    #endregion //MeasureState.FreshBreak

                    #region MeasureState.CheckOffset

                    case MeasureState.CheckOffset:
                        // Normal mode first checks that the margins, plus any non-Auto height, fit
                        // in the residual height; Auto height only requires the margins. If they
                        // do not fit, the block is moved before anything is built.
                        float measure = (_margins != null ? _margins.Top + _margins.Bottom : 0.0f);
                        if (!(_height.Type == HeightType.Auto)) measure += viewHeight;
                        if (composition.ResidualHeight < measure)
                        {
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.BreakBefore;
                        }
                        _state = MeasureState.Create;
                        break;

                    #endregion //MeasureState.CheckOffset

                    #region MeasureState.Create

                    case MeasureState.Create:
                        // The composition starts at the parent's scene origin. Outside a panel it
                        // sits below the content already placed plus the top margin; inside a
                        // panel the attached Left, Top and Angle properties place it.
                        result = new TextComposition(this);
                        result.Parent = composition;
                        result.Left = composition.Scene.Left;
                        result.Top = composition.Scene.Top;
                        result.Width = viewWidth;
                        result.Height = viewHeight;
                        result.Margins = _margins;
                        result.Borders = BordersResolved;
                        result.Paddings = _paddings;
                        result.Background = _background;
                        result.FirstLineIndex = _marker.LineIndex;

                        if (_panel == null)
                        {
                            if (_margins != null)
                            {
                                result.Left += _margins.Left;
                                result.Top += composition.ActiveHeight + _margins.Top;
                            }
                            else result.Top += composition.ActiveHeight;
                        }
                        else
                        {
                            PropertyCollection props = _panel.AttachedProperties[this];
                            result.Left += (float)props.GetValue("Left", 0.0f);
                            result.Top += (float)props.GetValue("Top", 0.0f);
                            result.RotationAngle = (float)props.GetValue("Angle", 0.0f);
                        }
                        result.ResetScene();
                        // Normal mode with Auto height lays out only what fits. All other
                        // combinations flush, forcing the rest of the text into this composition.
                        if (mode == MeasureMode.Normal &&
                            _height.Type == HeightType.Auto)
                            _state = MeasureState.Layout;
                        else _state = MeasureState.Flush;
                        break;

                    #endregion //MeasureState.Create

                    #region MeasureState.Layout

                    case MeasureState.Layout:
                        bool contentBreak = false;
                        // Works on a copy of the marker so that a rejected attempt does not
                        // advance the text.
                        Marker marker = new Marker(_marker.UnitIndex, _marker.LineIndex);
                        // With KeepSolid, a partial result becomes BreakBefore the first time,
                        // moving the whole block. After a fresh break, the partial result is
                        // accepted as a content break.
                        if (_keepSolid)
                        {
                            MeasureResult r = ComposeBody(result, graphics, _units, _frames, IndentsResolved, TabsResolved, _interval, marker, false);
                            if (r == MeasureResult.BreakBefore)
                            {
                                _state = MeasureState.FreshBreak;
                                return MeasureResult.BreakBefore;
                            }
                            if (r == MeasureResult.ContentBreak)
                            {
                                if (!_freshBreak)
                                {
                                    _state = MeasureState.FreshBreak;
                                    return MeasureResult.BreakBefore;
                                }
                                contentBreak = true;
                            }
                        }
                        else
                        {
                            MeasureResult r = ComposeBody(result, graphics, _units, _frames, IndentsResolved, TabsResolved, _interval, marker, false);
                            if (r != MeasureResult.Ok)
                            {
                                // Nothing fit even on a fresh start, so the body is composed again
                                // with flush, forcing content in instead of breaking again.
                                if (_freshBreak && r == MeasureResult.BreakBefore)
                                {
                                    // Fresh break so making the result again with contentbreak
                                    result.Lines.Clear();
                                    ComposeBody(result, graphics, _units, _frames, IndentsResolved, TabsResolved, _interval, marker, true);
                                }
                                else
                                {
                                    if (r == MeasureResult.BreakBefore)
                                    {
                                        _state = MeasureState.FreshBreak;
                                        return MeasureResult.BreakBefore;
                                    }
                                    contentBreak = true;
                                }
                            }
                        }

                        composition.Content.Add(result);
                        if (_firstBody == null) _firstBody = result;
                        // FirstLineIndex and LineIndex number the lines across all compositions of
                        // this text.
                        result.FirstLineIndex = marker.LineIndex;
                        marker.LineIndex += result.Lines.Count;
                        // The composition shrinks to the height actually used.
                        if (result.ResidualHeight > 0.0f) result.Height -= result.ResidualHeight;
                        result.ResetScene();

                        // first is true for the composition that started at unit 0, and last for
                        // the one that reached the end of the units. Align uses them for the
                        // first-line indent and the unjustified closing line.
                        bool first = _marker.UnitIndex == 0;
                        bool last = marker.UnitIndex == _units.Count;
                        Align(result, IndentsResolved, _interval, AlignmentResolved, first, last);

                        if (_panel == null)
                        {
                            // Outside a panel, the parent advances by the composition height plus
                            // margins; panel children take no flow height.
                            composition.ActiveHeight += result.Height;
                            if (_margins != null)
                                composition.ActiveHeight += _margins.Top + _margins.Bottom;
                        }

                        if (_report.FileBuffer != null)
                            result.Attach(_report.FileBuffer);

                        // Only here is the resume point committed.
                        _marker = marker;

                        // After a content break, the next call starts in FreshBreak and resumes
                        // from the committed marker.
                        if (contentBreak)
                        {
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.ContentBreak;
                        }

                        _state = MeasureState.End;
                        break;

                    #endregion //MeasureState.Layout

                    #region MeasureState.Flush

                    case MeasureState.Flush:
                        marker = new Marker(_marker.UnitIndex, _marker.LineIndex);
                        // The result is ignored: line height checks are skipped so the rest of the
                        // text is placed. The composition is shrunk only for Auto height.
                        ComposeBody(result, graphics, _units, _frames, IndentsResolved, TabsResolved, _interval, marker, true);
                        composition.Content.Add(result);
                        if (_firstBody == null) _firstBody = result;
                        result.FirstLineIndex = marker.LineIndex;
                        marker.LineIndex += result.Lines.Count;
                        if (_height.Type == HeightType.Auto && result.ResidualHeight > 0.0f)
                            result.Height -= result.ResidualHeight;
                        result.ResetScene();
                        first = _marker.UnitIndex == 0;
                        last = marker.UnitIndex == _units.Count;
                        Align(result, IndentsResolved, _interval, AlignmentResolved, first, last);
                        if (_panel == null)
                        {
                            composition.ActiveHeight += result.Height;
                            if (_margins != null)
                                composition.ActiveHeight += _margins.Top + _margins.Bottom;
                        }
                        _marker = marker;

                        if (_report.FileBuffer != null)
                            result.Attach(_report.FileBuffer);

                        _state = MeasureState.End;
                        break;

                    #endregion //MeasureState.Flush

                    #region MeasureState.End

                    case MeasureState.End:
                        // Example: numbering that starts at 1, with 12 lines, gives a last line
                        // number of 12.
                        if (_lineNumbering != null)
                        {
                            _firstLineNumber = _lineNumbering.First;
                            _lastLineNumber = _firstLineNumber + _marker.LineIndex - 1;
                        }

                        // Units are dropped so that a later pass rebuilds them with current
                        // dynamic values. Until Reset, a further Measure call returns Ok at once.
                        _units = null;
                        return MeasureResult.Ok;

                    #endregion //MeasureState.End
                }
            }
        }

        #endregion //Measure

        #region Reset
        public override void Reset()
        {
            // Clears what layout produced so that the next Measure starts from unit 0, then lets
            // the base reset its own state.
            _units = null;
            _frames.Clear();
            _firstBody = null;
            _marker.Reset();
            base.Reset();
        }
        #endregion //Reset

        #region Process
        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            visitor.Exit(this);
        }
        #endregion //Process

        #region Type
        public override ElementType Type
        {
            get { return ElementType.Text; }
        }
        #endregion //Type

        #endregion //Public Members

        #region Private Classes

        #region Marker

        private class Marker
        {
            int _unitIndex;
            int _lineIndex;

            public Marker()
            {
            }

            public Marker(int unitIndex, int lineIndex)
            {
                _unitIndex = unitIndex;
                _lineIndex = lineIndex;
            }

            public int LineIndex
            {
                get { return _lineIndex; }
                set { _lineIndex = value; }
            }

            public int UnitIndex
            {
                get { return _unitIndex; }
                set { _unitIndex = value; }
            }

            public void Reset()
            {
                _unitIndex = 0;
                _lineIndex = 0;
            }
        }
        #endregion //Marker

        #endregion //Private Classes
    }
    #endregion

}
