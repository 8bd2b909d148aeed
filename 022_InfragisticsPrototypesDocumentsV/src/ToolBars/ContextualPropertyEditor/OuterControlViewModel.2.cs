namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Model.Design;

    /// <summary>
    /// Wrap an outer control.
    /// </summary>
    public class OuterControlViewModel
    {
        /// <summary>
        /// Containing outer control.
        /// </summary>
        private readonly DataObject _outerControl;

        /// <summary>
        /// Gets the parent.
        /// </summary>
        private readonly ControlPropertyEditorBoundViewModel _parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="OuterControlViewModel"/> class.
        /// </summary>
        /// <param name="parent">Parent this item belongs to.</param>
        /// <param name="outerControl">The outer control.</param>
        public OuterControlViewModel(ControlPropertyEditorBoundViewModel parent, DataObject outerControl)
        {
            // The parent supplies the services used by the edit command, so it must be set before
            // the command can run.
            _parent = parent;
            this._outerControl = outerControl;
            // Label falls back to the data type's name twice: once when the design metadata has no
            // control name, and once when the type carries no design metadata at all.
            this.ControlTypeLabel = this._outerControl.GetDataType().GetMetadata((DesignMetadata metadata) => metadata.ControlName ?? _outerControl.GetDataType().Name, _outerControl.GetDataType().Name);
            this.Edit = new DelegateCommand(this.OnEdit);
        }

        /// <summary>
        /// Gets or sets the a readable name of the outer control.
        /// </summary>
        /// <value>
        /// The a readable name of the outer control.
        /// </value>
        public string ControlTypeLabel { get; set; }

        /// <summary>
        /// Gets or sets the edit command.
        /// </summary>
        /// <value>
        /// The edit command.
        /// </value>
        public DelegateCommand Edit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is last.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is last; otherwise, <c>false</c>.
        /// </value>
        public bool IsLast { get; set; }

        /// <summary>
        /// Called when edit gets executed.
        /// </summary>
        private void OnEdit()
        {
            // A sub-selectable control becomes the active cell inside the current selection;
            // otherwise the sub-selection is dropped and the outer control itself becomes the
            // edited element.
            if (this._parent.Services.IsSubSelectable(this._outerControl))
            {
                this._parent.Services.ControlDesignServices.ActivateCell(this._outerControl, true);
                // The current selection is kept and the outer control is passed as the
                // sub-selected element, so the display tracks both.
                this._parent.UpdateDisplayOnElements(_parent.Services.SelectionServices.Selection, this._outerControl);
            }
            else
            {
                // Clearing the sub-selection first stops a stale inner element from staying active
                // once the outer control is shown alone.
                this._parent.Services.SelectionServices.ClearSubSelection();
                this._parent.UpdateDisplayOnElements(new DataObject[] { this._outerControl }, null);
            }
        }
    }
}
