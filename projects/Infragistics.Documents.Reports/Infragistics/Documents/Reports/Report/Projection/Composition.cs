/*
 * Extends Area into a container whose child Areas, held in Content, are drawn inside this box's
 * clip, between its background and its borders. ActiveHeight records how much of the Scene height
 * is used, and ResidualHeight gives the rest. Mark and Rollback keep a stack of checkpoints;
 * Rollback truncates Content and restores ActiveHeight to the latest one. SaveScene and
 * RestoreScene stack the Scene so it can be changed temporarily and then restored. The static
 * AlignHorizontal and AlignVertical position the children inside composition.Scene. Along the
 * layout direction children form a row or column; across it each child is aligned on its own.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection
{
    internal class Composition : Area
    {
        /// <summary>
        /// Height already used within the scene. Callers set it, and Rollback restores it.
        /// </summary>
        protected float                     _activeHeight;
        /// <summary>
        /// Scenes pushed by SaveScene, newest on top.
        /// </summary>
        protected Stack<Scene>              _scenes;
        protected AreaCollection            _content;
        /// <summary>
        /// Checkpoints from Mark, consumed in LIFO order by Rollback.
        /// </summary>
        protected Stack<Marker>             _markers;

        
        public Composition()
        {
            _scenes = new Stack<Scene>();
            _content = new AreaCollection();
            _markers = new Stack<Marker>();
        }

        public float ActiveHeight
        {
            get
            {
                return _activeHeight;
            }
            set
            {
                _activeHeight = value;
            }
        }

        public AreaCollection Content
        {
            get
            {
                return _content;
            }
        }

        /// <summary>
        /// Scene height minus used height; negative once content overruns. Example: scene 500 and
        /// active 320 give 180.
        /// </summary>
        public float ResidualHeight
        {
            get
            {
                return _scene.Height - _activeHeight;
            }
        }

        /// <summary>
        /// True when flagged or when every child is empty, so a composition with no children is
        /// empty too. Nested compositions are checked recursively through the virtual Empty.
        /// </summary>
        public override bool Empty
        {
            get
            {
                if (_empty)
                    return true;

                foreach (Area area in _content)
                    if (!area.Empty)
                        return false;

                return true;
            }
            set
            {
                _empty = value;
            }
        }

        /// <summary>
        /// Unlike Area.Draw, the children are drawn after the background and before the borders.
        /// Borders therefore paint over child content, and children are clipped to this box unless
        /// it is fake.
        /// </summary>
        public override void Draw(IGraphics graphics)
        {
            if (_width <= 0f || _height <= 0f)
                return;

            Point point = ClientToView(0f, 0f);
            float left = point.X;
            float top = point.Y;

            if (!_fake)
            {
                graphics.SaveState();
                ClipBounds(graphics, left, top, _width, _height, _borders);
                DrawBackground(graphics, left, top, _width, _height, _background);
            }
            foreach (Area area in _content)
            {
                if (area.RotationAngle == 0f)
                {
                    area.Draw(graphics);
                }
                else
                {
                    graphics.SaveState();
                    // Rotates about the child's top-left in page coordinates. Here left is this
                    // box's view origin, which equals the child's LeftOffset, so left + area.Left
                    // matches the child's ClientToView(0, 0). SaveState/RestoreState keeps the
                    // rotation from reaching siblings.
                    graphics.Rotate(left + area.Left, top + area.Top, area.RotationAngle);
                    area.Draw(graphics);
                    graphics.RestoreState();
                }
            }
            if (!_fake)
            {
                DrawBorders(graphics, left, top, _width, _height, _borders);
                graphics.RestoreState();
            }
        }

        /// <summary>
        /// Example: with 3 children and active height 40 marked, adding 2 children and reaching 90
        /// and then calling Rollback removes the last 2 and restores 40.
        /// </summary>
        public void Mark()
        {
            _markers.Push(new Marker(_content.Count, _activeHeight));
        }

        /// <summary>
        /// Discards the working copy made by SaveScene. With no saved scene nothing changes.
        /// </summary>
        public void RestoreScene()
        {
            if(_scenes.Count > 0)
                _scene = _scenes.Pop();
        }

        /// <summary>
        /// Does nothing when no marker is left. Otherwise it removes every child added after the
        /// matching Mark.
        /// </summary>
        public void Rollback()
        {
            if (_markers.Count > 0)
            {
                Marker marker = _markers.Pop();

                _content.RemoveRange(marker.Index, _content.Count - marker.Index);
                _activeHeight = marker.ActiveHeight;
            }
        }

        /// <summary>
        /// The current object is pushed and replaced by a copy, so later edits to Scene, including
        /// ResetScene, change only the copy until RestoreScene.
        /// </summary>
        public void SaveScene()
        {
            _scenes.Push(_scene);
            _scene = new Scene(_scene.Left, _scene.Top, _scene.Width, _scene.Height);
        }

        /// <summary>
        /// Vertical layout: children stack, so each is aligned alone within the scene width less
        /// its own margins. Horizontal layout: children form a row from Scene.Left with their
        /// margins. The leftover width then moves the whole row (Center, Right) or is spread
        /// between the children (Justify).
        /// </summary>
        public static void AlignHorizontal(Composition composition, ContentAlignment alignment, Layout layout)
        {
            int areaCount = composition.Content.Count;
            if (areaCount == 0)
                return;

            float offsetX = 0f;
            float excessWidth = 0f;

            if (layout == Layout.Vertical)
            {
                offsetX = composition.Scene.Left;
                foreach (Area area in composition.Content)
                {
                    // temporarily set left position of areas to account for left margins
                    area.Left = offsetX + area.MarginsResolved.Left;
                }
                // Example: Scene.Left 10, width 200, a child 50 wide with margins 5 and 15. Left
                // becomes 15 and excessWidth 180. Center adds 65, giving 80; Right adds 130,
                // giving 145, so the child ends at 195, which is 210 minus 15.
                foreach (Area area in composition.Content)
                {
                    // add to left position of areas to account for remaining horizontal alignment
                    excessWidth = (composition.Scene.Width - area.MarginsResolved.Left - area.MarginsResolved.Right);
                    switch (alignment.Horizontal)
                    {
                        case Alignment.Left:
                            break;
                        case Alignment.Center:
                            area.Left += (excessWidth - area.Width) / 2f;
                            break;
                        case Alignment.Right:
                            area.Left += (excessWidth - area.Width);
                            break;
                        case Alignment.Justify:
                            break;
                    }
                }
            }
            else
            {
                // excessWidth ends up as the scene width minus all widths and margins. It is
                // negative when the row is too wide, which shifts Center and Right rows left of
                // Scene.Left.
                excessWidth = composition.Scene.Width;
                offsetX = composition.Scene.Left;
                foreach (Area area in composition.Content)
                {
                    offsetX += area.MarginsResolved.Left;
                    area.Left = offsetX;
                    offsetX += area.Width + area.MarginsResolved.Right;
                    excessWidth -= (area.Width + area.MarginsResolved.Left + area.MarginsResolved.Right);
                }

                // Justify divides the leftover into areaCount - 1 gaps, and child i moves by i
                // gaps. Example: width 200, two 50-wide children, no margins: the gap is 100 and
                // the second child moves from 50 to 150. A single child moves by 0.
                if (alignment.Horizontal == Alignment.Justify && areaCount > 1)
                    excessWidth /= (areaCount - 1);

                int i = 0;
                foreach (Area area in composition.Content)
                {
                    switch (alignment.Horizontal)
                    {
                        case Alignment.Left:
                            break;
                        case Alignment.Center:
                            area.Left += excessWidth / 2f;
                            break;
                        case Alignment.Right:
                            area.Left += excessWidth;
                            break;
                        case Alignment.Justify:
                            area.Left += excessWidth * i;
                            break;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// AlignHorizontal with the axes swapped. In Vertical layout the children form a column
        /// that the leftover height moves or spreads. In Horizontal layout each child is aligned
        /// alone within the scene height less its margins.
        /// </summary>
        public static void AlignVertical(Composition composition, ContentAlignment alignment, Layout layout)
        {
            int areaCount = composition.Content.Count;
            if (areaCount == 0)
                return;

            float excessHeight = 0f;
            float offsetY = 0f;

            if (layout == Layout.Vertical)
            {
                excessHeight = composition.Scene.Height;
                offsetY = composition.Scene.Top;

                foreach (Area area in composition.Content)
                {
                    offsetY += area.MarginsResolved.Top;
                    area.Top = offsetY;
                    offsetY += area.Height + area.MarginsResolved.Bottom;
                    excessHeight -= (area.Height + area.MarginsResolved.Top + area.MarginsResolved.Bottom);
                }

                // Example: scene height 300 and three 60-high children without margins leave 120.
                // Justify turns this into gaps of 60, so tops move from 0, 60, 120 to 0, 120, 240.
                if (alignment.Vertical == Alignment.Justify && areaCount > 1)
                    excessHeight /= (areaCount - 1);

                int i = 0;
                foreach (Area area in composition.Content)
                {
                    switch (alignment.Vertical)
                    {
                        case Alignment.Top:
                            break;
                        case Alignment.Middle:
                            area.Top += excessHeight / 2f;
                            break;
                        case Alignment.Bottom:
                            area.Top += excessHeight;
                            break;
                        case Alignment.Justify:
                            area.Top += excessHeight * i;
                            break;
                    }
                    i++;
                }
            }
            else
            {
                offsetY = composition.Scene.Top;
                foreach (Area area in composition.Content)
                {
                    area.Top = offsetY + area.MarginsResolved.Top;
                }

                foreach (Area area in composition.Content)
                {
                    // Room available to this child alone; its own height is subtracted in the
                    // cases below.
                    float extraHeight = composition.Scene.Height - area.MarginsResolved.Top - area.MarginsResolved.Bottom;
                    switch (alignment.Vertical)
                    {
                        case Alignment.Top:
                            break;
                        case Alignment.Middle:
                            area.Top += (extraHeight - area.Height) / 2f;
                            break;
                        case Alignment.Bottom:
                            area.Top += extraHeight - area.Height;
                            break;
                        case Alignment.Justify:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot pushed by Mark: the Content count to truncate back to and the ActiveHeight to
        /// restore.
        /// </summary>
        protected class Marker
        {
            private int                _index;
            private float              _activeHeight;

            public Marker(int index, float activeHeight)
            {
                _index = index;
                _activeHeight = activeHeight;
            }

            public float ActiveHeight
            {
                get
                {
                    return _activeHeight;
                }
            }

            public int Index
            {
                get
                {
                    return _index;
                }
            }
        }
    }
}
