using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Codegen;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Shapes;
using System.Collections.Generic;
using Infragistics.Prototypes.IOS.Model.Editors;

namespace Infragistics.Prototypes.IOS.Model
{
    [ModelType()]
    [ContainerDesignMetadata(Width = 320, Height = 390, Index = 3, SearchTerms = new string[] { "Carousel", "Gallery" }, LoadDefault = "LoadDefault", ImageResource= "IOSPager", ControlName = "PageControl")]
    public partial class PageControl : ContainerListControl, IPageControl
    {
        public const int PageControlButtonsDefaultVisualWidth = 50;
        public const int PageControlButtonsDefaultVisualHeight = 10;

        private PageControlButtons _buttons;
        private PageControlContent _content;

        /// <summary>
        /// Initializers for PageControl
        /// </summary>
        public PageControl()
        {
            OnInitialized();
        }

        /// <summary>
        /// A collection containing containers list items to be shown as containers.
        /// </summary>
        public override ContainerList Container
        {
            get { return this._content; }
        }

        /// <summary>
        /// Gets the <see cref="PageControlButtons"/> the will show headers.
        /// </summary>
        public override IButtonBar HeaderButtons
        {
            get { return this._buttons; }
        }

		/// <summary>
		/// A collection containing container headers to be replaced by buttons.
		/// </summary>
		public ViewElement Buttons
		{
			get { return this._buttons; }
		}

        /// <summary>
        /// Loads default <see cref="PageControl"/> and just performs the operation on the provided control.
        /// </summary>
        /// <param name="dataObject">The object that will be affected by the Initialize operation.</param>
        public static void LoadDefault(DataObject dataObject)
        {
            // The cast throws InvalidCastException when the object is not a PageControl.
            var control = (PageControl)dataObject;
            // Page 1 starts selected and the other two do not, so the pager opens on its first
            // page.
            control.Container.AddItem(SR.Page(1), isSelected: true);
            control.Container.AddItem(SR.Page(2));
            control.Container.AddItem(SR.Page(3));
        }

        /// <inheritdoc />
        public override void LabelModels(string baseId)
        {
            this.Buttons.Id = baseId+"_buttons";
            this.Container.Id = baseId + "_containers";

            // The bound comes from _content, which is the same object as Container, so every index
            // is valid for Container.Items.
            for (int i = 0; i < this._content.Items.Count; i++)
            {
                // Ids are positional: with baseId "p", the third page becomes "p_container_2".
                this.Container.Items[i].Id = baseId + "_container_" + i;
            }
        }

        /// <summary>
        /// Initializes the composite parts of the control.
        /// </summary>
        private void OnInitialized()
        {
            this._buttons = new PageControlButtons();
            // Content and buttons list each other as composite parts so either one can find its
            // partner.
            this._content = new PageControlContent() { CompositeParts = new List<Control>() { this._buttons } };
            this._buttons.CompositeParts = new List<Control>() { this.Container };

            // The content sits at the origin. The buttons sit at (130, 360), near the bottom of
            // the 320 by 390 default size.
            CompositeControl.SetX(this.Container, 0);
            CompositeControl.SetY(this.Container, 0);

            CompositeControl.SetX(this._buttons, 130);
            CompositeControl.SetY(this._buttons, 360);
            // A fresh key per instance pairs these two parts, so key matching never links parts
            // from two different page controls.
            var key = Guid.NewGuid().ToString();
            CompositeControl.SetKey(this._buttons,key);
            CompositeControl.SetKey(this.Container,key);

            this.Models = new Control[] { this._content, this._buttons };
        }
    }
}
