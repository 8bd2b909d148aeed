/*
 * Templated control that draws a speech-bubble outline with an arrow on its top or bottom edge.
 * When the size, ArrowPlacement or ArrowPosition changes, UpdateShape rebuilds Shape, a path
 * markup string filled into one of two templates. It caches its inputs in the Last properties so
 * an unchanged layout is not rebuilt. ArrowPlacement also switches the ShowOnTop and ShowOnBottom
 * visual states. OnApplyTemplate hooks up size tracking and finds the optional ArrowSlider part,
 * so resizing redraws only after the template is applied.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	/// <summary>
	/// These are the states SetArrowPlacementState enters. A template without them ignores the
	/// call.
	/// </summary>
	[TemplateVisualState(Name = "ShowOnTop", GroupName = "ArrowPlacementStates")]
	[TemplateVisualState(Name = "ShowOnBottom", GroupName = "ArrowPlacementStates")]
	public class Popover : Control
	{
		public static readonly DependencyProperty ShapeProperty = DependencyProperty.Register("Shape", typeof(string), typeof(Popover), new PropertyMetadata(null));
		public static readonly DependencyProperty ArrowPlacementProperty = DependencyProperty.Register("ArrowPlacement", typeof(PopoverArrowPlacement), typeof(Popover), new PropertyMetadata(PopoverArrowPlacement.Top, ArrowPlacementChanged));
		/// <summary>
		/// ArrowPosition is a percentage of the span the arrow can travel between the corners. It
		/// is used as given, without clamping.
		/// </summary>
		public static readonly DependencyProperty ArrowPositionProperty = DependencyProperty.Register("ArrowPosition", typeof(double), typeof(Popover), new PropertyMetadata(0d, ArrowPositionChanged));
		public static readonly DependencyProperty ChildProperty = DependencyProperty.Register("Child", typeof(UIElement), typeof(Popover), new PropertyMetadata(null));
		/// <summary>
		/// ArrowWidth, ArrowHeight, ShapeCornerRadius and Thickness have no change callback, so
		/// changing only these does not rebuild Shape until the size, placement or position
		/// changes.
		/// </summary>
		public static readonly DependencyProperty ArrowWidthProperty = DependencyProperty.Register("ArrowWidth", typeof(double), typeof(Popover), new PropertyMetadata(0.0));
		public static readonly DependencyProperty ArrowHeightProperty = DependencyProperty.Register("ArrowHeight", typeof(double), typeof(Popover), new PropertyMetadata(0.0));
		public static readonly DependencyProperty ShapeCornerRadiusProperty = DependencyProperty.Register("ShapeCornerRadius", typeof(double), typeof(Popover), new PropertyMetadata(0.0));
		public static readonly DependencyProperty ThicknessProperty = DependencyProperty.Register("Thickness", typeof(double), typeof(Popover), new PropertyMetadata(0.0));
		public static readonly DependencyProperty IsArrowSliderEnabledProperty = DependencyProperty.Register("IsArrowSliderEnabled", typeof(bool), typeof(Popover), new PropertyMetadata(false));

		
		/// <summary>
		/// Set in OnApplyTemplate. It is null when the template has no Slider named ArrowSlider.
		/// </summary>
		private Slider _slider;

		public Popover()
		{
			// Links the control to its theme style, which supplies the template.
			DefaultStyleKey = typeof(Popover);
		}

		public double Thickness
		{
			get { return (double)GetValue(ThicknessProperty); }
			set { SetValue(ThicknessProperty, value); }
		}
		public bool IsArrowSliderEnabled
		{
			get { return (bool)GetValue(IsArrowSliderEnabledProperty); }
			set { SetValue(IsArrowSliderEnabledProperty, value); }
		}
		public double ShapeCornerRadius
		{
			get { return (double)GetValue(ShapeCornerRadiusProperty); }
			set { SetValue(ShapeCornerRadiusProperty, value); }
		}
		public double ArrowHeight
		{
			get { return (double)GetValue(ArrowHeightProperty); }
			set { SetValue(ArrowHeightProperty, value); }
		}
		public double ArrowWidth
		{
			get { return (double)GetValue(ArrowWidthProperty); }
			set { SetValue(ArrowWidthProperty, value); }
		}
		public string Shape
		{
			get { return (string)GetValue(ShapeProperty); }
			set { SetValue(ShapeProperty, value); }
		}
		public PopoverArrowPlacement ArrowPlacement
		{
			get { return (PopoverArrowPlacement)GetValue(ArrowPlacementProperty); }
			set { SetValue(ArrowPlacementProperty, value); }
		}
		public double ArrowPosition
		{
			get { return (double)GetValue(ArrowPositionProperty); }
			set { SetValue(ArrowPositionProperty, value); }
		}
		public UIElement Child
		{
			get { return (UIElement)GetValue(ChildProperty); }
			set { SetValue(ChildProperty, value); }
		}

		public Slider Slider
		{
			get {
				// Applies the template on first access so the part lookup has run. The result can
				// still be null if the template lacks the slider.
				if (_slider == null)
					ApplyTemplate();
				return _slider; 
			}
		}

		// UpdateShape Properties
		protected double LastWidth { get; set; }
		/// <summary>
		/// These start at 0 and Top, so the first call with a real size always builds. The IOS7
		/// override updates them the same way.
		/// </summary>
		protected double LastHeight { get; set; }
		protected PopoverArrowPlacement LastArrowPlacement { get; set; }
		protected double LastArrowPosition { get; set; }

		#region Shape templates

		// 0: Left Radius X
		// 1: Top Y
		// 2: Top Radius Y
		// 3: Bottom Radius Y
		// 4: Bottom Y
		// 5: Right Radius X
		// 6: Right X
		// 7: Arrow Right X
		// 8: Arrow Center X
		// 9: Arrow Left X
		// 10: Left X / Arrow Tip Y
		protected string ShapeArrowPositionTopFormat
		{
			// The path starts at the top-left corner, goes down the left side, across the bottom
			// and up the right side, then leftwards along the top through the arrow's right base,
			// tip and left base.
			get { return "M {0} {1} Q {10} {1} {10} {2} L {10} {3} Q {10} {4} {0} {4} L {5} {4} Q {6} {4} {6} {3} L {6} {2} Q {6} {1} {5} {1} L {7} {1} L {8} {10} L {9} {1} L {0} {1} Z"; }
		}

		// 0: Right Radius X
		// 1: Bottom Y
		// 2: Right X
		// 3: Bottom Radius Y
		// 4: Left Radius X / Top Radius Y
		// 5: Arrow Tip Y
		// 6: Arrow Left X
		// 7: Arrow Center X
		// 8: Arrow Right X
		// 9: Left X / Top Y
		protected string ShapeArrowPositionBottomFormat
		{
			// The path starts at the bottom-right corner, goes up the right side, across the top
			// and down the left side, then rightwards along the body's bottom through the arrow's
			// left base, tip and right base.
			get { return "M {0} {1} Q {2} {1} {2} {3} L {2} {4} Q {2} {9} {0} {9} L {4} {9} Q {9} {9} {9} {4} L {9} {3} Q {9} {1} {4} {1} L {6} {1} L {7} {5} L {8} {1} L {0} {1} Z"; }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_slider = GetTemplateChild("ArrowSlider") as Slider;
			// Brings the visual state in line with a placement set before the template existed,
			// when there were no states to enter.
			SetArrowPlacementState();
			// Shape stays null until the first SizeChanged after this point.
			this.SizeChanged += PopoverSizeChanged;
		}

		public void SetArrowPlacementState()
		{
			// Any other placement value leaves the current state in place.
			switch (ArrowPlacement)
			{
				case PopoverArrowPlacement.Top:
					VisualStateManager.GoToState(this, "ShowOnTop", true);
					break;
				case PopoverArrowPlacement.Bottom:
					VisualStateManager.GoToState(this, "ShowOnBottom", true);
					break;
			}
		}

		#region Popover

		protected virtual void UpdateShape()
		{
			double width = ActualWidth;
			double height = ActualHeight;

			// A zero size, as before layout, builds nothing and leaves the cache untouched, so the
			// first real size still builds.
			if (width > 0 && height > 0)
			{
				if (width != LastWidth || height != LastHeight || ArrowPlacement != LastArrowPlacement || ArrowPosition != LastArrowPosition)
				{
					// shapeWidth is the arrow's centre X. Example: width 300, corner radius 10,
					// ArrowWidth 20, ArrowPosition 50 give 10 + 10 + (300 - 20 - 20) * 0.5 = 150.
					// Position 0 gives 20 and 100 gives 280, so the arrow's base stays between the
					// corners.
					var shapeWidth = ShapeCornerRadius + ArrowWidth / 2 + (width - ShapeCornerRadius * 2 - ArrowWidth) * ArrowPosition / 100;
					// Every point is moved in by half the stroke thickness so a stroke centred on
					// the path stays inside the control.
					var halftht = Thickness / 2;

					if (ArrowPlacement == PopoverArrowPlacement.Top)
					{
						// string.Format uses the current culture, so 12.5 can come out as 12,5.
						// Replace turns it back into the dot that path markup needs. Arguments are
						// separated by spaces, so no other commas appear.
						Shape = string.Format(ShapeArrowPositionTopFormat, ShapeCornerRadius + halftht,
							ArrowHeight + halftht,
							ArrowHeight + ShapeCornerRadius + halftht,
							height - ShapeCornerRadius - halftht,
							height - halftht,
							width - ShapeCornerRadius - halftht,
							width - halftht,
							shapeWidth + ArrowWidth / 2 - halftht,
							shapeWidth,
							shapeWidth - ArrowWidth / 2 + halftht,
							halftht).Replace(",", ".");
					}
					else if (ArrowPlacement == PopoverArrowPlacement.Bottom)
					{
						// The body ends ArrowHeight above the control's bottom, and the arrow tip
						// reaches height minus half the thickness.
						Shape = string.Format(ShapeArrowPositionBottomFormat, width - ShapeCornerRadius - halftht,
								height - ArrowHeight - halftht,
								width - halftht,
								height - ArrowHeight - ShapeCornerRadius - halftht,
								ShapeCornerRadius + halftht,
								height - halftht,
								shapeWidth - ArrowWidth / 2 + halftht,
								shapeWidth,
								shapeWidth + ArrowWidth / 2 - halftht,
								halftht).Replace(",", ".");
					}

					LastWidth = width;
					LastHeight = height;
					LastArrowPlacement = ArrowPlacement;
					LastArrowPosition = ArrowPosition;
				}
			}
		}

		#endregion

        /// <summary>
        /// Layout has set the new ActualWidth and ActualHeight by the time this handler runs, and
        /// UpdateShape reads those values.
        /// </summary>
        void PopoverSizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateShape();
		}

		/// <summary>
		/// A placement change needs both a state switch and a new path. For IOS7 popovers this call
		/// reaches their UpdateShape override.
		/// </summary>
		static void ArrowPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var popover = d as Popover;

			if (popover != null)
			{
				popover.SetArrowPlacementState();
				popover.UpdateShape();
			}
		}

		/// <summary>
		/// A position change only moves the arrow, so the visual state is left as it is.
		/// </summary>
		static void ArrowPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var popover = d as Popover;

			if (popover != null)
			{
				popover.UpdateShape();
			}
		}

		#endregion
	}
}
