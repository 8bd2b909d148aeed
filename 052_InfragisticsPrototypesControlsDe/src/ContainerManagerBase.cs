using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// The common base class for most <see cref="IContainerManager"/>-s.
    /// </summary>
    /// <typeparam name="TContainer">The type of control that this manager manages.</typeparam>
    public abstract class ContainerManagerBase<TContainer> : IContainerManager, IDesignPeer
        where TContainer : DataObject, IContainer
    {
        private readonly IDesignManagerHelper _helper;
        private readonly TContainer _control;
        private readonly ViewEditor _viewEditor;

        /// <summary>
        /// Gets a value indicating whether the managed control should be dropped out if the siblings
        /// are not dragged outside of the managed control's boundaries
        /// </summary>
        /// <param name="itemsBounds">The bounds of the item.</param>
        /// <returns>True if the item should be dragged out based on its bounds.</returns>
        public abstract bool ShouldDragOut(Rect itemsBounds);

        /// <summary>
        /// Gets a value indicating whether the managed control can receive a list of 
        /// dragged items.
        /// </summary>
        /// <param name="items">The items to check for.</param>
        /// <returns>Whether the control can receive the items.</returns>
        public abstract bool CanDrop(IEnumerable<DataObject> items);

        /// <summary>
        /// Inserts a list of items into a control that's managed by this instance of ContianerManager.
        /// </summary>
        /// <param name="items">The items to put.</param>
        /// <param name="mousePosition">The position of the mouse.</param>
        /// <returns>An array of DataObject instances representing the new orders of the items.</returns>
        public abstract IEnumerable<DataObject> Drop(IEnumerable<DataObject> item, Point mousePosition);

        /// <summary>
        /// Enables a manager to update as the items are dragged over.
        /// </summary>
        /// <param name="items">The items currently held.</param>
        /// <param name="mousePosition">The position of the mouse.</param>
        /// <returns>True if the manager updated something that impacts the size of the 
        /// containing manager</returns>
        public abstract bool DragOver(IEnumerable<DataObject> item, Point mousePosition);

        /// <summary>
        ///  The control is no longer moving over the manager. Prepare to be deactivated.
        /// </summary>
        public abstract void DragOut();

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerManagerBase&lt;TContainer&gt;"/> class.
        /// </summary>
        /// <param name="control">The control that this manager manages.</param>
        /// <param name="helper">The design time helper.</param>
        protected ContainerManagerBase(TContainer control, IDesignManagerHelper helper, ViewEditor viewEditor)
        {
            // These values are stored as given. Insert dereferences both ViewEditor and Control.
            this._control = control;
            this._helper = helper;
            this._viewEditor = viewEditor;
        }

        /// <summary>
        /// Gets the container view item by this manager
        /// </summary>
        public IContainer Container
        {
            // The same object as Control, exposed through its IContainer view.
            get { return this._control; }
        }

        /// <summary>
        /// Gets or sets the compositional state of the manager.
        /// </summary>
        public object State { get; set; }

        /// <summary>
        /// Gets the control managed by this designer.
        /// </summary>
        DataObject IDesignPeer.Control
        {
            #region Implementing IDesignPeer
            get { return this._control; }
            #endregion
        }

        /// <summary>
        /// Gets the control managed by this designer.
        /// </summary>
        public TContainer Control
        {
            get { return this._control; }
        }

        /// <summary>
        /// Gets a value indicating whether resizing the managed control should support snapping.
        /// </summary>
        public virtual bool EnableSnapping
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the manager supports being dragged out or moved
        /// by clicking and dragging.
        /// </summary>
        public virtual bool DragOutEnabledOnClickDrag
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the manager defines the direct drags of the immediate
        /// children, whether they are containers or not.
        /// </summary>
        public bool DragEnabledForImmediateChildren
        {
            // Not virtual, so every container manager reports false.
            get { return false; }
        }

        /// <summary>
        /// Gets the design time helper.
        /// </summary>
        protected IDesignManagerHelper Helper
        {
            get { return this._helper; }
        }

        /// <summary>
        /// Insert moves controls through this editor, so it must be supplied for Insert to work.
        /// </summary>
        protected ViewEditor ViewEditor
        {
            get { return this._viewEditor; }
        }
        /// <summary>
        /// Activates the manager prepares it for dragging state.
        /// </summary>
        public virtual void Activate()
        {
            #region Performance
            // Just because in the base class, derived class ghost containers should not override to just wipe out lists.
            #endregion Performance
        }

        /// <summary>
        /// Deactivates the manager clears any drag state.
        /// </summary>
        public virtual void Deactivate()
        {
            #region Performance
            // Just because in the base class, derived class ghost containers should not override to just wipe out lists.
            #endregion Performance
        }

        /// <summary>
        /// Insert an item.
        /// </summary>
        /// <param name="item">The item to insert.</param>
        /// <param name="defaultContainer">The default container to use if no specific coordinates.</param>
        /// <param name="translate">If true translate the location of the control relative to the parent.</param>
        /// <param name="index">The index of the object, -1 will insert at the end.</param>
        public virtual IEnumerable<DataObject> Insert(DataObject item, IContainer defaultContainer, bool translate, int? index)
        {
#region Performance
            // Enumerable access OK because of invariant flags.
#endregion Performance

            var control = item as Control;
            // Only Control items are inserted. Anything else returns an empty sequence and leaves
            // the container untouched.
            if(control != null)
                return this.ViewEditor.MoveToContainter(new[] { control }, this.Control, index ?? this.Control.Count, translate, defaultContainer, null);
            // The empty result means nothing was moved.
            return new DataObject[0];
        }

        /// <summary>
        /// Enables a manager to update itself as the control is dragged over it.
        /// </summary>
        /// <param name="mousePosition">The position of the mouse.</param>
        public virtual void DraggingOver(Point mousePosition)
        {
            #region Performance
            // Used by derived classes.
            #endregion Performance
        }
    }
}
