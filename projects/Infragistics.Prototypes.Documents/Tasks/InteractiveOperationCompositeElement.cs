/*
 * Moves or resizes a group of models as one bounding box during an interactive drag, then passes
 * the same operation on to each child element. Every operation first builds a proposed box from
 * the initial box plus the helper's drag delta and stores it in NewBounds. It then raises
 * BeforeBoundsUpdate so that handlers can replace NewBounds. The group's Dx/Dy become the helper
 * delta plus whatever shift the handlers applied, and only after that are the children called.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using System.Windows.Input;
using Infragistics.Prototypes.Model.Primitives;
using System.Windows;
using Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.Documents.Tasks
{
	public class InteractiveOperationCompositeElement : IInteractiveOperationElement, IInteractiveSnapElement
	{
		private readonly List<InteractiveOperationElement> _elements;
		private readonly InteractiveOperationHelper _helper;
		private readonly Bounds _initialBounds;
		private readonly HashSet<DataObject> _affectedElements;
		private readonly double _widthHeightRatio;
		private readonly double _heightWidthRatio;
		private Bounds _currentBounds;
		/// <summary>
		/// Effective drag offsets after BeforeBoundsUpdate handlers have adjusted the box. Both are
		/// zero until an operation has run.
		/// </summary>
		private int _dx;
		private int _dy;

		/// <summary>
		/// Handlers may assign a different NewBounds, and that adjusted box is the one the group
		/// adopts.
		/// </summary>
		public event EventHandler BeforeBoundsUpdate;

		public InteractiveOperationCompositeElement(InteractiveOperationHelper helper, HashSet<DataObject> affectedElements)
		{
			_affectedElements = affectedElements;
			_helper = helper;
			_elements = new List<InteractiveOperationElement>();
			// The helper's bounding box is truncated to whole units. All later bounds are measured
			// from this fixed starting box, not built up step by step.
			_initialBounds = _currentBounds = Bounds.Create(
				(int)_helper.InitialBoundingBox.Left,
				(int)_helper.InitialBoundingBox.Top,
				(int)_helper.InitialBoundingBox.Width,
				(int)_helper.InitialBoundingBox.Height);
			// A zero width or height is divided as one unit, so the ratio used in proportional
			// resizing stays finite.
			_widthHeightRatio = (double) _initialBounds.Width / Math.Max(1, _initialBounds.Height);
			_heightWidthRatio = (double) _initialBounds.Height / Math.Max(1, _initialBounds.Width);
		}

		public bool EnableSnapping
		{
			get { return _helper.EnableSnapping; }
		}

		public InteractiveOperation Operation
		{
			get { return _helper.Operation; }
		}

		public HashSet<DataObject> AffectedModels
		{
			get { return _affectedElements; }
		}

		public Point CurrentMousePosition
		{
			get { return _helper.CurrentMousePosition; }
		}

		public int Dx
		{
			get { return _dx; }
		}

		public int Dy
		{
			get { return _dy; }
		}

		public List<InteractiveOperationElement> Elements
		{
			get { return _elements; }
		}

		public Bounds GroupCurrentBounds
		{
			get { return _currentBounds; }
		}

		/// <summary>
		/// Holds the proposed box while BeforeBoundsUpdate runs. After the event it is the accepted
		/// box.
		/// </summary>
		public Bounds NewBounds { get; set; }

		private bool Proportional
		{
			// Requires Shift to be the only modifier held, so Shift together with Ctrl gives a
			// free resize.
			get { return Keyboard.Modifiers == ModifierKeys.Shift; }
		}

		public DataObject Model
		{
			// The group has no single model of its own.
			get { return null; }
		}

		public void Move()
		{
			_currentBounds = _currentBounds.MoveTo(_initialBounds.Left + _helper.Dx, _initialBounds.Top + _helper.Dy);
			NewBounds = _currentBounds;

			RaiseBeforeBoundsUpdate();

			// Example: initial Left 100 and helper Dx 7 give a proposed Left of 107. If a handler
			// moves NewBounds.Left to 110, then Dx = 7 + (110 - 107) = 10.
			_dx = _helper.Dx + (NewBounds.Left - _currentBounds.Left);
			_dy = _helper.Dy + (NewBounds.Top - _currentBounds.Top);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.Move());
		}

		public void ResizeTop()
		{
			// The top edge moves by Dy and the height shrinks by the same Dy, so the bottom edge
			// stays at its initial position.
			_currentBounds = _currentBounds.ResizeTo(_currentBounds.Width, _initialBounds.Height - _helper.Dy).MoveTo(_currentBounds.Left, _initialBounds.Top + _helper.Dy);
			NewBounds = _currentBounds;

			RaiseBeforeBoundsUpdate();

			_dy = _helper.Dy + (NewBounds.Top - _currentBounds.Top);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.ResizeTop());
		}

		public void ResizeLeft()
		{
			// The left edge moves by Dx and the width shrinks by the same Dx, so the right edge
			// stays where it started.
			_currentBounds = _currentBounds.ResizeTo(_initialBounds.Width - _helper.Dx, _currentBounds.Height).MoveTo(_initialBounds.Left + _helper.Dx, _currentBounds.Top);
			NewBounds = _currentBounds;

			RaiseBeforeBoundsUpdate();

			_dx = _helper.Dx + (NewBounds.Left - _currentBounds.Left);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.ResizeLeft());
		}

		public void ResizeTopLeft()
		{
			int movedX = _helper.Dx;
			int movedY = _helper.Dy;

			// Maintain ratio during resize
			if (Proportional)
			{
				// Example with a 200x100 box (ratios 2 and 0.5), Dx -20 and Dy -4: movedX = -8 and
				// movedY = -10. Because -20 < -8 and -4 >= -10, movedX becomes -20. The box grows
				// to 220x110 and keeps its ratio, driven by the axis that moved farther outward.
				movedX = (int)Math.Round(_helper.Dy * _widthHeightRatio);
				movedY = (int)Math.Round(_helper.Dx * _heightWidthRatio);
				if (_helper.Dx >= movedX)
					movedY = _helper.Dy;
				else if (_helper.Dy >= movedY)
					movedX = _helper.Dx;
			}
			_currentBounds = _currentBounds.ResizeTo(_initialBounds.Width - movedX, _initialBounds.Height - movedY).MoveTo(_initialBounds.Left + movedX, _initialBounds.Top + movedY);
			NewBounds = _currentBounds;
			RaiseBeforeBoundsUpdate();

			_dx = movedX + (NewBounds.Left - _currentBounds.Left);
			_dy = movedY + (NewBounds.Top - _currentBounds.Top);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.ResizeTopLeft());
		}

		public void ResizeTopRight()
		{
			int movedX = _helper.Dx;
			int movedY = _helper.Dy;

			// Maintain ratio during resize
			if (Proportional)
			{
				// The signs are negated because, for this corner, growing means Dx up and Dy down.
				// Example on 200x100 with Dx 20 and Dy -4: movedX = 8 and movedY = -10. Since 20
				// >= 8, movedX becomes 20, which gives 220x110.
				movedX = (int)Math.Round(-_helper.Dy * _widthHeightRatio);
				movedY = (int)Math.Round(-_helper.Dx * _heightWidthRatio);
				if (_helper.Dx >= movedX)
					movedX = _helper.Dx;
				else if (_helper.Dy <= movedY)
					movedY = _helper.Dy;
			}
			_currentBounds = _currentBounds.ResizeTo(_initialBounds.Width + movedX, _initialBounds.Height - movedY).MoveTo(_currentBounds.Left, _initialBounds.Top + movedY);
			NewBounds = _currentBounds;

			RaiseBeforeBoundsUpdate();

			_dy = movedY + (NewBounds.Top - _currentBounds.Top);
			// The right edge is the one being dragged, so any snap shift on x is measured at Right
			// rather than at Left.
			_dx = movedX + (NewBounds.Right - _currentBounds.Right);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.ResizeTopRight());
		}

		public void ResizeBottomLeft()
		{
			int movedX = _helper.Dx;
			int movedY = _helper.Dy;

			// Maintain ratio during resize
			if (Proportional)
			{
				// Example on 200x100 with Dx -20 and Dy 4: movedX = -8 and movedY = 10. Since -20
				// <= -8, movedX becomes -20, which gives 220x110.
				movedX = (int)Math.Round(-_helper.Dy * _widthHeightRatio);
				movedY = (int)Math.Round(-_helper.Dx * _heightWidthRatio);
				if (_helper.Dx <= movedX)
					movedX = _helper.Dx;
				else if (_helper.Dy >= movedY)
					movedY = _helper.Dy;
			}
			_currentBounds = _currentBounds.ResizeTo(_initialBounds.Width - movedX, _initialBounds.Height + movedY).MoveTo(_initialBounds.Left + movedX, _currentBounds.Top);
			NewBounds = _currentBounds;

			RaiseBeforeBoundsUpdate();

			_dy = movedY + (NewBounds.Bottom - _currentBounds.Bottom);
			_dx = movedX + (NewBounds.Left - _currentBounds.Left);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.ResizeBottomLeft());
		}

		public void ResizeBottomRight()
		{
			int movedX = _helper.Dx;
			int movedY = _helper.Dy;

			// Maintain ratio during resize
			if (Proportional)
			{
				// Example on 200x100 with Dx 20 and Dy 4: movedX = 8 and movedY = 10. Since 20 > 8
				// but 4 <= 10, movedX becomes 20, which gives 220x110.
				movedX = (int)Math.Round(_helper.Dy * _widthHeightRatio);
				movedY = (int)Math.Round(_helper.Dx * _heightWidthRatio);
				if (_helper.Dx <= movedX)
					movedY = _helper.Dy;
				else if (_helper.Dy <= movedY)
					movedX = _helper.Dx;
			}
			// Only the size changes, because the top-left corner stays fixed for this handle.
			_currentBounds = _currentBounds.ResizeTo(_initialBounds.Width + movedX, _initialBounds.Height + movedY);
			NewBounds = _currentBounds;
			
			RaiseBeforeBoundsUpdate();

			_dx = movedX + (NewBounds.Right - _currentBounds.Right);
			_dy = movedY + (NewBounds.Bottom - _currentBounds.Bottom);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.ResizeBottomRight());
		}

		public void ResizeBottom()
		{
			_currentBounds = _currentBounds.ResizeTo(_currentBounds.Width, _initialBounds.Height + _helper.Dy);
			NewBounds = _currentBounds;

			RaiseBeforeBoundsUpdate();

			_dy = _helper.Dy + (NewBounds.Bottom - _currentBounds.Bottom);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.ResizeBottom());
		}

		public void ResizeRight()
		{
			// Only the width follows Dx, and the height keeps its current value.
			_currentBounds = _currentBounds.ResizeTo(_initialBounds.Width + _helper.Dx, _currentBounds.Height);
			NewBounds = _currentBounds;

			RaiseBeforeBoundsUpdate();

			_dx = _helper.Dx + (NewBounds.Right - _currentBounds.Right);
			_currentBounds = NewBounds;

			_elements.ForEach(e => e.ResizeRight());
		}

		
		private void RaiseBeforeBoundsUpdate()
		{
			if (BeforeBoundsUpdate != null)
				BeforeBoundsUpdate(this, EventArgs.Empty);
		}
	}
}
