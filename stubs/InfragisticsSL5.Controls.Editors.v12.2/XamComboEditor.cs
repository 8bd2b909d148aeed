// Stand-in for the vendor's XamComboEditor on WPF's ComboBox: items, selection, custom values.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Editors
{
	public enum CustomValueEnteredActions { Ignore, Add, Allow }

	public class ComboEditorItem
	{
		public ComboEditorItem(object data)
		{
			Data = data;
		}

		public object Data { get; private set; }

		public bool IsSelected { get; set; }
	}

	public class ComboEditorItemControl : ComboBoxItem
	{
	}

	public class ComboItemAddingEventArgs<T> : CancelEventArgs
	{
		public T Item { get; set; }
	}

	public abstract class ComboEditorBase<T, TControl> : ComboBox where TControl : FrameworkElement
	{
		public static readonly DependencyProperty EmptyTextProperty = DependencyProperty.Register(
			"EmptyText", typeof(string), typeof(ComboEditorBase<T, TControl>), new PropertyMetadata(null));

		public static readonly DependencyProperty AutoCompleteProperty = DependencyProperty.Register(
			"AutoComplete", typeof(bool), typeof(ComboEditorBase<T, TControl>), new PropertyMetadata(false));

		public static readonly DependencyProperty AutoCompleteDelayProperty = DependencyProperty.Register(
			"AutoCompleteDelay", typeof(int), typeof(ComboEditorBase<T, TControl>), new PropertyMetadata(0));

		public static readonly DependencyProperty CustomValueEnteredActionProperty = DependencyProperty.Register(
			"CustomValueEnteredAction", typeof(CustomValueEnteredActions), typeof(ComboEditorBase<T, TControl>),
			new PropertyMetadata(CustomValueEnteredActions.Ignore, (d, e) => ((ComboBox)d).IsEditable = (CustomValueEnteredActions)e.NewValue != CustomValueEnteredActions.Ignore));

		public string EmptyText
		{
			get { return (string)GetValue(EmptyTextProperty); }
			set { SetValue(EmptyTextProperty, value); }
		}

		public bool AutoComplete
		{
			get { return (bool)GetValue(AutoCompleteProperty); }
			set { SetValue(AutoCompleteProperty, value); }
		}

		public int AutoCompleteDelay
		{
			get { return (int)GetValue(AutoCompleteDelayProperty); }
			set { SetValue(AutoCompleteDelayProperty, value); }
		}

		public CustomValueEnteredActions CustomValueEnteredAction
		{
			get { return (CustomValueEnteredActions)GetValue(CustomValueEnteredActionProperty); }
			set { SetValue(CustomValueEnteredActionProperty, value); }
		}

		public event EventHandler<ComboItemAddingEventArgs<T>> ItemAdding;

		protected override DependencyObject GetContainerForItemOverride()
		{
			return Activator.CreateInstance<TControl>();
		}

		/// <summary>Enter on text that matches no item adds it when custom values are to be added.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Key != Key.Enter || !IsEditable || string.IsNullOrEmpty(Text) || SelectedItem != null
				|| CustomValueEnteredAction != CustomValueEnteredActions.Add)
				return;

			var args = new ComboItemAddingEventArgs<T> { Item = CreateItem(Text) };
			var handler = ItemAdding;
			if (handler != null)
				handler(this, args);
			var list = ItemsSource as IList;
			if (!args.Cancel && list != null && !list.IsReadOnly && !list.IsFixedSize)
			{
				list.Add(Text);
				SelectedItem = Text;
			}
		}

		protected abstract T CreateItem(object data);
	}

	public class XamComboEditor : ComboEditorBase<ComboEditorItem, ComboEditorItemControl>
	{
		// Its template (themes/generic.xaml) holds the layout the callers walk, not WPF's ComboBox one.
		static XamComboEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamComboEditor), new FrameworkPropertyMetadata(typeof(XamComboEditor)));
		}

		protected override ComboEditorItem CreateItem(object data)
		{
			return new ComboEditorItem(data);
		}
	}
}
