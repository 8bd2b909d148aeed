/*
 * Runs a scrolling wheel that picks one item from a list by sliding a strip of equal-height items
 * vertically. Drags on the template's Thumb move the strip through one reused animation, and
 * releasing snaps it to the nearest item, which is then selected. The wheel tells its DataContext,
 * which must be a DatePickerWheelData, whenever the selection changes. The same animation restores
 * the previously selected item when IsInvalidSelection turns true. OnApplyTemplate must run before
 * any drag or move, because it finds the transforms the animation targets.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.IOS.Design.Adorners.DateSelection
{
	public class DatePickerWheel : Control
	{
		/// <summary>
		/// Each pixel of drag moves the strip three pixels.
		/// </summary>
		private const double DragSpeedRatio = 3;


		// Fields
		private DatePickerWheelItemData _lastSelectedItem;

		/// <summary>
		/// One animation is shared by every move; each caller sets To and Duration before it begins
		/// the storyboard.
		/// </summary>
		private readonly DoubleAnimation _myDoubleAnimation = new DoubleAnimation();

		private readonly Storyboard _myStoryBoard = new Storyboard();

		private CompositeTransform _verticalOffset;

		/// <summary>
		/// TranslateY 0 shows the first item at the selection spot, and -k*ItemHeight shows item k.
		/// </summary>
		private CompositeTransform _verticalTranslationTransform;

		private Thumb _thumb;


		public DatePickerWheel()
		{
			DefaultStyleKey = typeof(DatePickerWheel);
		}

		private static void IsInvalidSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only a change to true rolls back; clearing the flag leaves the wheel where it is.
			if ((bool) e.NewValue)
			{
				var picker = (DatePickerWheel) d;
				picker.MoveToPreviouslySelectedItem();
			}
		}

		/// <summary>
		/// Sets the template's VerticalOffset. A value that comes before the template (the picker's
		/// template binds it as it builds the wheel) is set by OnApplyTemplate.
		/// </summary>
		private static void IsLandscapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var picker = (DatePickerWheel) d;
			if (picker._verticalOffset == null)
			{
				return;
			}
			if ((bool) e.NewValue)
			{
				picker._verticalOffset.TranslateY = 58;
			}
			else
			{
				picker._verticalOffset.TranslateY = 85;
			}
		}

		private static void ItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var picker = (DatePickerWheel) d;

			// A negative bottom margin equal to the full strip height, for example 12 items at 40
			// gives -480. It is recomputed only when Items is replaced, not when the collection's
			// contents change or when ItemHeight changes later.
			picker.InternalMargin = new Thickness(0, 0, 0, -picker.Items.Count*picker.ItemHeight);
		}

		private void DragCompleted(object sender, DragCompletedEventArgs e)
		{
			// TranslateY is zero or negative, and C# % keeps the dividend's sign, so modulo is
			// zero or negative.
			var modulo = _verticalTranslationTransform.TranslateY%ItemHeight;

			// Snap to the nearer item boundary. With ItemHeight 40, TranslateY -95 gives modulo
			// -15 and To -80, which is item 2; TranslateY -110 gives modulo -30 and To -120, which
			// is item 3.
			if (-modulo < ItemHeight/2)
			{
				_myDoubleAnimation.To = _verticalTranslationTransform.TranslateY - modulo;
			}
			else
			{
				_myDoubleAnimation.To = _verticalTranslationTransform.TranslateY - (ItemHeight + modulo);
			}
			// To is a whole multiple of ItemHeight here, so the index is exact.
			SelectItem(Items[Convert.ToInt32(-_myDoubleAnimation.To/ItemHeight)]);
			_myDoubleAnimation.Duration = new TimeSpan(0, 0, 0, 0, 500);
			_myStoryBoard.Begin();

		}

		private void DragDelta(object sender, DragDeltaEventArgs e)
		{
			// Clamped to the range 0 through -ItemHeight*(Count-1); with 10 items at 40 this is 0
			// to -360.
			var nextPosition = _verticalTranslationTransform.TranslateY + (e.VerticalChange*DragSpeedRatio);
			
			if (nextPosition > 0)
			{
				nextPosition = 0;
			}
			else if(nextPosition < -ItemHeight*(Items.Count-1))
			{
				nextPosition = -ItemHeight*(Items.Count - 1);
			}
			else
			{
				_myDoubleAnimation.To = nextPosition;
			}
			_myDoubleAnimation.To = nextPosition;


			// DragStarted set the duration to zero, so each delta jumps the strip straight to the
			// finger position.
			_myStoryBoard.Begin();
		}

		private void DragStarted(object sender, DragStartedEventArgs e)
		{
			// Immediately end the animation.
			_myDoubleAnimation.Duration = new TimeSpan(0, 0, 0, 0, 0);

			// Warns the enclosing DatePickerAdorner, when there is one, that the date is about to
			// change.
			var SelectionAdorner = this.FindVisualAncestorByType<DatePickerAdorner>();
			if (SelectionAdorner != null)
			{
				SelectionAdorner.OnSelectedDateChanging();
			}
		}

		private void InitializeAnimation()
		{
			Storyboard.SetTarget(_myDoubleAnimation, _verticalTranslationTransform);
			Storyboard.SetTargetProperty(_myDoubleAnimation, new PropertyPath("(CompositeTransform.TranslateY)"));
			_myDoubleAnimation.EasingFunction = new CircleEase() {EasingMode = EasingMode.EaseOut};
			_myDoubleAnimation.Duration = new TimeSpan(0,0,0,0,0);
			_myStoryBoard.Children.Add(_myDoubleAnimation);

		}

		private void MoveToItem(DatePickerWheelItemData item)
		{
			// Jumps instantly, with no animation time, to the item's slot.
			var translation = -Items.IndexOf(item)*ItemHeight;
			_myDoubleAnimation.Duration = new TimeSpan(0,0,0,0,0);
			_myDoubleAnimation.To = translation;
			_myStoryBoard.Begin();
		}

		private void MoveToPreviouslySelectedItem()
		{
			var translation = -Items.IndexOf(_lastSelectedItem)*ItemHeight;
			_myDoubleAnimation.Duration = new TimeSpan(0, 0, 0, 0, 500);
			_myDoubleAnimation.To = translation;
			// SelectItem records the currently selected item as the last one and raises a change
			// from it back to the earlier item.
			SelectItem(_lastSelectedItem);
			_myStoryBoard.Begin();
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_verticalOffset = (CompositeTransform) GetTemplateChild("VerticalOffset");
			_verticalTranslationTransform = (CompositeTransform) GetTemplateChild("VerticalTranslationTransform");
			// The template must provide a Thumb named "Thumb"; the handlers below attach to it.
			_thumb = (Thumb) GetTemplateChild("Thumb");
			_thumb.DragStarted += this.DragStarted;
			_thumb.DragDelta += this.DragDelta;
			_thumb.DragCompleted += this.DragCompleted;
			// Applies the current IsLandscape value now that VerticalOffset exists.
			IsLandscapeChanged(this, new DependencyPropertyChangedEventArgs(IsLandscapeProperty, false, IsLandscape));
			// The animation must target the transform before UpdateTranslation begins the
			// storyboard.
			InitializeAnimation();
			UpdateTranslation();
		}

		private void SelectItem(DatePickerWheelItemData selectedItem)
		{
			foreach (var item in Items)
			{
				// Records the outgoing selection before it is cleared. If several items are
				// selected, the last one in order wins; if none is, the earlier value stays.
				if (item.IsSelected)
				{
					_lastSelectedItem = item;
				}
				item.IsSelected = (item == selectedItem);
			}
			if (_lastSelectedItem != selectedItem)
			{
				// The cast throws unless DataContext is a DatePickerWheelData.
				var wVM = (DatePickerWheelData)DataContext;
				wVM.OnSelectionChange(_lastSelectedItem, selectedItem);
			}
		}

		private void UpdateTranslation()
		{
			// Positions the strip on the selected item without animating, as a restore after the
			// template is applied.
			foreach (var item in Items.Where(item => item.IsSelected))
			{
				MoveToItem(item);
			}
		}

		#region Dependency Properties
		/// <summary>
		/// Identifies the <see cref="InternalMargin"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty InternalMarginProperty = DependencyProperty.Register("InternalMargin", typeof(Thickness), typeof(DatePickerWheel), new PropertyMetadata(default(Thickness)));

		/// <summary>
		/// Gets or sets the margin inside the date picker.
		/// </summary>
		public Thickness InternalMargin
		{
			get
			{
				return (Thickness)GetValue(InternalMarginProperty);
			}
			set
			{
				SetValue(InternalMarginProperty, value);
			}
		}

		/// <summary>
		/// Identifies the <see cref="ItemHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(double), typeof(DatePickerWheel), new PropertyMetadata(0.0));

		/// <summary>
		/// Gets or sets the height of an inner item.
		/// </summary>
		public double ItemHeight
		{
			get
			{
				return (double)GetValue(ItemHeightProperty);
			}
			set
			{
				SetValue(ItemHeightProperty, value);
			}
		}

		public static readonly DependencyProperty IsInvalidSelectionProperty =
			DependencyProperty.Register("IsInvalidSelection", typeof(bool), typeof(DatePickerWheel), new PropertyMetadata(false,IsInvalidSelectionChanged));

		public bool IsInvalidSelection
		{
			get
			{
				return (bool)GetValue(IsInvalidSelectionProperty);
			}
			set
			{
				SetValue(IsInvalidSelectionProperty, value);
			}
		}

		public static readonly DependencyProperty IsLandscapeProperty =
			DependencyProperty.Register("IsLandscape", typeof(bool), typeof(DatePickerWheel), new PropertyMetadata(false,IsLandscapeChanged));

		public bool IsLandscape
		{
			get { return (bool) GetValue(IsLandscapeProperty); }
			set { SetValue(IsLandscapeProperty, value); }
		}

		public static readonly DependencyProperty ItemsProperty =
			DependencyProperty.Register("Items", typeof(ObservableCollection<DatePickerWheelItemData>), typeof(DatePickerWheel), new PropertyMetadata(null,ItemsChanged));

		public ObservableCollection<DatePickerWheelItemData> Items
		{
			get { return (ObservableCollection<DatePickerWheelItemData>)GetValue(ItemsProperty); }
			set { SetValue(ItemsProperty, value); }
		}

		#endregion
	}
}
