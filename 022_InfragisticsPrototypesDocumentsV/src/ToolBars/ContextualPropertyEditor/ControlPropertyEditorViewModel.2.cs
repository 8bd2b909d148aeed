/*
 * Holds the state of the contextual property editor: visibility flags, labels, interaction and
 * outer-control collections, and commands. The commands and services are assigned from outside,
 * since the constructor creates only the two collections. Most properties raise change
 * notification through SetValue with a literal property name. CanBeMoved pushes its value into the
 * add and edit interaction view models. MouseOverItem drives element highlighting through
 * Services.
 */
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public class ControlPropertyEditorViewModel : ViewModelBase
    {
        #region Members

        private ElementInfoTooltipViewModel _elementInfoTooltipViewModel;
        private ObservableCollection<OuterControlViewModel> _outerControls;
        private bool _displayGroupAction;
        private string _controlTypeLabel;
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

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Only the collections are created. Commands, Services and the child interaction view
        /// models stay null until a caller assigns them.
        /// </summary>
        public ControlPropertyEditorViewModel()
        {
            this.Interactions = new ObservableCollection<InteractionViewModel>();
            this.OuterControls = new ObservableCollection<OuterControlViewModel>();
        }

        #endregion // Constructor

        #region Events and Commands

        /// <summary>
        /// Each command is a plain auto property. A binding sees only the command that is present
        /// when the binding reads it, because replacing one raises no notification.
        /// </summary>
        public DelegateCommand AddInteraction { get; set; }

        public DelegateCommand<InteractionViewModel> OpenInteraction { get; set; }

        public DelegateCommand<InteractionViewModel> EditInteraction { get; set; }

        public DelegateCommand<InteractionViewModel> DeleteInteraction { get; set; }

        public DelegateCommand<InteractionViewModel> EnableInteraction { get; set; }

        public DelegateCommand<InteractionViewModel> DeleteInteractionAtCurrentState { get; set; }

        public DelegateCommand<InteractionViewModel> DeleteInteractionEverywhere { get; set; }

        public DelegateCommand ExpandSelectedElements { get; set; }

        public DelegateCommand CollapseSelectedElements { get; set; }

        public DelegateCommand Group { get; set; }

        public DelegateCommand ConvertToScreenPart { get; set; }

        public DelegateCommand Dismiss { get; set; }

        public DelegateCommand Close { get; set; }

        #endregion

        #region Properties

        #region Interactions Property

        /// <summary>
        /// This is an auto property with no change notification. Bindings follow changes to the
        /// collection itself, but not a replacement of the whole collection.
        /// </summary>
        public ObservableCollection<InteractionViewModel> Interactions { get; set; }

        #endregion // Interactions Property

        #region IsShowingRemoveConfirmation Property

        /// <summary>
        /// SetValue receives the property name as a string literal, so renaming this property also
        /// needs the literal updated. Otherwise bindings stop refreshing. The same holds for the
        /// other notifying properties.
        /// </summary>
        public bool IsShowingRemoveConfirmation
        {
            get { return _isShowingRemoveConfirmation; }
            set
            {
                this.SetValue(ref _isShowingRemoveConfirmation, value, "IsShowingRemoveConfirmation");
            }
        }

        #endregion // IsShowingRemoveConfirmation Property

        #region SelectedInteraction Property

        public InteractionViewModel SelectedInteraction
        {
            get { return _selectedInteraction; }
            set
            {
                this.SetValue(ref _selectedInteraction, value, "SelectedInteraction");
            }
        }

        #endregion // SelectedInteraction Property

        #region OuterControls Property

        public ObservableCollection<OuterControlViewModel> OuterControls
        {
            get { return _outerControls; }
            set
            {
                this.SetValue(ref _outerControls, value, "OuterControls");
            }
        }

        #endregion // OuterControls Property

        #region ElementInfoTooltipViewModel Property

        public ElementInfoTooltipViewModel ElementInfoTooltipViewModel
        {
            get { return _elementInfoTooltipViewModel; }
            set
            {
                this.SetValue(ref _elementInfoTooltipViewModel, value, "ElementInfoTooltipViewModel");
            }
        }

        #endregion // ElementInfoTooltipViewModel Property

        #region DisplayGroupAction Property

        public bool DisplayGroupAction
        {
            get { return _displayGroupAction; }
            set
            {
                this.SetValue(ref _displayGroupAction, value, "DisplayGroupAction");
            }
        }

        #endregion // DisplayGroupAction Property

        #region DisplayConvertToScreenPartAction Property

        public bool DisplayConvertToScreenPartAction
        {
            get { return _displayConvertToScreenPartAction; }
            set
            {
                this.SetValue(ref _displayConvertToScreenPartAction, value, "DisplayConvertToScreenPartAction");
            }
        }

        #endregion // DisplayConvertToScreenPartAction Property

        #region Bindable Properties

        #region CanBeMoved Property

        /// <summary>
        /// The value is copied into the child view models only when this setter runs. A child
        /// assigned later keeps its own IsMovable, so set CanBeMoved after AddInteractionViewModel
        /// and EditInteractionViewModel. The view reads this flag on Loaded to attach or detach its
        /// title drag handlers.
        /// </summary>
        public bool CanBeMoved
        {
            get { return _canBeMoved; }
            set
            {
                this.SetValue(ref _canBeMoved, value, "CanBeMoved");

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

        #endregion // CanBeMoved Property

        #region ShowInteractions Property

        public bool ShowInteractions
        {
            get { return _showInteractions; }
            set
            {
                this.SetValue(ref _showInteractions, value, "ShowInteractions");
            }
        }

        #endregion // ShowInteractions Property

        #region SelectedElementsExpanded Property

        public bool SelectedElementsExpanded
        {
            get { return _selectedElementsExpanded; }
            set { this.SetValue(ref _selectedElementsExpanded, value, "SelectedElementsExpanded"); }
        }

        #endregion // SelectedElementsExpanded Property

        #region MouseOverItem Property

        /// <summary>
        /// A non-null value must be a DataObjectTreeNode, or the cast throws. Its Model is
        /// highlighted alone, and null stops highlighting. Either branch dereferences Services, so
        /// Services must be assigned before this property is set.
        /// </summary>
        public object MouseOverItem
        {
            get { return _mouseOverItem; }
            set
            {
                this.SetValue(ref _mouseOverItem, value, "MouseOverItem");

                if (_mouseOverItem != null)
                {
                    var node = (DataObjectTreeNode)_mouseOverItem;
                    Services.HighlightServices.HighlightOnlyItem(node.Model);
                }
                else
                {
                    Services.HighlightServices.StopHighlighting();
                }
            }
        }

        #endregion // MouseOverItem Property

        #region ShowAddInteraction Property

        /// <summary>
        /// Backed by _showAddInteractions, but it notifies under the name "ShowAddInteraction",
        /// which matches the property.
        /// </summary>
        public bool ShowAddInteraction
        {
            get { return _showAddInteractions; }
            set
            {
                this.SetValue(ref _showAddInteractions, value, "ShowAddInteraction");
            }
        }

        #endregion // ShowAddInteraction Property

        #region ControlTypeLabel Property

        public string ControlTypeLabel
        {
            get { return _controlTypeLabel; }
            set
            {
                this.SetValue(ref _controlTypeLabel, value, "ControlTypeLabel");
            }
        }

        #endregion // ControlTypeLabel Property


        /// <summary>
        /// Assigning a new child view model does not copy CanBeMoved into its IsMovable. Only the
        /// CanBeMoved setter does that.
        /// </summary>
        public AddInteractionViewModel AddInteractionViewModel
        {
            get { return _addInteractionViewModel; }
            set
            {
                this.SetValue(ref _addInteractionViewModel, value, "AddInteractionViewModel");
            }
        }

        public EditInteractionViewModel EditInteractionViewModel
        {
            get { return _editInteractionViewModel; }
            set
            {
                this.SetValue(ref _editInteractionViewModel, value, "EditInteractionViewModel");
            }
        }

        #endregion

        #region Unbound Properties

        /// <summary>
        /// Not bound. MouseOverItem uses its HighlightServices to highlight or stop highlighting.
        /// </summary>
        public ViewDesignerServices Services { get; set; }

        /// <summary>
        /// An auto property that raises no change notification, so views are not told when it
        /// changes.
        /// </summary>
        public ViewElement SelectedElement { get; set; }

        #endregion

        #endregion // Properties
    }
}
