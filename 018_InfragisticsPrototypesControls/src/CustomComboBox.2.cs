using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Combo box that shows a hint text while nothing is selected and whose drop-down
    /// can be opened through the <see cref="IsOpen"/> property.
    /// The selection state of the item containers is propagated back to the combo box.
    /// </summary>
    public class CustomComboBox : ComboBox
    {
        /// <summary>
        /// The dependency property that allows the selection to be observed by the styles.
        /// </summary>
        public static readonly DependencyProperty PropagateSelectionProperty = DependencyProperty.RegisterAttached(
            "PropagateSelection", typeof(Observer), typeof(CustomComboBox), new PropertyMetadata(PropagateSelectionChanged));

        /// <summary>
        /// The dependency property to set the hint text.
        /// </summary>
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register(
            "Hint", typeof(string), typeof(CustomComboBox), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The dependency property to open the drop-down.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =  DependencyProperty.Register(
            "IsOpen", typeof(bool), typeof(CustomComboBox), new PropertyMetadata(false, IsOpenChanged));

        private FrameworkElement _list;
        private FrameworkElement _border;
        private TextBlock _hint;
        private bool _loaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomComboBox"/> class.
        /// </summary>
        public CustomComboBox()
        {
            Loaded += CustomComboBoxLoaded;
            Unloaded += CustomComboBoxUnloaded;
        }

        /// <summary>
        /// Gets or sets if the drop down list is open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return (bool)GetValue(IsOpenProperty);
            }
            set
            {
                SetValue(IsOpenProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the hint text.
        /// </summary>
        public string Hint
        {
            get
            {
                return (string)GetValue(HintProperty);
            }
            set
            {
                SetValue(HintProperty, value);
            }
        }

        /// <summary>
        /// Возвращает или задает признак работы режима дизайнера.
        /// </summary>
        /// <value>Значение <c>true</c> если режим дизайнера запущен.</value>
        public bool IsDesignMode { get; set; }

        /// <summary>
        /// Gets the value of the dependency property.
        /// </summary>
        /// <param name="obj">object owning the property.</param>
        /// <returns>value stored in the property.</returns>
        public static Observer GetPropagateSelection(DependencyObject obj)
        {
            return (Observer)obj.GetValue(PropagateSelectionProperty);
        }

        /// <summary>
        /// Sets the value of the dependency property.
        /// </summary>
        /// <param name="obj">owning object.</param>
        /// <param name="value">value to be stored.</param>
        public static void SetPropagateSelection(DependencyObject obj, Observer value)
        {
            obj.SetValue(PropagateSelectionProperty, value);
        }

        /// <summary>
        /// Finds the required parts.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Either part may be missing (null); a part of another type makes the cast throw.
            _list = (FrameworkElement)GetTemplateChild("DesignTimeList");
            _border = (FrameworkElement)GetTemplateChild("DesignTimeListBorder");
            // Bindings on the hint element from the previous template are cleared before the new
            // one is taken.
            if (_hint != null)
            {
                _hint.ClearValue(VisibilityProperty);
                _hint.ClearValue(TextBlock.TextProperty);
            }
            _hint = (TextBlock)GetTemplateChild("HintText");
            if (_hint != null)
            {
                // Hint visibility follows SelectedValue through NotVisibilityConverter; the text
                // follows Hint.
                _hint.SetBinding(VisibilityProperty, new Binding("SelectedValue")
                {
                    Source = this,
                    Converter = new NotVisibilityConverter()
                });
                _hint.SetBinding(TextBlock.TextProperty, new Binding("Hint")
                {
                    Source = this
                });
            }
            UpdateDropDown();
        }

        /// <summary>
        /// Prepares the container.
        /// </summary>
        /// <param name="element">container.</param>
        /// <param name="item">item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var elem = element as ComboBoxItem;
            if (elem != null)
            {
                SetPropagateSelection(elem, new Observer());
            }
        }

        /// <summary>
        /// Clears the container.
        /// </summary>
        /// <param name="element"> The conainer.</param>
        /// <param name="item">The item.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            SetPropagateSelection(element, null);
        }

        /// <summary>
        /// Arranges the panel in design time.
        /// </summary>
        /// <param name="arrangeBounds">Container size.</param>
        /// <returns>Arranged size.</returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Keeps the design-time list border exactly as wide as the combo box on each arrange.
            if (_border != null)
            {
                _border.Width = arrangeBounds.Width;
            }
            return base.ArrangeOverride(arrangeBounds);
        }

        private static void IsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CustomComboBox)d).UpdateDropDown();
        }

        /// <summary>
        /// Setting null (as ClearContainerForItemOverride does) only unbinds the old observer. A
        /// new observer binds only when the target is a ComboBoxItem.
        /// </summary>
        private static void PropagateSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as ComboBoxItem;
            var observer0 = e.OldValue as Observer;
            var observer1 = e.NewValue as Observer;
            if (observer0 != null)
            {
                observer0.Unbind();
            }
            if (item != null && observer1 != null)
            {
                observer1.Bind(item);
            }
        }

        /// <summary>
        /// In design mode the template's DesignTimeList is shown or hidden instead of the real
        /// drop-down. At run time the value is pushed only while loaded; CustomComboBoxLoaded
        /// re-applies it. The push goes one way: the user closing the list does not reset IsOpen.
        /// </summary>
        private void UpdateDropDown()
        {
            if (IsDesignMode)
            {
                if (_list != null)
                {
                    _list.Visibility = IsOpen ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            else if (_loaded)
            {
                IsDropDownOpen = IsOpen;
            }
        }

        private void CustomComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
            UpdateDropDown();
            // Every DependencyObject in Items gets a fresh observer on each Loaded; the callback
            // unbinds the previous one and binds only ComboBoxItems.
            foreach (object item in Items)
            {
                var element = item as DependencyObject;
                if (element != null)
                {
                    SetPropagateSelection(element, new Observer());
                }
            }
        }

        private void CustomComboBoxUnloaded(object sender, RoutedEventArgs e)
        {
            _loaded = false;
        }

        /// <summary>
        /// A mediator to allow selection to be observed.
        /// </summary>
        public class Observer : FrameworkElement
        {
            /// <summary>
            /// Dependency property to observe a isSelected property in the selection container.
            /// </summary>
            public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
                "IsSelected", typeof(bool), typeof(Observer), new PropertyMetadata(IsSelectedChanged));

            private ComboBoxItem _item;

            /// <summary>
            /// Gets or sets the selection state.
            /// </summary>
            public bool IsSelected
            {
                get
                {
                    return (bool)GetValue(IsSelectedProperty);
                }
                set
                {
                    SetValue(IsSelectedProperty, value);
                }
            }

            /// <summary>
            /// Binds the observer.
            /// </summary>
            /// <param name="item">The item to observe.</param>
            public void Bind(ComboBoxItem item)
            {
                // Unbinding first keeps an observer tied to at most one binding. Unbind keeps
                // _item, but the cleared IsSelected falls back to false, so Update does nothing.
                Unbind();
                _item = item;
                SetBinding(IsSelectedProperty, new Binding("IsSelected")
                    {
                        Source = _item
                    });
                Update();
            }

            /// <summary>
            /// Unbinds the observer.
            /// </summary>
            public void Unbind()
            {
                ClearValue(IsSelectedProperty);
            }

            private static void IsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                ((Observer)d).Update();
            }

            /// <summary>
            /// Only the transition to selected is acted on, and only when the item's Parent is a
            /// CustomComboBox; deselecting an item changes nothing here.
            /// </summary>
            private void Update()
            {
                if (_item != null && IsSelected)
                {
                    var combo = _item.Parent as CustomComboBox;
                    if (combo != null)
                    {
                        combo.SelectedItem = _item;
                    }
                }
            }
        }
    }
}
