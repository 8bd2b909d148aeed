using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    /// <summary>
    /// Represents a composite control defining the initial presentation of object visibility and lock options. 
    /// </summary>
    public class VisibilityAndLockOptions : Control
    {
        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets the node associated with the owner model item.
        /// </summary>
        public DataObjectTreeNode Node
        {
            get
            {
                return (DataObjectTreeNode)this.DataContext;
            }
        }

        /// <summary>
        /// Identifies the Locked property.
        /// </summary>
        public static readonly DependencyProperty LockedProperty = DependencyProperty.Register("Locked", typeof(bool), typeof(VisibilityAndLockOptions), new PropertyMetadata(UpdatePropertiesChanged));

        /// <summary>
        /// Gets/sets the value which determines if the item is locked.
        /// </summary>
        public bool Locked
        {
            get { return (bool)this.GetValue(VisibilityAndLockOptions.LockedProperty); }
            set { this.SetValue(VisibilityAndLockOptions.LockedProperty, value); }
        }

        /// <summary>
        /// Identifies the Visible property.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(VisibilityAndLockOptions), new PropertyMetadata(UpdatePropertiesChanged));

        /// <summary>
        /// Gets/sets the value which determines if the item is visible.
        /// </summary>
        public bool Visible
        {
            get { return (bool)this.GetValue(VisibilityAndLockOptions.VisibleProperty); }
            set { this.SetValue(VisibilityAndLockOptions.VisibleProperty, value); }
        }

        /// <summary>
        /// Identifies the AncestorInvisible property.
        /// </summary>
        public static readonly DependencyProperty AncestorInvisibleProperty = DependencyProperty.Register("AncestorInvisible", typeof(bool), typeof(VisibilityAndLockOptions), new PropertyMetadata(UpdatePropertiesChanged));

        /// <summary>
        /// Gets/sets the value which determines if some of the parents of the item is invisible.
        /// </summary>
        public bool AncestorInvisible
        {
            get { return (bool)this.GetValue(VisibilityAndLockOptions.AncestorInvisibleProperty); }
            set { this.SetValue(VisibilityAndLockOptions.AncestorInvisibleProperty, value); }
        }

        /// <summary>
        /// Identifies the AncestorLocked property.
        /// </summary>
        public static readonly DependencyProperty AncestorLockedProperty = DependencyProperty.Register("AncestorLocked", typeof(bool), typeof(VisibilityAndLockOptions), new PropertyMetadata(UpdatePropertiesChanged));

        /// <summary>
        /// Gets/sets the value which determines if some of the parents of the item is locked.
        /// </summary>
        public bool AncestorLocked
        {
            get { return (bool)this.GetValue(VisibilityAndLockOptions.AncestorLockedProperty); }
            set { this.SetValue(VisibilityAndLockOptions.AncestorLockedProperty, value); }
        }

        /// <summary>
        /// Identifies the ViewDesignerServices property.
        /// </summary>
        public static readonly DependencyProperty ViewDesignerServicesProperty = DependencyProperty.Register("ViewDesignerServices", typeof(ViewDesignerServices), typeof(VisibilityAndLockOptions), null);

        /// <summary>
        /// Gets/sets the ViewDesignerServices instance to use for interaction with this data object.
        /// </summary>
        public ViewDesignerServices ViewDesignerServices
        {
            get
            {
                return (ViewDesignerServices)this.GetValue(ViewDesignerServicesProperty);
            }
            set
            {
                this.SetValue(ViewDesignerServicesProperty, value);
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Gets or sets the control which displays visibility information.
        /// </summary>
        private ToggleButton VisibilityButton { get; set; }

        /// <summary>
        /// Gets or sets the control which displays lock information.
        /// </summary>
        private ToggleButton LockButton { get; set; }

        #endregion

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="VisibilityAndLockOptions"/> class.
        /// </summary>
        public VisibilityAndLockOptions()
        {            
            this.DefaultStyleKey = typeof(VisibilityAndLockOptions);
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Invoked when a dependency property has changed.
        /// </summary>
        /// <param name="obj">A reference to the parent object.</param>
        /// <param name="args">An argument containing the information regarding the dependency property that is being changed.</param>
        public static void UpdatePropertiesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            VisibilityAndLockOptions instance =
                (VisibilityAndLockOptions)obj;
            instance.UpdateImagesVisibility();
        }

        /// <summary>
        /// Handles the template application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.LockButton = this.GetTemplateChild("LockButton") as ToggleButton;
            if (this.LockButton != null)
            {
                // Three-state lock button: null means locked only through an ancestor, so the item
                // itself is unlocked but shown as indeterminate.
                this.LockButton.IsChecked = (this.AncestorLocked && !this.Locked) ? (bool?)null : this.Locked;
                this.LockButton.Checked += this.OnLockButtonCheckedChanged;
                this.LockButton.Unchecked += this.OnLockButtonCheckedChanged;

            }

            this.VisibilityButton = this.GetTemplateChild("VisibilityButton") as ToggleButton;
            if (this.VisibilityButton != null)
            {
                // Three-state visibility button: null means the item is visible but hidden by an
                // ancestor.
                this.VisibilityButton.IsChecked = (this.AncestorInvisible && this.Visible) ? (bool?)null : this.Visible;
                this.VisibilityButton.Checked += this.OnVisibilityButtonCheckedChanged;
                this.VisibilityButton.Unchecked += this.OnVisibilityButtonCheckedChanged;

            }

            // Assumes DataContext is a DataObjectTreeNode with a model by the time the template is
            // applied; the Node getter casts directly and throws on other types.
            this.IsEnabled = Features.SupportsControl(this.Node.Model.GetDataType().FullName);
        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Updates the images visibility.
        /// </summary>
        private void UpdateImagesVisibility()
        {
            // Buttons exist only after the template is applied; property changes before that are
            // ignored, and OnApplyTemplate sets the initial states instead.
            if (this.LockButton == null)
                return;
            if (this.VisibilityButton != null)
                this.VisibilityButton.IsChecked = (this.AncestorInvisible && this.Visible) ? (bool?)null : this.Visible;

            if (this.LockButton != null)
                this.LockButton.IsChecked = (this.AncestorLocked && !this.Locked) ? (bool?)null : this.Locked;
        }

        /// <summary>
        /// Called when the IsChecked property of the visibility button is changed.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void OnVisibilityButtonCheckedChanged(object sender, RoutedEventArgs e)
        {
            if (this.Node == null || this.ViewDesignerServices == null)
                return;

            ToggleButton button = (ToggleButton)sender;
            Model.Views.Control control = this.Node.Model as Model.Views.Control;

            // A null IsChecked is the indeterminate state set from the ancestor flags and never
            // writes to the model, so refreshing the button does not turn into an edit.
            if (control == null || button.IsChecked == null)
                return;

            bool visible = button.IsChecked.Value;
            // Checked and Unchecked also fire when UpdateImagesVisibility sets IsChecked from the
            // model; the equality check keeps those echoes from opening a transaction.
            if (control.IsVisible != visible)
                this.ViewDesignerServices.ExecuteInsideTransaction("controlVisibility", () => control.IsVisible = visible);
        }

        /// <summary>
        /// Called when the IsChecked property of the lock button is changed.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void OnLockButtonCheckedChanged(object sender, RoutedEventArgs e)
        {
            if (this.Node == null || this.ViewDesignerServices == null)
                return;

            ToggleButton button = (ToggleButton)sender;
            Model.Views.Control control = this.Node.Model as Model.Views.Control;

            if (control == null || button.IsChecked == null)
                return;

            bool locked = button.IsChecked.Value;
            // Lock state is read through TreeServices and compared first, so a button refresh that
            // matches the current lock opens no undoable transaction.
            if (this.ViewDesignerServices.TreeServices.IsLocked(control) == locked)
                return;

            // The transaction name follows the direction, so undo lists show lock or unlock.
            this.ViewDesignerServices.ExecuteInsideTransaction(locked ? SR.TransactionLockElement : SR.TransactionUnlockElement, () =>
            { this.ViewDesignerServices.TreeServices.SetLocked(control, locked); });
        }

        #endregion //Private Methods

        #endregion //Methods
    }
}
