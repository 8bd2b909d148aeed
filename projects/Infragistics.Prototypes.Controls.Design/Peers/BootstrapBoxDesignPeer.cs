/*
 * Supplies the property-editor panel with what it needs for a Bootstrap box: a single "Add Row"
 * action and four editable properties. These are opacity, a hidden-row highlight toggle, padding
 * and gutter. The padding and gutter editors get the box's Content through displaySource, so their
 * values are read from and written to the inner container rather than the box. Adding a row runs
 * as one transaction through the design helper. It then hands the new row to the cell editor
 * service.
 */
namespace Infragistics.Prototypes.Controls.Design.Peers
{
    using System.Collections.Generic;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Controls.Bootstrap;
    using Infragistics.Prototypes.Controls.Design.Services;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
    using BootstrapContainer = Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapContainer;
    using SR = Infragistics.Prototypes.Controls.Design.SR;
    using Infragistics.Models.Data;
    using Infragistics.Models.PropertyEditor;
    using Infragistics.Models.PropertyEditor.EditControls;

    /// <summary>
    /// Each instance is bound to one box, one design helper and one box editor, all fixed at
    /// construction and shared with the action it creates.
    /// </summary>
    public class BootstrapBoxDesignPeer : IPropertyEditorPeer
    {
        private readonly BootstrapBox _box;
        private readonly IDesignManagerHelper _helper;
        private readonly BootstrapBoxEditor _editor;

        public BootstrapBoxDesignPeer(BootstrapBox box, IDesignManagerHelper helper, BootstrapBoxEditor editor)
        {
            _box = box;
            _helper = helper;
            _editor = editor;
        }

        /// <summary>
        /// A new action object is built on every call, and it receives the same box, helper and
        /// editor this peer holds.
        /// </summary>
        IList<IEditorAction> IPropertyEditorPeer.GetEditorActions()
        {
            return new[] { new AddRowEditorAction(_box, _helper, _editor) };
        }

        /// <summary>
        /// The Padding entry has no dependency property behind it, so it goes through the
        /// GetPadding/SetPadding pair instead. Unlike the hidden-row and gutter entries, it does
        /// not set removeValueOnDefault.
        /// </summary>
        IEnumerable<IEditableProperty> IPropertyEditorPeer.GetEditableProperties()
        {
            return new[] {
                EditableProperty.Create(Control.OpacityProperty),
                
                // Highlight Hidden Rows
                EditableProperty.Create(
                    BootstrapContainer.IgnoreFormFactorVisibilityExtensionProperty,
                    BootstrapContainerPropertyEditorPeer._ResponsiveCategory,
                    position: 1,
                    group: 5,
                    caption: "Highlight Hidden Rows",
                    editorSite:
                        () =>
                            new CheckBoxEditor()
                            {
                                Margin = new Thickness(-1, 5, 0, 0),
                                HelpText = "Peek at hidden UI elements/cells while designing. To always show, set it to VISIBLE"
                            },
                    editorMapKey: "GenericCheckBoxEditor",
                    removeValueOnDefault: true),

                // Padding
                EditableProperty.Create<BootstrapContainer, int>(GetPadding, SetPadding, "Padding", PropertyEditorCategories.Layout,
                    caption: "Padding",
                    position: 0,
                    group: 0,
                    verticalAlignment: VerticalAlignment.Top,
                    editorSite:
                        () =>
                            new EditableComboBoxEditor()
                                {
                                    ShowCaption = true,
                                    Values = new object[] { 0, 5, 10, 15, 30, 45, 60 },
                                    ControlTooltip = "Adjust space between the vertical borders of the container and its rows."
                                },
                    editorMapKey: "EditableComboBoxNumberEditor",
                    displaySource: o => ((BootstrapBox)o).Content),

                // Gutter
                EditableProperty.Create(BootstrapContainer.GutterProperty, PropertyEditorCategories.Layout,
                    caption: "Gutter",
                    position: 0,
                    group: 0,
                    verticalAlignment: VerticalAlignment.Top,
                    editorSite:
                        () => new EditableComboBoxEditor
                                  {
                                      ShowCaption = true,
                                      Values = new object[] { 0, 5, 10, 15, 30 },
                                      Margin = new Thickness(5, 0, 3, 3),
                                      ControlTooltip = "Adjust space between the content of cells that are side by side in a row."
                                  },
                    editorMapKey: "EditableComboBoxNumberEditor",
                    displaySource: o => ((BootstrapBox)o).Content,
                    removeValueOnDefault: true),
            };
        }

        /// <summary>
        /// Only the left inset is reported, since SetPadding keeps left and right equal. The cast
        /// truncates a fractional value, so a left inset of 7.5 shows as 7.
        /// </summary>
        public int GetPadding(BootstrapContainer box)
        {
            return (int)box.Padding.Left;
        }

        /// <summary>
        /// Both horizontal sides get the value and the vertical sides are forced to zero. Choosing
        /// 15 gives Thickness(15, 0, 15, 0) and discards any top or bottom padding that was there
        /// before.
        /// </summary>
        public void SetPadding(BootstrapContainer box, int padding)
        {
            box.Padding = new Thickness(padding, 0, padding, 0);
        }

        /// <summary>
        /// The button appears with the caption "Add Row" and appends a row to the box's editor
        /// model.
        /// </summary>
        private class AddRowEditorAction : EditorAction<BootstrapBox>
        {
            private readonly BootstrapBox _box;
            private readonly BootstrapBoxEditor _editor;

            public AddRowEditorAction(BootstrapBox box, IDesignManagerHelper helper, BootstrapBoxEditor editor)
                : base(helper)
            {
                _box = box;
                _editor = editor;
                this.Description = "Add Row";
                this.Tooltip = "Add a new row at the end of the container";
            }

            private BootstrapFormFactor FormFactor
            {
                get
                {
                    var container = Helper.ToVisual(_box.Content).FromScrollableContainer();
                    if (container == null)
                        return BootstrapFormFactor.None;
                    return container.GetFormFactor();
                }
            }

            /// <summary>
            /// The insideTransaction flag is not consulted, so the work is always wrapped in its
            /// own transaction named by SR.TransactionAddRow. The row is created first so it can
            /// receive one column. Only after that is the cell editor service moved to it, which
            /// means it lands on a row that already has a cell. All three steps are grouped under
            /// the single transaction.
            /// </summary>
            public override void Execute(bool insideTransaction)
            {
                Helper.ExecuteTransaction(
                    SR.TransactionAddRow,
                    () =>
                        {
                            var row = _editor.AddRow(this.Model);
                            _editor.AddColumn(row);
                            Helper.GetService<ICellEditorServices>().MoveTo(row);
                        });
            }

            protected override bool Load(DataObject model, System.Action<EditorAction> reloadActionCallback = null)
            {
                return base.Load(model, reloadActionCallback);
            }
        }
    }
}
