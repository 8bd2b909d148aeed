/*
 * Builds a paged container control from two cooperating parts: a content list that holds the pages
 * and a strip of page buttons. OnInitialized runs from the constructor and creates both parts. It
 * points each part at the other through CompositeParts, exposes both as Models, places them at
 * fixed offsets and gives them one shared random key so they are recognized as a group. Container
 * and HeaderButtons hand out these two parts. LoadDefault fills a new control with three pages,
 * the first of them selected.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model.IOS7 {
    public class PageControl : ContainerListControl, IPageControl {
        /// <summary>
        /// Both part fields are assigned only in OnInitialized, which the constructor calls, so
        /// they are set for every instance built through the constructor.
        /// </summary>
        private PageControlButtons _buttons;
        private PageControlContent _content;
        public const int PageControlButtonsDefaultVisualWidth = 50;
        public const int PageControlButtonsDefaultVisualHeight = 10;
        public static readonly DataType DataTypeInstance;

        static PageControl() {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "PageControl", DataTypeKind.Class, typeof(PageControl), typeof(ContainerListControl), null, t => new PageControl(), null, null);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            var metadata = new ControlDesignMetadata();
            metadata.Width = 320.0;
            metadata.Height = 390.0;
            metadata.Index = 3;
            metadata.Category = ControlCategory.Containers;
            metadata.SearchTerms.Capacity = 2;
            metadata.SearchTerms.Add("Carousel");
            metadata.SearchTerms.Add("Gallery");
            // The designer calls this to seed a freshly placed control with its starting pages.
            metadata.LoadDefault = LoadDefault;
            metadata.ImageResource = "IOSPager";
            metadata.ControlName = SR.PageControl;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public PageControl() {
            // Without this call, Container and HeaderButtons would return null.
            OnInitialized();
        }

        /// <summary>
        /// Overrides the Container property to return the _content control
        /// </summary>
        public override ContainerList Container {
            get {
                return _content;
            }
        }

        /// <summary>
        /// Overrides HeaderButtons to be the _buttons control
        /// </summary>
        public override IButtonBar HeaderButtons {
            get {
                return _buttons;
            }
        }

        /// <summary>
        /// alias for <see cref="PageControl.HeaderButtons"/> property
        /// </summary>
        public ViewElement Buttons {
            // Returns the same object as HeaderButtons, typed as ViewElement instead of
            // IButtonBar.
            get {
                return this._buttons;
            }
        }

        /// <summary>
        /// Sets initial values for the control
        /// </summary>
        /// <param name="dataObject">Object to set initial values on</param>
        public static void LoadDefault(DataObject dataObject) {
            // The cast assumes the designer passes a PageControl; any other DataObject throws
            // InvalidCastException.
            var p = (PageControl)dataObject;
            // Only the first page is passed true, so page 1 starts selected and pages 2 and 3 do
            // not.
            p.Container.AddItem(SR.Page(1), true);
            p.Container.AddItem(SR.Page(2), false);
            p.Container.AddItem(SR.Page(3), false);
        }

        /// <summary>
        /// Initializer to setup composite control and position of its parts
        /// </summary>
        private void OnInitialized() {
            _buttons = new PageControlButtons();
            _content = new PageControlContent
            {
                CompositeParts = new List<Control>
                {
                    _buttons,
                 },
            };

            // This must come after _content is assigned, because Container simply returns _content
            // and would otherwise put null into the list.
            _buttons.CompositeParts = new List<Control>
            {
                Container,
            };

            // Content is listed before the buttons.
            this.Models = new Control[] {
                _content,
                _buttons,
            };

            // The content sits at the control's origin.
            Container.SetX(0);
            Container.SetY(0);

            // These offsets place the strip inside the default 320 by 390 frame, 30 units above
            // its bottom edge.
            _buttons.SetX(130);
            _buttons.SetY(360);

            // Use the same key for the _buttons and Container to form a group.
            string key = Guid.NewGuid().ToString();
            // A fresh GUID per instance keeps two page controls from sharing a group.
            // PageControlButtons.OtherPartsPresentIn depends on this key matching a ContainerList.
            _buttons.SetKey(key);
            Container.SetKey(key);
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }
    }
}
