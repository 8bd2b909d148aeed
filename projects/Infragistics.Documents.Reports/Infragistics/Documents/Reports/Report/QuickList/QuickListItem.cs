/*
 * Lays out one quick-list entry as text and can split it across several areas. Measure is a state
 * machine over the inherited state field. It caches the item's text as composed units and builds a
 * fake text composition inside the caller's composition. It then fills that composition from a
 * saved unit marker and either finishes, asks for the whole item to move to the next area, or
 * places a piece and reports a content break. In the last case it keeps the marker for the next
 * call. Reset clears the cache, the marker and the bullet flag so the item can be laid out again
 * from its first unit.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;
using Infragistics.Documents.Reports.Report.Projection.QuickText;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Utils;
using Area = Infragistics.Documents.Reports.Report.Projection.Area;

namespace Infragistics.Documents.Reports.Report.QuickList
{
    internal class QuickListItem : Element, IQuickListItem
    {
        QuickList _list;
        string _content;
        /// <summary>
        /// When set, the item is moved whole to the next area instead of being split, unless it
        /// already starts on a fresh area.
        /// </summary>
        bool _keepSolid;
        bool _keepWithNext;
        /// <summary>
        /// Zero-based position in the list; a numbered item shows _index + 1.
        /// </summary>
        int _index;
        /// <summary>
        /// True until the first non-empty piece of this item is laid out, so the bullet or number
        /// is drawn once, on that piece only.
        /// </summary>
        bool _showBullet;
        /// <summary>
        /// Composed text units, built on the first measure and dropped at End or Reset so the
        /// content is composed again for the next pass.
        /// </summary>
        UnitCollection _units;
        /// <summary>
        /// Position in _units where the next piece of text starts. It advances only after a piece
        /// has been added, so a break-before retries from the same place.
        /// </summary>
        int _marker;

        public QuickListItem(Report report, QuickList list, string content)
            : base(report)
        {
            _list = list;
            _content = content;
            _showBullet = true;
        }

        #region IQuickListItem Members

        public string Content
        {
            get { return _content; }
        }

        public int Index
        {
            get { return _index; }

            set { _index = value; }
        }

        public bool KeepSolid
        {
            get { return _keepSolid; }

            set { _keepSolid = value; }
        }

        public bool KeepWithNext
        {
            get { return _keepWithNext; }

            set { _keepWithNext = value; }
        }

        public QuickList List
        {
            get { return _list; }
        }

        public IQuickList Parent
        {
            get { return List; }
        }

        #endregion

        /// <summary>
        /// Returns Ok when the rest of the item has been placed, and BreakBefore when nothing was
        /// placed and the call must be repeated in a new area. It returns ContentBreak when a piece
        /// was placed and more text remains. Flush and MasterFlush skip the fit checks and force
        /// the remaining text in.
        /// </summary>
        public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
        {
            bool breakContent;
            int marker;
            // The text composition is local, so Layout and Flush are reached only after Create in
            // the same call; every path into them goes through Create.
            QuickTextComposition text = null;

            // The list's font is set first so the cached units and the number or bullet widths
            // below are measured with it.
            graphics.Font = _list.Font;
            graphics.CharSpacing = 0;

            while (true)
            {
                switch (_state)
                {
                    case MeasureState.Start:
                        {
                            // A plain start does not count as a fresh area, so a later break asks
                            // to move the item rather than forcing it in.
                            _freshBreak = false;
                            switch (mode)
                            {
                                case MeasureMode.Normal:
                                    _state = MeasureState.CheckOffset;
                                    break;
                                case MeasureMode.Flush: goto case MeasureMode.MasterFlush;
                                case MeasureMode.MasterFlush:
                                    _state = MeasureState.Create;
                                    break;
                            }
                            // Units survive between calls while the item is split over several
                            // areas, so the text is composed once per layout pass.
                            if (_units == null)
                                _units = QuickText.QuickText.ComposeUnits(_content, graphics);
                        }
                        break;

                    case MeasureState.FreshBreak:
                        {
                            // This state is entered after the item asked for a break, so the next
                            // area is fresh and text that still does not fit is forced in rather
                            // than pushed on forever.
                            _freshBreak = true;
                            switch (mode)
                            {
                                case MeasureMode.Normal:
                                    _state = MeasureState.CheckOffset;
                                    break;
                                case MeasureMode.Flush: goto case MeasureMode.MasterFlush;
                                case MeasureMode.MasterFlush:
                                    _state = MeasureState.Create;
                                    break;
                            }
                        }
                        break;

                    case MeasureState.CheckOffset:
                        // A negative residual height means the caller's area is already over-full,
                        // so the item moves to the next area before any text is built.
                        if (composition.ResidualHeight < (double)0)
                        {
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.BreakBefore;
                        }
                        else
                            _state = MeasureState.Create;
                        break;

                    case MeasureState.Create:
                        #region construct composition from text
                        text = new QuickTextComposition(_list.Font, _list.Brush);
                        text.Fake = true;
                        text.Parent = composition;
                        text.Left = composition.Scene.Left;
                        // The piece starts below what the composition already holds and may use
                        // all of its remaining height; the height is trimmed to the used part
                        // after layout.
                        text.Top = composition.Scene.Top + composition.ActiveHeight;
                        text.Width = composition.Scene.Width;
                        text.Height = composition.ResidualHeight;
                        if (_list.Numbered)
                        {
                            text.Number = _index + 1;

                            // For numbered lists the indent fits one zero per digit of the item
                            // count plus a dot, so every item in the list gets the same indent.
                            // With 12 items the buffer is "00.", and with 120 items it is "000.".
                            CharBuffer buffer = new CharBuffer();
                            int items = _list.Items.Count;
                            while (items > 0)
                            {
                                buffer.Add('0');
                                items /= 10;
                            }
                            buffer.Add('.');

                            // The font height is added as the gap between the number and the text.
                            text.OffsetX = graphics.FontMetrics.Height + graphics.GetStringWidth(buffer.ToString());
                        }
                        else
                        {
                            // Bullet lists indent by the bullet glyph's width plus the same
                            // font-height gap.
                            text.OffsetX = graphics.FontMetrics.Height + graphics.GetCharWidth('●');
                        }
                        text.ResetScene();
                        #endregion

                        if (mode == MeasureMode.Normal)
                            _state = MeasureState.Layout;
                        else
                            _state = MeasureState.Flush;
                        break;

                    case MeasureState.Layout:
                        breakContent = false;

                        // Work on a copy of the marker so a break-before leaves _marker untouched
                        // for the retry.
                        marker = _marker;

                        if (_keepSolid)
                        {
                            // This is the fit test for a solid item; a content break here means
                            // only part of it would fit.
                            MeasureResult result = QuickText.QuickText.ComposeBody(text, graphics, _units, 0, 0, ref marker, false);

                            if (result == MeasureResult.BreakBefore)
                            {
                                _state = MeasureState.FreshBreak;
                                return MeasureResult.BreakBefore;
                            }
                            if (result == MeasureResult.ContentBreak)
                            {
                                // Outside a fresh area the whole item is moved on. On a fresh area
                                // it cannot fit anywhere in one piece, so it is split like any
                                // other item.
                                if (!_freshBreak)
                                {
                                    _state = MeasureState.FreshBreak;
                                    return MeasureResult.BreakBefore;
                                }
                                else
                                    breakContent = true;
                            }
                        }
                        else
                        {
                            MeasureResult result = QuickText.QuickText.ComposeBody(text, graphics, _units, 0, 0, ref marker, false);

                            if (result != MeasureResult.Ok)
                            {
                                // On a fresh area even the first line did not fit. The lines are
                                // cleared and the body is composed again with the force flag set,
                                // which places text anyway and avoids an endless chain of breaks.
                                if (_freshBreak && result == MeasureResult.BreakBefore)
                                {
                                    text.Lines.Clear();
                                    QuickText.QuickText.ComposeBody(text, graphics, _units, 0, 0, ref marker, true);
                                }
                                else
                                {
                                    if (result == MeasureResult.BreakBefore)
                                    {
                                        _state = MeasureState.FreshBreak;
                                        return MeasureResult.BreakBefore;
                                    }
                                    else
                                        breakContent = true;
                                }
                            }
                        }

                        composition.Content.Add(text);
                        // Only the first non-empty piece gets the bullet; a piece that took no
                        // text leaves the flag set for the next one.
                        if (_showBullet && !text.Empty)
                        {
                            text.ShowBullet = true;
                            _showBullet = false;
                        }
                        // Shrink the piece to the height its lines used, so the caller's active
                        // height grows only by that amount.
                        if (text.ResidualHeight > 0) text.Height -= text.ResidualHeight;
                        text.ResetScene();

                        composition.ActiveHeight += text.Height;

                        // Pieces are attached to the report's file buffer only when one exists.
                        if (_report.FileBuffer != null)
                            text.Attach(_report.FileBuffer);

                        _marker = marker;

                        // After a partial piece the state becomes FreshBreak. The next call, made
                        // in a new area, then continues from the saved marker under fresh-break
                        // rules.
                        if (breakContent)
                        {
                            _state = MeasureState.FreshBreak;
                            return MeasureResult.ContentBreak;
                        }
                        else
                        {
                            _state = MeasureState.End;
                        }

                        break;

                    case MeasureState.Flush:
                        marker = _marker;

                        // Flush mode forces all remaining text into the piece without any fit
                        // checks.
                        QuickText.QuickText.ComposeBody(text, graphics, _units, 0, 0, ref marker, true);

                        composition.Content.Add(text);
                        if (_showBullet && !text.Empty)
                        {
                            text.ShowBullet = true;
                            _showBullet = false;
                        }
                        if (text.ResidualHeight > 0) text.Height -= text.ResidualHeight;
                        text.ResetScene();

                        composition.ActiveHeight += text.Height;

                        _marker = marker;

                        if (_report.FileBuffer != null)
                            text.Attach(_report.FileBuffer);

                        _state = MeasureState.End;
                        break;

                    case MeasureState.End:
                        // The state stays End, so later calls return Ok at once; the units are
                        // dropped because no text is left to place.
                        _units = null;
                        return MeasureResult.Ok;
                }
            }
        }

        public override void Process(Visitor visitor)
        {
            visitor.Process(this);
            visitor.Exit(this);
        }

        /// <summary>
        /// Clears the per-pass layout data so the next pass starts from the first unit and shows
        /// the bullet again; base.Reset runs last.
        /// </summary>
        public override void Reset()
        {
            _showBullet = true;
            _units = null;
            _marker = 0;

            base.Reset();
        }

        public override ElementType Type
        {
            get { return ElementType.QuickListItem; }
        }

    }
}
