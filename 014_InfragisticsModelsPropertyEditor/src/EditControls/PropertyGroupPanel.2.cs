/*
 * Hosts a group of property editors in a templated control. Properties holds the primary editors,
 * and SecondaryLevelProperties holds further elements shown in a popup that an expansion button
 * opens. Both collections are created on first read, so neither getter returns null. Applying the
 * template, replacing either collection, or changing the secondary one runs
 * UpdateSecondaryGroupsButton, which shows the button only while secondary items exist. Clicking
 * the button places the popup beside it and toggles it, and ClearItems empties the primary editors
 * here and in nested group panels.
 */
#region Using directives

using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models.PropertyEditor.EditControls;

#endregion

namespace Infragistics.Models.PropertyEditor.EditControls
{
   public class PropertyGroupPanel : PropertyEditorControl
   {
      #region Constructor

      /// <summary>
      /// Passes null to the base constructor. Reading each collection below creates it through its
      /// getter, and creating the secondary one fires OnSecondaryLevelPropertiesChanged, which
      /// hooks its CollectionChanged.
      /// </summary>
      public PropertyGroupPanel()
         : base(null)
      {
         if (this.Properties == null)
            this.Properties = new ObservableCollection<FrameworkElement>();
         if (this.SecondaryLevelProperties == null)
            this.SecondaryLevelProperties = new ObservableCollection<FrameworkElement>();

         // Makes the control look up its default style under this type instead of a base type's
         // key.
         this.DefaultStyleKey = typeof(PropertyGroupPanel);
      }

      #endregion

      #region Overrides

      /// <summary>
      /// Returns object, so the panel reports no specific value type to edit.
      /// </summary>
      public override System.Type GetControlExpectedType()
      {
         return typeof(object);
      }

      public override void OnApplyTemplate()
      {
         base.OnApplyTemplate();

         // Template parts are found by name. If the template lacks one, the field stays null, and
         // a missing button just skips the click hook and the visibility update.
         this._expansionButton = this.GetTemplateChild("ExpansionButton") as Button;
         this._secondLevelPopup = this.GetTemplateChild("SecondLevelPopup") as System.Windows.Controls.Primitives.Popup;

         if (this._expansionButton != null)
         {
            this._expansionButton.Click += ExpansionButton_Click;
         }

         // Runs once the button has been found; refreshes before this point had no button and did
         // nothing.
         this.UpdateSecondaryGroupsButton();
      }

      /// <summary>
      /// Left empty, so the panel attaches no edit events of its own.
      /// </summary>
      protected override void ConfigureEditEvents()
      {
      }

      #endregion

      #region Members

      /// <summary>
      /// Template parts, null until OnApplyTemplate runs or when the template does not supply them.
      /// </summary>
      private Button _expansionButton;
      private System.Windows.Controls.Primitives.Popup _secondLevelPopup;

      #endregion

      #region Properties

      #region PropertiesPanelTemplateProperty

      public static readonly DependencyProperty PropertiesPanelTemplateProperty =
          DependencyProperty.Register("PropertiesPanelTemplate", typeof(ItemsPanelTemplate), typeof(PropertyGroupPanel), null);

      public ItemsPanelTemplate PropertiesPanelTemplate
      {
         get { return (ItemsPanelTemplate)this.GetValue(PropertiesPanelTemplateProperty); }
         set { this.SetValue(PropertiesPanelTemplateProperty, value); }
      }

      #endregion

      #region PropertiesProperty

      public static readonly DependencyProperty PropertiesProperty =
          DependencyProperty.Register("Properties", typeof(ObservableCollection<FrameworkElement>), typeof(PropertyGroupPanel), null);

      /// <summary>
      /// Gets or sets the collection of FrameElements that should be shown in the category panel
      /// </summary>
      public ObservableCollection<FrameworkElement> Properties
      {
         get
         {
            // Stores an empty collection on first read. This goes through SetValue directly, so
            // the CollectionChanged handler that the setter adds is not attached.
            if (this.GetValue(PropertiesProperty) == null)
               this.SetValue(PropertiesProperty, new ObservableCollection<FrameworkElement>());

            return (ObservableCollection<FrameworkElement>)this.GetValue(PropertiesProperty);
         }
         set
         {
            this.SetValue(PropertiesProperty, value);
            // Reads back through the getter, so a null value is replaced by a new empty collection
            // before the handler is attached.
            this.Properties.CollectionChanged += new NotifyCollectionChangedEventHandler(Properties_CollectionChanged);
            this.UpdateSecondaryGroupsButton();
         }
      }

      #endregion

      #region SecondaryLevelPropertiesProperty

      /// <summary>
      /// The change callback moves the CollectionChanged subscription from the old collection to
      /// the new one.
      /// </summary>
      public static readonly DependencyProperty SecondaryLevelPropertiesProperty =
          DependencyProperty.Register("SecondaryLevelProperties", typeof(ObservableCollection<FrameworkElement>), typeof(PropertyGroupPanel), new PropertyMetadata(OnSecondaryLevelPropertiesChanged));

      /// <summary>
      /// Gets or sets the collection of FrameElements that should be shown in a separate dropdown
      /// </summary>
      public ObservableCollection<FrameworkElement> SecondaryLevelProperties
      {
         get
         {
            // The collection created here goes through SetValue, so the change callback hooks it
            // like any assigned collection.
            if (this.GetValue(SecondaryLevelPropertiesProperty) == null)
               this.SetValue(SecondaryLevelPropertiesProperty, new ObservableCollection<FrameworkElement>());

            return (ObservableCollection<FrameworkElement>)this.GetValue(SecondaryLevelPropertiesProperty);
         }
         set
         {
            this.SetValue(SecondaryLevelPropertiesProperty, value);
         }
      }

      #endregion

      #region CategoryIndex

      public int CategoryIndex { get; set; }

      #endregion

      #endregion

      #region Methods

      #region EventHandlers

      /// <summary>
      /// Shared by both collections, so any add, remove or reset refreshes the expansion button.
      /// </summary>
      private void Properties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         this.UpdateSecondaryGroupsButton();
      }

      private static void OnSecondaryLevelPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         var panel = (PropertyGroupPanel)d;
         var oldValue = e.OldValue as ObservableCollection<FrameworkElement>;
         var newValue = e.NewValue as ObservableCollection<FrameworkElement>;
         if (oldValue != null)
            oldValue.CollectionChanged -= panel.Properties_CollectionChanged;
         // A null new value skips the refresh, and the next read of the getter creates a fresh
         // collection.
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
            // Visibility follows SecondaryLevelProperties, whose changes also trigger this
            // refresh.
            this._expansionButton.Visibility = this.SecondaryLevelProperties.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
         }
      }

      private void ExpansionButton_Click(object sender, RoutedEventArgs e)
      {
         // Both points are in the panel's coordinates. For example, with the button's top-left at
         // (120, 40), a width of 20 and the popup at (0, 10), VerticalOffset is 30, which lines
         // the popup's top up with the button, and HorizontalOffset is 140, the button's right
         // edge.
         var buttonTransform = this._expansionButton.TransformToVisual(this);
         var buttonPoint = buttonTransform.Transform(new Point());

         var popupTransform = this._secondLevelPopup.TransformToVisual(this);
         var popupPoint = popupTransform.Transform(new Point());

         this._secondLevelPopup.VerticalOffset = buttonPoint.Y - popupPoint.Y;
         this._secondLevelPopup.HorizontalOffset = buttonPoint.X + this._expansionButton.ActualWidth;

         // Toggles the popup, so a second click closes one that is still open.
         this._secondLevelPopup.IsOpen = !this._secondLevelPopup.IsOpen;
      }

      #endregion

      /// <summary>
      /// Clears Properties here and, recursively, in any nested group panels among the secondary
      /// items. The secondary collection itself and its non-panel elements stay as they are.
      /// </summary>
      internal void ClearItems()
      {
         this.Properties.Clear();

         for (int i = 0; i < this.SecondaryLevelProperties.Count; i++)
         {
            var group = this.SecondaryLevelProperties[i] as PropertyGroupPanel;
            if (group != null)
               group.ClearItems();
         }
      }

      #endregion
   }
}
