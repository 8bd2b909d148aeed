/*
 * Extends a combo box with a hint text, a design-time item list whose visibility follows IsOpen or
 * the real drop-down, and selection propagation from item containers. Each ComboBoxItem gets an
 * Observer through the PropagateSelection attached property. This happens when a container is
 * prepared or, on Loaded, for items that are themselves DependencyObjects. The observer binds to
 * the item's IsSelected and, when it turns true, makes that item the parent combo's SelectedItem.
 * Clearing a container sets the property to null, which unbinds the old observer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Controls
{
	public class CustomComboBox : ComboBox
	{
		public static readonly DependencyProperty PropagateSelectionProperty =
			DependencyProperty.RegisterAttached("PropagateSelection", typeof (Observer), typeof (CustomComboBox),
				new PropertyMetadata(PropagateSelectionChanged));

		public static readonly DependencyProperty HintProperty =
			DependencyProperty.Register("Hint", typeof (string), typeof (CustomComboBox),
				new PropertyMetadata(string.Empty));

		/// <summary>
		/// Shows the design-time list even while the real drop-down is closed.
		/// </summary>
		public static readonly DependencyProperty IsOpenProperty =
			DependencyProperty.Register("IsOpen", typeof (bool), typeof (CustomComboBox),
				new PropertyMetadata(false, IsOpenChanged));

		private FrameworkElement _list;
		private FrameworkElement _border;
		private TextBlock _hint;

		public CustomComboBox()
		{
			DefaultStyleKey = typeof (CustomComboBox);
			Loaded += CustomComboBoxLoaded;
		}

		public bool IsOpen
		{
			get { return (bool) GetValue(IsOpenProperty); }
			set { SetValue(IsOpenProperty, value); }
		}

		public string Hint
		{
			get { return (string) GetValue(HintProperty); }
			set { SetValue(HintProperty, value); }
		}

		public bool IsDesignMode { get; set; }

		public static Observer GetPropagateSelection(DependencyObject obj)
		{
			return (Observer) obj.GetValue(PropagateSelectionProperty);
		}

		public static void SetPropagateSelection(DependencyObject obj, Observer value)
		{
			obj.SetValue(PropagateSelectionProperty, value);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Direct casts: a missing part gives null, which later code checks, but a part of
			// another type throws InvalidCastException.
			_list = (FrameworkElement) GetTemplateChild("DesignTimeList");
			_border = (FrameworkElement) GetTemplateChild("DesignTimeListBorder");

			// Bindings on a previous template's hint are cleared before the field moves to the new
			// part, so the old element no longer tracks this control.
			if (_hint != null)
			{
				_hint.ClearValue(VisibilityProperty);
				_hint.ClearValue(TextBlock.TextProperty);
			}
			_hint = (TextBlock) GetTemplateChild("HintText");
			if (_hint != null)
			{
				_hint.SetBinding(VisibilityProperty, new Binding("SelectedValue")
															{
																Source = this,
																Converter = new NotVisibilityConverter()
															});
				_hint.SetBinding(TextBlock.TextProperty, new Binding("Hint") {Source = this});
			}
			UpdateDropDown();
		}

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);
			var comboBoxItem = element as ComboBoxItem;
			if (comboBoxItem != null)
			{
				SetPropagateSelection(comboBoxItem, new Observer());
			}
		}

		protected override void ClearContainerForItemOverride(DependencyObject element, object item)
		{
			base.ClearContainerForItemOverride(element, item);
			SetPropagateSelection(element, null);
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			if (_border != null)
			{
				// Keeps the design-time list border as wide as the combo box itself.
				_border.Width = arrangeBounds.Width;
			}
			return base.ArrangeOverride(arrangeBounds);
		}

		protected override void OnDropDownOpened(EventArgs e)
		{
			base.OnDropDownOpened(e);
			UpdateDropDown();
		}

		protected override void OnDropDownClosed(EventArgs e)
		{
			base.OnDropDownClosed(e);
			UpdateDropDown();
		}

		private static void IsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var combo = (CustomComboBox) d;
			combo.UpdateDropDown();
		}

		private static void PropagateSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var itemContainer = d as ComboBoxItem;
			var oldObserver = e.OldValue as Observer;
			var newObserver = e.NewValue as Observer;
			if (oldObserver != null)
			{
				oldObserver.Unbind();
			}
			// Only ComboBoxItem containers are bound; an observer attached to any other object
			// stays unbound.
			if (itemContainer != null && newObserver != null)
			{
				newObserver.Bind(itemContainer);
			}
		}

		private void UpdateDropDown()
		{
			if (_list != null)
			{
				// The list holds the template's one items host, so the drop-down opened by a click shows it too.
				_list.Visibility = IsOpen || IsDropDownOpen ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		private void CustomComboBoxLoaded(object sender, RoutedEventArgs e)
		{
			UpdateDropDown();
			// Setting a new observer replaces any earlier one, whose binding
			// PropagateSelectionChanged clears; items that are not DependencyObjects are skipped.
			foreach (var item in Items)
			{
				var element = item as DependencyObject;
				if (element != null)
				{
					SetPropagateSelection(element, new Observer());
				}
			}
		}

		/// <summary>
		/// A FrameworkElement so it can host a binding targeting IsSelectedProperty, relaying a
		/// ComboBoxItem's IsSelected to its parent.
		/// </summary>
		public class Observer : FrameworkElement
		{
			public static readonly DependencyProperty IsSelectedProperty =
				DependencyProperty.Register("IsSelected", typeof (bool), typeof (Observer),
					new PropertyMetadata(IsSelectedChanged));

			private ComboBoxItem _item;

			public bool IsSelected
			{
				get { return (bool) GetValue(IsSelectedProperty); }
				set { SetValue(IsSelectedProperty, value); }
			}

			public void Bind(ComboBoxItem item)
			{
				// Clears any earlier binding before targeting the new item, then checks the
				// current state at once so an already selected item is applied immediately.
				Unbind();
				_item = item;
				SetBinding(IsSelectedProperty, new Binding("IsSelected") {Source = _item});
				Update();
			}

			public void Unbind()
			{
				// Clearing resets IsSelected to false, which raises IsSelectedChanged but selects
				// nothing; _item keeps its reference.
				ClearValue(IsSelectedProperty);
			}

			private static void IsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
			{
				var notifier = (Observer) d;
				notifier.Update();
			}

			private void Update()
			{
				if (_item != null && IsSelected)
				{
					// Uses the item's logical Parent; an item whose parent is not a CustomComboBox
					// is left as is.
					var parent = _item.Parent as CustomComboBox;
					if (parent != null)
					{
						parent.SelectedItem = _item;
					}
				}
			}
		}
	}
}
