/*
 * Builds a split button: a template button runs MainAction, and a template combo lists
 * AlternativeActions and runs whichever entry is picked. The alternatives live in a private
 * observable collection. Its change events switch between the SingleAction and MultipleActions
 * states, hide the combo when the list is empty and give added actions the button's DataContext.
 * OnApplyTemplate looks up both template parts, and their fields stay null until then. Handlers
 * that use them either check for null or are attached only once the part exists. Mouse and
 * drop-down events drive the CommonStates group, which keeps the hover look while the list is
 * open.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Represents a button that can be clicked or pressed to initiate an action and has a drop-down menu.
	/// </summary>
	[TemplateVisualState(Name = "MultipleActions", GroupName = "ActionStates")]
	[TemplateVisualState(Name = "SingleAction", GroupName = "ActionStates")]
	[TemplateVisualState(Name = "DropDownOpenOrMouseOver", GroupName = "CommonStates")]
	[ContentProperty("AlternativeActions")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	public class DropDownButton : Control
	{
		/// <summary>
		/// Exposed read-only through AlternativeActions, the XAML content property, so actions
		/// declared inside the button are added here and raise OnActionsCollectionChanged.
		/// </summary>
		private readonly ObservableCollection<DropDownAction> _alternativeActions;
		/// <summary>
		/// Template parts, null until OnApplyTemplate finds them or when the template lacks them.
		/// </summary>
		private Button _button;
		private ComboBox _actionsCombo;

		/// <summary>
		///Initializes a new instance of the <see cref="DropDownButton"/> class.
		/// </summary>
		public DropDownButton() 
		{
			this.DefaultStyleKey = typeof(DropDownButton);

			this.DataContextChanged += this.OnDataContextChanged;
			this._alternativeActions = new ObservableCollection<DropDownAction>();
			// Subscribing before any content is added means every declared alternative gets the
			// DataContext and triggers the state update.
			this._alternativeActions.CollectionChanged += this.OnActionsCollectionChanged;

            VisualStateManager.GoToState(this, "Normal", true);
		}

		/// <summary>
		/// Gets or sets the left icon
		/// </summary>
		public System.Windows.Media.Geometry LeftIcon
		{
            get { return (System.Windows.Media.Geometry)GetValue(LeftIconProperty); }
			set { this.SetValue(LeftIconProperty, value); }
		}

		/// <summary>
		/// Gets or sets the main action.
		/// </summary>
		public DropDownAction MainAction
		{
			get { return (DropDownAction)this.GetValue(MainActionProperty); }
			set { this.SetValue(MainActionProperty, value); }
		}

		/// <summary>
		/// Gets the alternative actions.
		/// </summary>
		public Collection<DropDownAction> AlternativeActions
		{
			get { return this._alternativeActions; }
		}

		/// <summary>
		/// Register the MainAction dependency property.
		/// </summary>
		public static readonly DependencyProperty MainActionProperty =
			DependencyProperty.Register("MainAction", typeof(DropDownAction), typeof(DropDownButton), new PropertyMetadata(null, OnMainActionChanged));

		/// <summary>
		/// Register the Actions dependency property.
		/// </summary>
		public static readonly DependencyProperty ActionsProperty =
			DependencyProperty.Register("Actions", typeof(ObservableCollection<DropDownAction>), typeof(DropDownButton), null);

		/// <summary>
		/// Register the LeftIcon dependency property.
		/// </summary>
		public static readonly DependencyProperty LeftIconProperty =
            DependencyProperty.Register("LeftIcon", typeof(System.Windows.Media.Geometry), typeof(DropDownButton), null);

		/// <summary>
		/// Is raised after the Visual Tree is constructed. 
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The button's DataContext becomes MainAction through UpdateMainAction, so the
			// template can bind to its Label.
			this._button = this.GetTemplateChild("MainActionButton") as Button;
			if (this._button != null)
			{
				this._button.Click += this.OnButtonClick;
				this.UpdateMainAction();
				this._button.MouseEnter += DropDownButtonMouseEnter;
				this._button.MouseLeave += DropDownButtonMouseLeave;
			}

			this._actionsCombo = this.GetTemplateChild("ActionsCombo") as ComboBox;

			if (this._actionsCombo != null)
			{
				// The combo shows the live collection, so later adds and removes appear in the
				// list without rebinding.
				this._actionsCombo.ItemsSource = this._alternativeActions;
				this._actionsCombo.SelectionChanged += OnActionsComboSelectionChanged;

				this._actionsCombo.Visibility = this._alternativeActions.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

				// The same choice is made again on each collection change, so the state follows
				// the count, for example 0 gives SingleAction and 2 gives MultipleActions.
				VisualStateManager.GoToState(this, this._alternativeActions.Count == 0 ? "SingleAction" : "MultipleActions", true);

				this._actionsCombo.DropDownOpened += ActionsComboDropDownOpened;
				this._actionsCombo.DropDownClosed += ActionsComboDropDownClosed;
				this._actionsCombo.MouseEnter += DropDownButtonMouseEnter;
				this._actionsCombo.MouseLeave += DropDownButtonMouseLeave;
			}
		}


		/// <summary>
		/// Fires when the MainAction property changes
		/// </summary>
		static void OnMainActionChanged (DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DropDownButton button = (DropDownButton)d;
			button.UpdateMainAction();
		}

		private void DropDownButtonMouseLeave(object sender, MouseEventArgs e)
		{
			// While the drop-down list is open, leaving keeps the hover state, and
			// ActionsComboDropDownClosed returns to Normal instead.
			if (this._actionsCombo == null || !this._actionsCombo.IsDropDownOpen)
			{
				VisualStateManager.GoToState(this, "Normal", true);
			}
		}

		private void DropDownButtonMouseEnter(object sender, MouseEventArgs e)
		{
			VisualStateManager.GoToState(this, "DropDownOpenOrMouseOver", true);
		}

		private void ActionsComboDropDownClosed(object sender, System.EventArgs e)
		{
			VisualStateManager.GoToState(this, "Normal", true);
		}

		private void ActionsComboDropDownOpened(object sender, System.EventArgs e)
		{
			VisualStateManager.GoToState(this, "DropDownOpenOrMouseOver", true);
		}

		private void UpdateMainAction()
		{
			if (this.MainAction != null && this._button != null)
			{
				// Does nothing before the template is applied, and OnApplyTemplate calls this
				// again once _button exists.
				this._button.DataContext = this.MainAction;
			}
		}

		private void OnButtonClick(object sender, System.EventArgs e)
		{
			if (this.MainAction != null)
			{
				// DropDownAction.Execute runs the command only when the action is enabled and has
				// one, and it passes the action itself as the command parameter.
				this.MainAction.Execute(this);
			}

			// Reuses the leave handler to drop the hover look after a click. It reads no event
			// data, so null arguments are enough.
			DropDownButtonMouseLeave(sender, null);
		}

		private void OnActionsComboSelectionChanged(object sender, System.EventArgs e)
		{
			DropDownAction action = this._actionsCombo.SelectedValue as DropDownAction;
			// Clearing the selection lets the same entry be picked again. The reset raises
			// SelectionChanged a second time with a null SelectedValue, so that nested call
			// executes nothing.
			this._actionsCombo.SelectedIndex = -1;
			if (action != null && action.IsEnabled)
			{
				action.Execute(this);
			}
		}

		private void OnActionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			VisualStateManager.GoToState(this, this._alternativeActions.Count == 0 ? "SingleAction" : "MultipleActions", true);

			// Added actions take the button's current DataContext, and removed ones have theirs
			// set to null.
			if (e.NewItems != null)
			{
				foreach (DropDownAction action in e.NewItems)
				{
					action.DataContext = this.DataContext;
				}
			}

			if (e.OldItems != null)
			{
				foreach (DropDownAction action in e.OldItems)
				{
					action.DataContext = null;
				}
			}

			if (this._actionsCombo != null)
			{
				this._actionsCombo.Visibility = this._alternativeActions.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{            
			// Prefix is called with MainAction so the main action gets the new DataContext along
			// with the alternatives. Null entries, such as an unset MainAction, are skipped.
			foreach (DropDownAction action in this._alternativeActions.Prefix(this.MainAction))
			{
				if (action != null)
				{
					action.DataContext = this.DataContext;
				}
			}
		}
	}
}
