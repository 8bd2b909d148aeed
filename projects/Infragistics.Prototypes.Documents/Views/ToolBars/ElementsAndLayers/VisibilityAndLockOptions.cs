using System.Windows;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ElementsAndLayers
{
    /// <summary>
    /// Contains elements option which are shown in the layers panel - visibility and lock buttons.
    /// </summary>
    public class VisibilityAndLockOptions : System.Windows.Controls.Control
    {
        /// <summary>
        /// Identifies the
        ///  <see cref="ViewDesignerServices"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewDesignerServicesProperty =
            DependencyProperty.Register("ViewDesignerServices", typeof(ViewDesignerServices), typeof(VisibilityAndLockOptions), null);
        /// <summary>
        /// Identifies the <see cref="AncestorInvisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AncestorInvisibleProperty =
            DependencyProperty.Register("AncestorInvisible", typeof(bool), typeof(VisibilityAndLockOptions),
                                        new PropertyMetadata(UpdatePropertiesChanged));
        /// <summary>
        /// Identifies the <see cref="AncestorLocked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AncestorLockedProperty =
            DependencyProperty.Register("AncestorLocked", typeof(bool), typeof(VisibilityAndLockOptions),
                                        new PropertyMetadata(UpdatePropertiesChanged));
        /// <summary>
        /// Identifies the
        ///  <see cref="Locked"/>
        /// dependency property.
        /// </summary>
        public static readonly DependencyProperty LockedProperty =
            DependencyProperty.Register("Locked", typeof(bool), typeof(VisibilityAndLockOptions),
                                        new PropertyMetadata(UpdatePropertiesChanged));
        /// <summary>
        /// Identifies the <see cref="Visible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(VisibilityAndLockOptions),
                                        new PropertyMetadata(UpdatePropertiesChanged));

        /// <summary>
        /// Identifies the <see cref="Node"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NodeProperty =
            DependencyProperty.Register("Node", typeof(DataObjectTreeNode), typeof(VisibilityAndLockOptions), new PropertyMetadata(OnNodeUpdated));

        /// <summary>
        /// Identifies the <see cref="VisibilityButtonTooltip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibilityButtonTooltipProperty =
            DependencyProperty.Register("VisibilityButtonTooltip", typeof(string), typeof(VisibilityAndLockOptions), new PropertyMetadata("tst"));
        public string VisibilityButtonTooltip
        {
            get { return (string)GetValue(VisibilityButtonTooltipProperty); }
            set { SetValue(VisibilityButtonTooltipProperty, value); }
        }

        #region Members

        private Infragistics.Models.Data.DataObject _registeredModel;
        bool _isLoaded;
        #endregion Members

        #region Constructor

        /// <summary>
        /// Instantiates a new instance of the <see cref="VisibilityAndLockOptions"/> class
        /// with a default style key.
        /// </summary>
        public VisibilityAndLockOptions()
        {
            DefaultStyleKey = typeof(VisibilityAndLockOptions);
        }

        #endregion Constructor

        #region Properties
        /// <summary>
        /// Tree node whose model's visibility and lock state are edited by the buttons. Its model
        /// is observed only while the control is loaded.
        /// </summary>
        public DataObjectTreeNode Node
        {
            get { return (DataObjectTreeNode)GetValue(NodeProperty); }
            set { SetValue(NodeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the element is locked.
        /// </summary>
        public bool Locked
        {
            get { return (bool)GetValue(LockedProperty); }
            set { SetValue(LockedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether an element is visible in a configuration.
        /// </summary>
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether any of the element's ancestors are not visible.
        /// </summary>
        public bool AncestorInvisible
        {
            get { return (bool)GetValue(AncestorInvisibleProperty); }
            set { SetValue(AncestorInvisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether any of the element's ancestors are locked.
        /// </summary>
        public bool AncestorLocked
        {
            get { return (bool)GetValue(AncestorLockedProperty); }
            set { SetValue(AncestorLockedProperty, value); }
        }

        public ViewDesignerServices ViewDesignerServices
        {
            get { return (ViewDesignerServices)GetValue(ViewDesignerServicesProperty); }
            set { SetValue(ViewDesignerServicesProperty, value); }
        }
        #endregion Properties
        #region Template access properties

        /// <summary>
        /// Gets the visibility button from the template.
        /// </summary>
        private ToggleButton VisibilityButton
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the lock button from the template.
        /// </summary>
        private ToggleButton LockButton
        {
            get;
            set;
        }

        #endregion Template access properties

        /// <summary>
        /// Gets a value that indicates whether the element is visible and its parent has a fluid layout.
        /// </summary>
        private bool VisibleInsideBootstrap
        {
            // A visible element whose parent has a fluid layout cannot be hidden from the panel. A
            // hidden one can still be shown.
            get { return Node != null && BootstrapContainer.ParentHasFluidLayout(Node.Model) && Visible; }
        }

        #region methods
        /// <summary>
        /// Called when application of a template is requested.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The template can be applied more than once, so handlers are moved from the old parts
            // to the new ones.
            base.OnApplyTemplate();

            // Unhook the event handler on LockButton, if it exists.
            if (LockButton != null)
            {
                LockButton.Checked -= OnLockButtonCheckedChanged;
                LockButton.Unchecked -= OnLockButtonCheckedChanged;
            }

            // Now query the template for the new values.
            LockButton = GetTemplateChild("LockButton") as ToggleButton;

            // Update the LockButton with the new value, if it requires it.
            if (LockButton != null)
            {
                // IsChecked is synchronized before the handlers are attached, so the initial state
                // does not start a transaction.
                LockButton.IsChecked = Locked;

                LockButton.Checked += OnLockButtonCheckedChanged;
                LockButton.Unchecked += OnLockButtonCheckedChanged;
            }

            // Unhook the event handler on VisibilityButton, if it exists.
            if (VisibilityButton != null)
            {
                VisibilityButton.Checked -= OnVisibilityButtonCheckedChanged;
                VisibilityButton.Unchecked -= OnVisibilityButtonCheckedChanged;
            }

            // Now query the template for the new values.
            VisibilityButton = GetTemplateChild("VisibilityButton") as ToggleButton;

            // Update the VisibilityButton with the new value, if it requires it.
            if (VisibilityButton != null)
            {
                VisibilityButton.IsChecked = Visible;

                VisibilityButton.Checked += OnVisibilityButtonCheckedChanged;
                VisibilityButton.Unchecked += OnVisibilityButtonCheckedChanged;
            }

            // Removing before adding keeps a single subscription no matter how many times the
            // template is applied.
            Loaded -= OnLoaded;
            Loaded += OnLoaded;

            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;

            UpdateEnabled();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_registeredModel != null)
            {
                // always unregister 1st
                _registeredModel.PropertyChanged -= ModelPropertyChanged;
                _registeredModel.PropertyChanged += ModelPropertyChanged;
            }

            _isLoaded = true;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaching while unloaded means the model's event does not keep an unloaded control
            // reachable or updating.
            _isLoaded = false;

            if (_registeredModel != null)
            {
                _registeredModel.PropertyChanged -= ModelPropertyChanged;
            }
        }

        private static void OnNodeUpdated(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (VisibilityAndLockOptions)d;
            element.UpdateNode(e.OldValue as DataObjectTreeNode, e.NewValue as DataObjectTreeNode);
        }

        private void UpdateNode(DataObjectTreeNode oldValue, DataObjectTreeNode newValue)
        {
            // update internal state related to the node
            if (_registeredModel != null)
            {
                // The old model is always detached, even when the new node has no model.
                _registeredModel.PropertyChanged -= ModelPropertyChanged;
                _registeredModel = null;
            }

            if (newValue != null && newValue.Model != null)
            {
                _registeredModel = newValue.Model;

                // When not loaded, OnLoaded attaches the handler later instead.
                if (_isLoaded)
                {
                    _registeredModel.PropertyChanged += ModelPropertyChanged;
                }
            }

            UpdateEnabled();
        }

        private void ModelPropertyChanged(object sender, Infragistics.Models.Data.DataPropertyChangedEventArgs e)
        {
            UpdateEnabled();
        }

        private static void UpdatePropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (VisibilityAndLockOptions)d;
            element.UpdateCheckedAndEnabled();
        }

        private void UpdateEnabled()
        {
            if (Node != null && Node.Model != null)
            {
                // The whole control is disabled for model types that Features does not support.
                IsEnabled = Features.SupportsControl(Node.Model.GetDataType().FullName);
                
                if (LockButton != null)
                    LockButton.IsEnabled = !AncestorLocked;

                if (VisibilityButton != null)
                    VisibilityButton.IsEnabled = !AncestorInvisible && !VisibleInsideBootstrap;
            }

            // The ancestor message takes precedence over the fluid-layout message. The tooltip is
            // empty when neither applies. With no Node, VisibleInsideBootstrap is false.
            VisibilityButtonTooltip = AncestorInvisible
                ? SR.DisabledVisibility
                : VisibleInsideBootstrap
                    ? SR.DisabledVisibilityInsideBootstrap
                    : string.Empty;
        }

        private void UpdateCheckedAndEnabled()
        {
            // Nothing is synchronized until the template has supplied LockButton. OnApplyTemplate
            // performs the initial synchronization.
            if (LockButton == null)
                return;

            if (VisibilityButton != null)
            {
                VisibilityButton.IsEnabled = !AncestorInvisible;
                // Setting IsChecked raises Checked or Unchecked. The handlers compare against the
                // model, so this synchronization adds no undo entry.
                VisibilityButton.IsChecked = Visible;
            }

            if (LockButton != null)
            {
                LockButton.IsEnabled = !AncestorLocked;
                LockButton.IsChecked = Locked;
            }

            UpdateEnabled();
        }

        private void OnVisibilityButtonCheckedChanged(object sender, RoutedEventArgs e)
        {
            if (Node == null || ViewDesignerServices == null)
                return;

            var button = (ToggleButton)sender;

            var control = Node.Model as Infragistics.Prototypes.Model.Views.Control;
            // An indeterminate (null) IsChecked is ignored.
            if (control == null || button.IsChecked == null)
                return;

            bool visible = button.IsChecked.Value;
            // A transaction is opened only when the value really changes. Otherwise, synchronizing
            // from the model would record empty undo steps.
            if (control.IsVisible != visible)
            {
                ViewDesignerServices.ExecuteInsideTransaction("controlVisibility", () => control.IsVisible = visible);
            }
        }

        private void OnLockButtonCheckedChanged(object sender, RoutedEventArgs e)
        {
            if (Node == null || ViewDesignerServices == null)
                return;

            var button = (ToggleButton)sender;

            var control = Node.Model as Infragistics.Prototypes.Model.Views.Control;
            if (control == null || button.IsChecked == null)
                return;

            bool locked = button.IsChecked.Value;
            // The lock state is read through TreeServices rather than from the control, and a
            // transaction is opened only on a real change.
            if (ViewDesignerServices.TreeServices.IsLocked(control) != locked)
                ViewDesignerServices.ExecuteInsideTransaction(locked ? SR.TransactionLockElement : SR.TransactionUnlockElement,
                                                              () => ViewDesignerServices.TreeServices.SetLocked(control, locked));
        }
        #endregion methods
    }
}
