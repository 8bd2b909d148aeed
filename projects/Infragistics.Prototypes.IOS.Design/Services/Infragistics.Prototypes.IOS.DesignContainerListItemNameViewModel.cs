/*
 * Supplies the name shown for a container list item, whose getter passes the base name through
 * SR.Content and whose setter always throws. On bind it finds the header's button bar item with
 * the same item key and, when found, binds the name to that item's control label, subscribes to
 * its changes and raises a ControlName change.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;

using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Expressions;

namespace Infragistics.Prototypes.IOS.Design.Services
{
    public class ContainerListItemNameViewModel : ControlNameViewModel
    {
        #region Properties

        /// <summary>
        /// Gets the control name.
        /// </summary>
        public override string ControlName
        {
            get
            {
                return SR.Content(base.ControlName);
            }
            set
            {
                // Any assignment fails; the name can only change through the binding set up in
                // OnBind.
                throw new Exception(SR.TryingToSetAReadonlyProperty);
            }
        }
        #endregion Properties

        #region Methods

        #region OnBind

        /// <summary>
        /// Binding logic.
        /// </summary>
        protected override void OnBind()
        {
            ContainerListItem containerListItem = this.Control as ContainerListItem;

            // Each early return below leaves ControlNameProperty as it was.
            if (containerListItem == null)
                return;

            ContainerList containerList = this.Control.ParentElement as ContainerList;

            if (containerList == null)
                return;

            if (containerList.Header == null)
                return;

            // Items are matched by item key, not by position in the header.
            ButtonBarItem buttonBarItem = containerList.Header.FindItem(it => ContainerListControl.GetItemKey(it) == ContainerListControl.GetItemKey(containerListItem));

            if (buttonBarItem == null)
                return;

            this.ControlNameProperty = ViewElementModel.ControlLabel.Bind(buttonBarItem);
            this.ControlNameProperty.PropertyChanged += this.OnControlNamePropertyPropertyChanged;

            // Raising ControlName right after rebinding lets bound views read the header label at
            // once.
            this.RaisePropertyChanged("ControlName");
        }

        #endregion // OnBind

        #endregion // Methods
    }
}
