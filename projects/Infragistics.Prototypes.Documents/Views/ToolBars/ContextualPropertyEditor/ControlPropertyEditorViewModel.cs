using System.Collections.ObjectModel;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Defines a class that encapsulates data to be bound in a <see cref="ControlPropertyEditor"/>
    /// </summary>
    public class ControlPropertyEditorViewModel : ViewModelBase
    {
        #region Fields

        private ElementInfoTooltipViewModel _elementInfoTooltipViewModel;
        private ObservableCollection<OuterControlViewModel> _outerControls;
        private bool _displayGroupAction;
        private bool _showInteractions;
        private bool _showAddInteractions;
        private bool _selectedElementsExpanded;
        private bool _canBeMoved;
        private AddInteractionViewModel _addInteractionViewModel;
        private EditInteractionViewModel _editInteractionViewModel;
        private object _mouseOverItem;
        private bool _isShowingRemoveConfirmation;
        private InteractionViewModel _selectedInteraction;
        private bool _displayConvertToScreenPartAction;
        private Scene _currentScene;
        private bool _isInteractionEditingEnabled;
        private bool _isInteractionAddingEnabled;
        #endregion //Fields

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlPropertyEditorViewModel" /> class.
        /// </summary>
        public ControlPropertyEditorViewModel()
        {
            // Both collections exist from construction, so callers and bindings see empty lists,
            // not null. Setting Interactions raises no notification itself, so a replaced list
            // reaches only bindings made afterwards.
            Interactions = new ObservableCollection<InteractionViewModel>();
            OuterControls = new ObservableCollection<OuterControlViewModel>();
            // Adding and editing interactions start enabled; callers must turn them off
            // explicitly.
            IsInteractionEditingEnabled = true;
            IsInteractionAddingEnabled = true;
        }
        #endregion //Ctor

        #region Public Properties

        #region InteractionListProperties

        /// <summary>
        /// Gets the interactions.
        /// </summary>
        /// <value>The interactions.</value>
        public ObservableCollection<InteractionViewModel> Interactions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is showing the remove confirmation.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is showing remove confirmation; otherwise, <c>false</c>.
        /// </value>
        public bool IsShowingRemoveConfirmation
        {
            get { return _isShowingRemoveConfirmation; }
            set { SetValue(ref _isShowingRemoveConfirmation, value, "IsShowingRemoveConfirmation"); }
        }

        /// <summary>
        /// Gets or sets the current scene.
        /// </summary>
        /// <value>The current scene.</value>
        public Scene CurrentScene
        {
            get { return _currentScene; }
            set
            {
                SetValue(ref _currentScene, value, "CurrentScene");
            }
        }

        /// <summary>
        /// Gets or sets the selected interaction.
        /// </summary>
        /// <value>The selected interaction.</value>
        public InteractionViewModel SelectedInteraction
        {
            get { return _selectedInteraction; }
            set { SetValue(ref _selectedInteraction, value, "SelectedInteraction"); }
        }

        #endregion //InteractionListProperties

        #region LocationAndPositionAction

        /// <summary>
        /// Gets or sets the outer controls.
        /// </summary>
        /// <value>The outer controls.</value>
        public ObservableCollection<OuterControlViewModel> OuterControls
        {
            get { return _outerControls; }
            set { SetValue(ref _outerControls, value, "OuterControls"); }
        }

        /// <summary>
        /// Gets or sets the element info tooltip view model.
        /// </summary>
        /// <value>The element info tooltip view model.</value>
        public ElementInfoTooltipViewModel ElementInfoTooltipViewModel
        {
            get { return _elementInfoTooltipViewModel; }
            set { SetValue(ref _elementInfoTooltipViewModel, value, "ElementInfoTooltipViewModel"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display group action].
        /// </summary>
        /// <value><c>true</c> if [display group action]; otherwise, <c>false</c>.</value>
        public bool DisplayGroupAction
        {
            get { return _displayGroupAction; }
            set { SetValue(ref _displayGroupAction, value, "DisplayGroupAction"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display convert to screen part action].
        /// </summary>
        /// <value>
        /// <c>true</c> if [display convert to screen part action]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayConvertToScreenPartAction
        {
            get { return _displayConvertToScreenPartAction; }
            set { SetValue(ref _displayConvertToScreenPartAction, value, "DisplayConvertToScreenPartAction"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can be moved.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can be moved; otherwise, <c>false</c>.
        /// </value>
        public bool CanBeMoved
        {
            get { return _canBeMoved; }
            set 
            { 
                // The value is pushed into the child view models only here. A child model assigned
                // later does not pick up CanBeMoved, so set this after AddInteractionViewModel and
                // EditInteractionViewModel, or set it again. The push happens on every assignment,
                // whatever SetValue does with an unchanged value.
                SetValue(ref _canBeMoved, value, "CanBeMoved");

                if (AddInteractionViewModel != null)
                {
                    AddInteractionViewModel.IsMovable = CanBeMoved;
                }
                if (EditInteractionViewModel != null)
                {
                    EditInteractionViewModel.IsMovable = CanBeMoved;
                }
            }
        }

        /// <summary>
        /// Determines if the edit interaction are enabled.
        /// </summary>
        public bool IsInteractionEditingEnabled
        {
            get { return _isInteractionEditingEnabled; }
            set
            {
                SetValue(ref _isInteractionEditingEnabled,value, "IsInteractionEditingEnabled");
            }
        }

        /// <summary>
        /// Determines if adding interactions is enabled; true from construction.
        /// </summary>
        public bool IsInteractionAddingEnabled
        {
            get { return _isInteractionAddingEnabled; }
            set
            {
                SetValue(ref _isInteractionAddingEnabled, value, "IsInteractionAddingEnabled");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance shows the interactions.
        /// </summary>
        ///
        /// <value>
        /// <c>true</c> if this instance shows the interactions; otherwise, <c>false</c>.
        /// </value>
        public bool ShowInteractions
        {
            get { return _showInteractions; }
            set { SetValue(ref _showInteractions, value, "ShowInteractions"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [selected elements expanded].
        /// </summary>
        /// <value>
        /// <c>true</c> if [selected elements expanded]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectedElementsExpanded
        {
            get { return _selectedElementsExpanded; }
            set { SetValue(ref _selectedElementsExpanded, value, "SelectedElementsExpanded"); }
        }

        /// <summary>
        /// Gets or sets the mouse over item.
        /// </summary>
        /// <value>The mouse over item.</value>
        public object MouseOverItem
        {
            get { return _mouseOverItem; }
            set
            {
                // Any non-null value must be a DataObjectTreeNode, or the cast throws.
                // Highlighting runs on every assignment, even an unchanged one, so Services and
                // its HighlightServices must be set before the first assignment, null included. A
                // node highlights only its model; null stops all highlighting.
                SetValue(ref _mouseOverItem, value, "MouseOverItem");
                if (_mouseOverItem != null)
                {
                    DataObjectTreeNode treeNode = (DataObjectTreeNode)_mouseOverItem;

                    Services.HighlightServices.HighlightOnlyItem(treeNode.Model);
                }
                else
                {
                    Services.HighlightServices.StopHighlighting();
                }
            }
        }
        #endregion //LocationAndPositionAction

        #region Interaction

        /// <summary>
        /// Gets or sets a value indicating whether [show add interaction].
        /// </summary>
        /// <value><c>true</c> if [show add interaction]; otherwise, <c>false</c>.</value>
        public bool ShowAddInteraction
        {
            get { return _showAddInteractions; }
            // The name given to SetValue is the singular property name, while the field is plural.
            // The string follows the property and must change with it.
            set { SetValue(ref _showAddInteractions, value, "ShowAddInteraction"); }
        }

        /// <summary>
        /// Gets or sets the add interaction view model.
        /// </summary>
        /// <value>The add interaction view model.</value>
        public AddInteractionViewModel AddInteractionViewModel
        {
            get { return _addInteractionViewModel; }
            set
            {
                // A model set here keeps its own IsMovable; CanBeMoved is not copied into it.
                SetValue(ref _addInteractionViewModel, value, "AddInteractionViewModel");
            }
        }
      
        /// <summary>
        /// Gets or sets the edit interaction view model.
        /// </summary>
        /// <value>The edit interaction view model.</value>
        public EditInteractionViewModel EditInteractionViewModel
        {
            get { return _editInteractionViewModel; }
            set
            {
                // A model set here keeps its own IsMovable; CanBeMoved is not copied into it.
                SetValue(ref _editInteractionViewModel, value, "EditInteractionViewModel");
            }
        }
        #endregion //Interaction

        #region Services
                /// <summary>
        /// Gets or sets the designer services.
        /// </summary>
        /// <value>The designer services.</value>
        public ViewDesignerServices Services { get; set; }
        #endregion //Services

        #region Other

        /// <summary>
        /// Gets or sets the selected element.
        /// </summary>
        /// <value>The selected element.</value>
        public ViewElement SelectedElement
        {
            // SelectedElement, Services, PreviewedInteraction and the commands are plain
            // auto-properties whose setters raise no notification themselves, so assign them
            // before the view binds to them.
            get; set;
        }

        /// <summary>
        /// Gets or sets the add interaction.
        /// </summary>
        /// <value>The add interaction.</value>
        public DelegateCommand AddInteraction { get; set; }

        /// <summary>
        /// Gets or sets the preview interaction.
        /// </summary>
        /// <value>The preview interaction.</value>
        public InteractionViewModel PreviewedInteraction { get; set; }

        /// <summary>
        /// Gets or sets the open interaction.
        /// </summary>
        /// <value>The open interaction.</value>
        public DelegateCommand<InteractionViewModel> OpenInteraction { get; set; }

        /// <summary>
        /// Gets or sets the edit interaction.
        /// </summary>
        /// <value>The edit interaction.</value>
        public DelegateCommand<InteractionViewModel> EditInteraction { get; set; }

        /// <summary>
        /// Gets or sets the delete interaction.
        /// </summary>
        /// <value>The delete interaction.</value>
        public DelegateCommand<InteractionViewModel> DeleteInteraction { get; set; }

        /// <summary>
        /// Gets or sets the enable EnableInteraction.
        /// </summary>
        /// <value>The enable interaction.</value>
        public DelegateCommand<InteractionViewModel> EnableInteraction { get; set; }

        /// <summary>
        /// Gets or sets the delete observable at current state.
        /// </summary>
        /// <value>The delete interaction at current state.</value>
        public DelegateCommand<InteractionViewModel> DeleteInteractionAtCurrentState { get; set; }

        /// <summary>
        /// Gets or sets the delete observable every where.
        /// </summary>
        /// <value>The delete interaction everywhere.</value>
        public DelegateCommand<InteractionViewModel> DeleteInteractionEverywhere { get; set; }

        /// <summary>
        /// Gets or sets the expand selected elements.
        /// </summary>
        /// <value>The expand selected elements.</value>
        public DelegateCommand ExpandSelectedElements { get; set; }

        /// <summary>
        /// Gets or sets the collapse selected elements.
        /// </summary>
        /// <value>The collapse selected elements.</value>
        public DelegateCommand CollapseSelectedElements { get; set; }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        public DelegateCommand Group { get; set; }

        /// <summary>
        /// Gets or sets the convert to screen part.
        /// </summary>
        /// <value>The convert to screen part.</value>
        public DelegateCommand ConvertToScreenPart { get; set; }

        /// <summary>
        /// Gets or sets the dismiss.
        /// </summary>
        /// <value>The dismiss.</value>
        public DelegateCommand Dismiss { get; set; }

        /// <summary>
        /// Gets or sets the close.
        /// </summary>
        /// <value>The close.</value>
        public DelegateCommand Close { get; set; }
        #endregion //Other
        #endregion //Public Properties




    }
}
