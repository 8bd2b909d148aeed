/*
 * Holds a group of property editors in Properties and a second set in SecondaryLevelProperties,
 * which is shown in a popup. When the template is applied, the control finds the ExpansionButton
 * and SecondLevelPopup parts. The button is visible only while the secondary collection has items,
 * and clicking it opens or closes the popup beside the button. Changes to the secondary collection
 * reach UpdateSecondaryGroupsButton through its property-changed callback. ClearItems empties
 * Properties and repeats the clear in any nested group panels.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class PropertyGroupPanel : PropertyEditorControl
    {
        public static readonly DependencyProperty PropertiesPanelTemplateProperty = 
            DependencyProperty.Register("PropertiesPanelTemplate", typeof(ItemsPanelTemplate), typeof(PropertyGroupPanel), null);

        public static readonly DependencyProperty PropertiesProperty = 
            DependencyProperty.Register("Properties", typeof(ObservableCollection<FrameworkElement>), typeof(PropertyGroupPanel), null);

        /// <summary>
        /// The change callback moves the CollectionChanged subscription from the old collection to
        /// the new one, so button visibility follows whichever collection is current.
        /// </summary>
        public static readonly DependencyProperty SecondaryLevelPropertiesProperty = 
            DependencyProperty.Register("SecondaryLevelProperties", typeof(ObservableCollection<FrameworkElement>), typeof(PropertyGroupPanel), new PropertyMetadata(OnSecondaryLevelPropertiesChanged));

        public static readonly DependencyProperty TipsProperty = 
            DependencyProperty.Register("Tips", typeof(String), typeof(PropertyGroupPanel), new PropertyMetadata(null));

        public static readonly DependencyProperty TipsStyleProperty = 
            DependencyProperty.Register("TipsStyle", typeof(Style), typeof(PropertyGroupPanel), null);

        /// <summary>
        /// Template parts stay null until OnApplyTemplate runs, and also when the template lacks a
        /// part or it has another type.
        /// </summary>
        private Button _expansionButton;
        private Popup _secondLevelPopup;

        public PropertyGroupPanel()

            : base(null)
        {
            if (Properties == null)
            {
                Properties = new ObservableCollection<FrameworkElement>();
            }
            if (SecondaryLevelProperties == null)
            {
                SecondaryLevelProperties = new ObservableCollection<FrameworkElement>();
            }
            // Makes the control pick its default style by this type.
            this.DefaultStyleKey = typeof(PropertyGroupPanel);
        }

        public Style TipsStyle
        {
            get { return (Style)GetValue(TipsStyleProperty); }
            set { SetValue(TipsStyleProperty, value); }
        }

        public ObservableCollection<FrameworkElement> SecondaryLevelProperties
        {
            get
            {
                // The getter never returns null: on first read it stores a new empty collection
                // through SetValue, which also fires OnSecondaryLevelPropertiesChanged and
                // subscribes to that collection.
                if (GetValue(SecondaryLevelPropertiesProperty) == null)
                {
                    SetValue(SecondaryLevelPropertiesProperty, new ObservableCollection<FrameworkElement>());
                }
                return (ObservableCollection<FrameworkElement>)GetValue(SecondaryLevelPropertiesProperty);
            }
            set { SetValue(SecondaryLevelPropertiesProperty, value); }
        }

        public ItemsPanelTemplate PropertiesPanelTemplate
        {
            get { return (ItemsPanelTemplate)GetValue(PropertiesPanelTemplateProperty); }
            set { SetValue(PropertiesPanelTemplateProperty, value); }
        }

        public Int32 CategoryIndex { get; set; }

        public ObservableCollection<FrameworkElement> Properties
        {
            get
            {
                // Lazy creation as for the secondary list, but with no change callback, so the
                // CollectionChanged subscription is made only in the setter.
                if (GetValue(PropertiesProperty) == null)
                {
                    SetValue(PropertiesProperty, new ObservableCollection<FrameworkElement>());
                }
                return (ObservableCollection<FrameworkElement>)GetValue(PropertiesProperty);
            }
            set
            {
                SetValue(PropertiesProperty, value);
                // Each set attaches the handler to the stored collection, so later adds and
                // removes re-run the button visibility check.
                Properties.CollectionChanged += new NotifyCollectionChangedEventHandler(Properties_CollectionChanged);
                UpdateSecondaryGroupsButton();
            }
        }

        public String Tips
        {
            get { return (String)GetValue(TipsProperty); }
            set { SetValue(TipsProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this._expansionButton = GetTemplateChild("ExpansionButton") as Button;
            this._secondLevelPopup = GetTemplateChild("SecondLevelPopup") as Popup;
            if (this._expansionButton != null)
            {
                this._expansionButton.Click += new RoutedEventHandler(ExpansionButton_Click);
            }
            // Collection changes made before the template existed found no button, so visibility
            // is set again once the parts are known.
            UpdateSecondaryGroupsButton();
        }

        public override Type GetControlExpectedType()
        {
            return typeof(Object);
        }

        /// <summary>
        /// Clears only this panel's Properties. Among the secondary items, only nested
        /// PropertyGroupPanel instances are cleared, recursively. Other elements, and the secondary
        /// collection itself, are left as they are.
        /// </summary>
        internal void ClearItems()
        {
            this.Properties.Clear();
            for (Int32 i = 0; i < SecondaryLevelProperties.Count; i++)
            {
                PropertyGroupPanel secondaryProperty = SecondaryLevelProperties[i] as PropertyGroupPanel;
                if (secondaryProperty != null)
                {
                    secondaryProperty.ClearItems();
                }
            }
        }

        /// <summary>
        /// Left empty: the group attaches no editing events of its own.
        /// </summary>
        protected override void ConfigureEditEvents()
        {
        }

        private void Properties_CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSecondaryGroupsButton();
        }

        private static void OnSecondaryLevelPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast holds because the property is registered with PropertyGroupPanel as its
            // owner.
            PropertyGroupPanel panel = (PropertyGroupPanel)d;
            ObservableCollection<FrameworkElement> oldValue = e.OldValue as ObservableCollection<FrameworkElement>;
            ObservableCollection<FrameworkElement> newValue = e.NewValue as ObservableCollection<FrameworkElement>;
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= panel.Properties_CollectionChanged;
            }
            // When the collection is set to null, the old handler is removed and the button is
            // left as it was.
            if (newValue != null)
            {
                newValue.CollectionChanged += panel.Properties_CollectionChanged;
                panel.UpdateSecondaryGroupsButton();
            }
        }

        private void UpdateSecondaryGroupsButton()
        {
            if (this._expansionButton != null)
            {
                // Example: a count of 0 collapses the button and a count of 3 shows it. Before the
                // template is applied, nothing is changed.
                this._expansionButton.Visibility =
                    this.SecondaryLevelProperties.Count > 0
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        private void ExpansionButton_Click(Object sender, RoutedEventArgs e)
        {
            // Both points are measured relative to this panel. The vertical offset lines up the
            // popup's top with the button's top, and the horizontal offset puts it at the button's
            // right edge. Example: button at (40,120), popup at (0,100), width 20 gives
            // VerticalOffset 20 and HorizontalOffset 60.
            Point buttonPoint =
                this._expansionButton.TransformToVisual(this).Transform(new Point());
            Point popupPoint =
                this._secondLevelPopup.TransformToVisual(this).Transform(new Point());
            this._secondLevelPopup.VerticalOffset =
                buttonPoint.Y - popupPoint.Y;
            this._secondLevelPopup.HorizontalOffset =
                buttonPoint.X + this._expansionButton.ActualWidth;
            // Toggling means a second click closes the popup.
            this._secondLevelPopup.IsOpen =
                !this._secondLevelPopup.IsOpen;
        }
    }
}
