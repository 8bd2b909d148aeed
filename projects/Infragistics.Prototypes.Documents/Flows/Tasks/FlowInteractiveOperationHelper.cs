/*
 * Gives flow Step models their own resize behaviour on the design surface, so corner drags keep
 * the step's proportions. CreateElement sends each Step to StepElement when it is the only
 * participant and to StepElementWhenMultiple, which joins the composite, otherwise; other models
 * go to the base helper. Each corner handler turns Helper's Dx/Dy offsets into proportional
 * changes, applies the metadata minimum width, measures the description panel and writes through
 * SetResizedBounds.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using System.Windows;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
	public class FlowInteractiveOperationHelper : InteractiveOperationHelper
	{
		public FlowInteractiveOperationHelper(FlowDesignerServices services)
			: base(services)
		{
		}

		protected override InteractiveOperationElement CreateElement(DataObject model, DesignerServices services,
		                                                             InteractiveOperationHelper interactiveOperationHelper,
		                                                             ICollection<DataObject> participantElements,
		                                                             InteractiveOperationCompositeElement composite)
		{
			var step = model as Step;
			// Any participant count other than one, including zero, takes the multiple branch.
			if (participantElements.Count == 1)
			{
				if (step != null)
					return new StepElement(step, services, interactiveOperationHelper, participantElements);
			} else
			{
				if (step != null)
					return new StepElementWhenMultiple(step, services, interactiveOperationHelper, participantElements, composite);
			}
			// Reached for every model that is not a Step, whatever the participant count.
			return base.CreateElement(model, services, interactiveOperationHelper, participantElements, composite);
		}

		/// <summary>
		/// Every resize call starts from the size captured at construction plus Helper's current
		/// offsets, not from the bounds left by the previous call.
		/// </summary>
		private class StepElement : InteractiveOperationElement
		{
			readonly Rect _initialDesiredSize;
			readonly Step _step;
			readonly double _widthHeightRatio;
			readonly double _heightWidthRatio;

			public StepElement(DataObject model, DesignerServices services,
			                   InteractiveOperationHelper helper,
			                   ICollection<DataObject> participantElements)
				: base(model, services, helper, participantElements, false)
			{
				_step = (Step) model;
				var bounds = InitialBounds;
				// Position comes from InitialBounds while width and height come from
				// GetResizeWidth and GetResizeHeight.
				_initialDesiredSize = new Rect(bounds.Left, bounds.Top, GetResizeWidth(), GetResizeHeight());
				// Both ratios stay fixed for the whole drag: a 100x50 start gives 2 and 0.5.
				_widthHeightRatio = _initialDesiredSize.Width / _initialDesiredSize.Height;
				_heightWidthRatio = _initialDesiredSize.Height / _initialDesiredSize.Width;
			}

			public override void ResizeTopRight()
			{
				UpdateAutoSizeWhenResizing(true, true);
				// Each offset is turned into the change the other axis would need: on 100x50,
				// dragging up 4 implies width +8 and dragging right 20 implies a top offset of
				// -10.
				var dyForWidth = (int) Math.Round(-Helper.Dy*_widthHeightRatio);
				var dxForHeight = (int) Math.Round(-Helper.Dx*_heightWidthRatio);
				// The dominant offset wins and the other axis follows its ratio: Dx 20 beats 8, so
				// width grows by 20 and the top moves up 10, giving 120x60 with the bottom edge
				// fixed.
				if (Helper.Dx >= dyForWidth)
				{
					dyForWidth = Helper.Dx;
				} else if (Helper.Dy <= dxForHeight)
				{
					dxForHeight = Helper.Dy;
				}

				var newX = (int) _initialDesiredSize.Left;
				var newY = (int) _initialDesiredSize.Top + dxForHeight;
				var newWidth = (int) _initialDesiredSize.Width + dyForWidth;
				var newHeight = (int) _initialDesiredSize.Bottom - newY;

				// Below the minimum width, the height is rebuilt from the step's current
				// Width/Height ratio and the top is moved so the bottom edge stays put.
				if (newWidth < Metadata.MinWidth)
				{
					newWidth = Metadata.MinWidth;
					// Rounding to one decimal makes a 100x30 step use 3.3, so a minimum width of
					// 66 would give height 20.
					var ratio = Math.Round(_step.Width/(double) _step.Height, 1);
					newHeight = (int) (newWidth/ratio);
					newY = (int) (_initialDesiredSize.Top + (_initialDesiredSize.Height - newHeight));
				}

				var visual = (FlowStep) Visual;
				// The description panel is measured at the new width with unlimited height before
				// the bounds are written.
				visual.DescriptionPanel.Measure(new Size(newWidth, double.PositiveInfinity));

				var oldBounds = GetBounds();
				SetResizedBounds(oldBounds, newX, newY, newWidth, newHeight, true);
			}

			/// <summary>
			/// Moves the left and top edges, so width and height are derived from the fixed right
			/// and bottom edges.
			/// </summary>
			public override void ResizeTopLeft()
			{
				UpdateAutoSizeWhenResizing(true, true);
				var dyForWidth = (int) Math.Round(Helper.Dy*_widthHeightRatio);
				var dxForHeight = (int) Math.Round(Helper.Dx*_heightWidthRatio);
				if (Helper.Dx >= dyForWidth)
				{
					dxForHeight = Helper.Dy;
				} else if (Helper.Dy >= dxForHeight)
				{
					dyForWidth = Helper.Dx;
				}

				var newX = (int) _initialDesiredSize.Left + dyForWidth;
				var newY = (int) _initialDesiredSize.Top + dxForHeight;
				var newWidth = (int) _initialDesiredSize.Right - newX;
				var newHeight = (int) _initialDesiredSize.Bottom - newY;

				if (newWidth < Metadata.MinWidth)
				{
					newWidth = Metadata.MinWidth;
					// The clamp shifts the left edge so the right edge stays where it started.
					newX = (int) (_initialDesiredSize.Left + (_initialDesiredSize.Width - newWidth));
					var ratio = Math.Round(_step.Width/(double) _step.Height, 1);
					newHeight = (int) (newWidth/ratio);
					newY = (int) (_initialDesiredSize.Top + (_initialDesiredSize.Height - newHeight));
				}

				var visual = (FlowStep) Visual;
				visual.DescriptionPanel.Measure(new Size(newWidth, double.PositiveInfinity));

				var oldBounds = GetBounds();
				SetResizedBounds(oldBounds, newX, newY, newWidth, newHeight, true);
			}

			/// <summary>
			/// Keeps the top and right edges fixed; the left edge moves by dyForWidth and the
			/// height grows by dxForHeight.
			/// </summary>
			public override void ResizeBottomLeft()
			{
				UpdateAutoSizeWhenResizing(true, true);
				var dyForWidth = (int) Math.Round(-Helper.Dy*_widthHeightRatio);
				var dxForHeight = (int) Math.Round(-Helper.Dx*_heightWidthRatio);
				if (Helper.Dx <= dyForWidth)
				{
					dyForWidth = Helper.Dx;
				} else if (Helper.Dy >= dxForHeight)
				{
					dxForHeight = Helper.Dy;
				}

				var newX = (int) _initialDesiredSize.Left + dyForWidth;
				var newY = (int) _initialDesiredSize.Top;
				var newWidth = (int) _initialDesiredSize.Right - newX;
				var newHeight = (int) _initialDesiredSize.Height + dxForHeight;

				if (newWidth < Metadata.MinWidth)
				{
					newWidth = Metadata.MinWidth;
					// Only the left edge is recomputed in this clamp, so the top stays put and the
					// height follows the ratio.
					newX = (int) (_initialDesiredSize.Left + (_initialDesiredSize.Width - Metadata.MinWidth));
					var ratio = Math.Round(_step.Width/(double) _step.Height, 1);
					newHeight = (int) (newWidth/ratio);
				}

				var visual = (FlowStep) Visual;
				visual.DescriptionPanel.Measure(new Size(newWidth, double.PositiveInfinity));

				var oldBounds = GetBounds();
				SetResizedBounds(oldBounds, newX, newY, newWidth, newHeight, true);
			}

			/// <summary>
			/// Keeps the top-left corner fixed and adds the chosen offsets straight to width and
			/// height.
			/// </summary>
			public override void ResizeBottomRight()
			{
				UpdateAutoSizeWhenResizing(true, true);
				var dyForWidth = (int) Math.Round(Helper.Dy*_widthHeightRatio);
				var dxForHeight = (int) Math.Round(Helper.Dx*_heightWidthRatio);
				if (Helper.Dx <= dyForWidth)
				{
					dxForHeight = Helper.Dy;
				} else if (Helper.Dy <= dxForHeight)
				{
					dyForWidth = Helper.Dx;
				}

				var newX = (int) _initialDesiredSize.Left;
				var newY = (int) _initialDesiredSize.Top;
				var newWidth = (int) _initialDesiredSize.Width + dyForWidth;
				var newHeight = (int) _initialDesiredSize.Height + dxForHeight;

				if (newWidth < Metadata.MinWidth)
				{
					newWidth = Metadata.MinWidth;
					var ratio = Math.Round(_step.Width/(double) _step.Height, 1);
					newHeight = (int) (newWidth/ratio);
				}

				var visual = (FlowStep) Visual;
				visual.DescriptionPanel.Measure(new Size(newWidth, double.PositiveInfinity));

				var oldBounds = GetBounds();
				SetResizedBounds(oldBounds, newX, newY, newWidth, newHeight, true);
			}

			/// <summary>
			/// NewBounds is always recomputed; the event and the model write happen only when
			/// setBounds is true, and the event fires while the model still holds the old bounds.
			/// </summary>
			public override void SetResizedBounds(Bounds oldBounds, int x, int y, int width, int height, bool setBounds)
			{
				NewBounds = oldBounds.Resize(x, y, width, height);
				if (setBounds)
				{
					RaiseBeforeBoundsUpdate();
					BoundsHelper.SetBounds(Model, NewBounds);
				}
			}
		}

		private class StepElementWhenMultiple : StepElement
		{
			public StepElementWhenMultiple(DataObject model, DesignerServices services, InteractiveOperationHelper helper,
			                               ICollection<DataObject> participantElements,
			                               InteractiveOperationCompositeElement parent)
				: base(model, services, helper, participantElements)
			{
				// Construction adds this element to the composite's Elements, which plain
				// StepElement does not do.
				parent.Elements.Add(this);
			}
		}
	}
}
