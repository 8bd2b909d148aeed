/*
 * Shows a Count text box and an Add button. A click parses the count and, if it is below 1000,
 * performs an action on the model. That action gets the model's ISampleDataBuilderPeer and adds
 * that many sample items inside one transaction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    [TemplatePart(Name = "AddButton", Type = typeof(Button))]
    [TemplatePart(Name = "Count", Type = typeof(TextBox))]
    public class AddSampleDataEditor : ActionEditor
    {
        readonly ViewDesignerServices _services;
        Button _addButton;
        TextBox _count;

        /// <summary>
        /// This constructor leaves the services null.
        /// </summary>
        public AddSampleDataEditor() : this(null) { }

        public AddSampleDataEditor(ViewDesignerServices services)
        {
            this.DefaultStyleKey = typeof(AddSampleDataEditor);
            _services = services;
        }

        public override Type GetControlExpectedType()
        {
            return typeof(int);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._count = this.GetTemplateChild("Count") as TextBox;
            // Limiting the box to three characters matches the count < 1000 check below.
            if (_count != null)
                this._count.MaxLength = 3;

            this._addButton = this.GetTemplateChild("AddButton") as Button;
            if (_addButton != null)
                this._addButton.Click += OnClick;
        }

        void OnClick(object sender, RoutedEventArgs e)
        {
            if (this._count != null)
            {
                int count;

                // Text that does not parse does nothing. Zero or negative values such as "-5" pass
                // this check and go to AddSampleData.
                if (int.TryParse(this._count.Text, out count)
                    && count < 1000)
                {
                    Perform(model =>
                    {
                        GenerateData(model, count);
                    });
                }
            }
        }

        void GenerateData(object model, int count)
        {
            var peer = _services.AdapterService.Require<ISampleDataBuilderPeer>(model);

            // All the items are added within a single transaction named by
            // SR.TransactionAddSampleData.
            _services.ExecuteInsideTransaction(SR.TransactionAddSampleData, () =>
            {
                peer.AddSampleData(count);
            });
        }
    }
}
