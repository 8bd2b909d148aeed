/*
 * Highlights the other parts of any composite control whose part is selected, each time the
 * selection changes. It subscribes to SelectionChanged in the constructor and detaches in Dispose,
 * so instances must be disposed to stop reacting.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
    using System;
    using Infragistics.Designers;
    using Infragistics.Designers.Services;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Interactions;

    public partial class CompositeControlSelectionMonitor : IDisposable
    {
        #region Fields

        private readonly ViewDesignerServices _services;

        #endregion

        #region Constructors

        public CompositeControlSelectionMonitor(ViewDesignerServices services)
        {
            this._services = services;
            this.SelectionServices.SelectionChanged += this.OnSelectionChanged;
        }

        private ISelectionServices SelectionServices
        {
            get
            {
                return this._services.SelectionServices;
            }
        }

        private HighlightServices HighlightServices
        {
            get { return this._services.HighlightServices; }
        }

        private CompositeControlEditor Editor
        {
            get
            {
                return this._services.SceneEditorServices.CompositeControlEditor;
            }
        }

        #endregion

        #region Methods

        #region Public

        public void Dispose()
        {
            this.SelectionServices.SelectionChanged -= this.OnSelectionChanged;
        }

        /// <summary>
        /// Highlights the other parts of the composite controls the selection holds.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Earlier highlights are cleared first, so only the parts for the current selection
            // stay highlighted.
            this.HighlightServices.StopHighlighting();
            // A null CompositeParts is treated as empty. Parts already in the selection are not
            // highlighted, which leaves only the unselected siblings marked.
            foreach (var part in CompositeControlEditor.GetCompositeControlParts(this.SelectionServices.Selection))
                foreach (var control in part.CompositeParts ?? new Control[0])
                    if (!this.SelectionServices.Selection.Contains(control))
                        this.HighlightServices.HighlightControl(control);
        }

        #endregion

        #endregion
    }
}
