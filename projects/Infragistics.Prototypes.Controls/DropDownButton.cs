/*
 * A split button: a main button runs MainAction, and a combo box beside it lists alternative
 * actions. It runs whichever entry is picked, then clears the selection so the same entry can be
 * picked again. Both template parts are looked up in OnApplyTemplate; until then clicks and
 * selections have no handlers. AlternativeActions and Actions hand out one collection. Its changes
 * switch between the SingleAction and MultipleActions states, hide the combo when it is empty, and
 * copy the button's DataContext into added entries. Mouse and drop-down events move between Normal
 * and DropDownOpenOrMouseOver.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// ActionStates tells whether any alternative actions exist; CommonStates tracks hover or an
    /// open drop-down.
    /// </summary>
    [TemplateVisualState(Name = "MultipleActions", GroupName = "ActionStates")]
    [TemplateVisualState(Name = "SingleAction", GroupName = "ActionStates")]
    [ContentProperty("AlternativeActions")]    
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "DropDownOpenOrMouseOver", GroupName = "CommonStates")]
    public class DropDownButton : Control
    {
        public DropDownButton()
        {
            this.DefaultStyleKey = typeof(DropDownButton);
            // The actions get their DataContext from this button by copying, here and when they
            // are added to the collection.
            this.DataContextChanged += this.OnDataContextChanged;

            this._alternativeActions = new ObservableCollection<DropDownAction>();
            this._alternativeActions.CollectionChanged += this.OnActionsCollectionChanged;

            VisualStateManager.GoToState(this, "Normal", true);
        }

        public Geometry LeftIcon
        {
            get { return (Geometry)this.GetValue(LeftIconProperty); }
            set { this.SetValue(LeftIconProperty, value); }
        }

        /// <summary>
        /// Changing MainAction pushes it into the template button's DataContext through
        /// OnMainActionChanged.
        /// </summary>
        public static readonly DependencyProperty MainActionProperty = DependencyProperty.Register("MainAction", typeof(DropDownAction), typeof(DropDownButton), new PropertyMetadata(null, DropDownButton.OnMainActionChanged));

        public static readonly DependencyProperty ActionsProperty = DependencyProperty.Register("Actions", typeof(ObservableCollection<DropDownAction>), typeof(DropDownButton), null);

        public static readonly DependencyProperty LeftIconProperty = DependencyProperty.Register("LeftIcon", typeof(Geometry), typeof(DropDownButton), null);

        public DropDownAction MainAction
        {
            get { return (DropDownAction)this.GetValue(MainActionProperty); }
            set { this.SetValue(MainActionProperty, value); }
        }

        public Collection<DropDownAction> AlternativeActions
        {
            get { return this._alternativeActions; }
        }

        /// <summary>
        /// The same collection as AlternativeActions, the content property.
        /// </summary>
        public ObservableCollection<DropDownAction> Actions
        {
            get { return this._alternativeActions; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Either template part may be missing; its field is then null and its wiring is
            // skipped.
            this._button = this.GetTemplateChild("MainActionButton") as Button;
            if (this._button != null)
            {
                this._button.Click += this.OnButtonClick;
                // Called here because a MainAction set before the template was applied found
                // _button null and was not pushed yet.
                this.UpdateMainAction();
                this._button.MouseEnter += this.DropDownButtonMouseEnter;
                this._button.MouseLeave += this.DropDownButtonMouseLeave;
            }

            this._actionsCombo = this.GetTemplateChild("ActionsCombo") as ComboBox;
            if (this._actionsCombo != null)
            {
                this._actionsCombo.ItemsSource = this._alternativeActions;
                this._actionsCombo.SelectionChanged += this.OnActionsComboSelectionChanged;
                // With zero alternative actions the combo is collapsed and the state is
                // SingleAction. Adding one entry later makes it Visible and MultipleActions
                // through OnActionsCollectionChanged.
                this._actionsCombo.Visibility = this._alternativeActions.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
                VisualStateManager.GoToState(this, this._alternativeActions.Count == 0 ? "SingleAction" : "MultipleActions", true);
                this._actionsCombo.DropDownOpened += this.ActionsComboDropDownOpened;
                this._actionsCombo.DropDownClosed += this.ActionsComboDropDownClosed;
                this._actionsCombo.MouseEnter += this.DropDownButtonMouseEnter;
                this._actionsCombo.MouseLeave += this.DropDownButtonMouseLeave;
            }
        }

        private static void OnMainActionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DropDownButton)d).UpdateMainAction();
        }

        /// <summary>
        /// The hover state is kept while the drop-down is open, so moving from the button into the
        /// open list stays highlighted. ActionsComboDropDownClosed returns to Normal instead.
        /// OnButtonClick also calls this with null event args.
        /// </summary>
        private void DropDownButtonMouseLeave(object sender, MouseEventArgs e)
        {
            if (this._actionsCombo == null || !this._actionsCombo.IsDropDownOpen)
            {
                VisualStateManager.GoToState(this, "Normal", true);
            }
        }

        private void DropDownButtonMouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "DropDownOpenOrMouseOver", true);
        }

        private void ActionsComboDropDownClosed(object sender, EventArgs e)
        {
            VisualStateManager.GoToState(this, "Normal", true);
        }

        private void ActionsComboDropDownOpened(object sender, EventArgs e)
        {
            VisualStateManager.GoToState(this, "DropDownOpenOrMouseOver", true);
        }

        /// <summary>
        /// When MainAction becomes null, the button keeps whatever DataContext it already had.
        /// </summary>
        private void UpdateMainAction()
        {
            if (this.MainAction != null && this._button != null)
            {
                this._button.DataContext = this.MainAction;
            }
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            if (this.MainAction != null)
            {
                this.MainAction.Execute(this);
            }
            // After the action runs, the hover look is cleared as if the mouse had left, unless
            // the drop-down is open.
            this.DropDownButtonMouseLeave(sender, null);
        }

        private void OnActionsComboSelectionChanged(object sender, EventArgs e)
        {
            // The picked entry is read before SelectedIndex is reset. The reset raises
            // SelectionChanged again with no selection, and that call does nothing because da is
            // null.
            DropDownAction da = this._actionsCombo.SelectedValue as DropDownAction;
            this._actionsCombo.SelectedIndex = -1;
            // Disabled entries are skipped here and again inside DropDownAction.Execute.
            if (da != null && da.IsEnabled)
            {
                da.Execute(this);
            }
        }

        private void OnActionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The state follows the count after the change: for example, removing the last of two
            // entries leaves 1 and stays MultipleActions.
            VisualStateManager.GoToState(this, this._alternativeActions.Count == 0 ? "SingleAction" : "MultipleActions", true);

            if (e.NewItems != null)
            {
                // Added entries take the button's current DataContext so their bindings resolve
                // the same way as the button's.
                foreach (DropDownAction ad in e.NewItems)
                {
                    ad.DataContext = this.DataContext;
                }
            }
            // A Clear raises Reset with no OldItems, so cleared entries keep their DataContext;
            // only explicit removals reset it.
            if (e.OldItems != null)
            {
                foreach (DropDownAction ad in e.OldItems)
                {
                    ad.DataContext = null;
                }
            }
            if (this._actionsCombo != null)
            {
                this._actionsCombo.Visibility = this._alternativeActions.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // setting same context as data context for button and dropdown
            foreach (DropDownAction da in this._alternativeActions.Prefix(this.MainAction))
            {
                if (da != null)
                {
                    da.DataContext = this.DataContext;
                }
            }
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so the combo's ItemsSource and both
        /// collection properties always share it.
        /// </summary>
        private readonly ObservableCollection<DropDownAction> _alternativeActions;

        private Button _button;

        private ComboBox _actionsCombo;
    }
}
