namespace Infragistics.Prototypes.Model.Flows
{
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Infragistics;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model;
    using Infragistics.Models.Data.Serialization;

    public abstract partial class FlowItem
    {
        #region Members

        private Flow _flow;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value of the Flow property.
        /// </summary>
        public Flow Flow
        {
            get { return _flow; }
        }

        #endregion
        /// <summary>
        /// Deletes this flow item.
        /// </summary>
        public abstract void Delete();

        /// <summary>
        /// Assigns a unique identifier to the new instance.
        /// </summary>
        partial void OnInitialized()
        {
            // Every new instance gets a fresh id, so two items never share one, even when they are
            // otherwise equal.
            DataId.GenerateUuid(this);
        }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        /// <returns>The data type.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// When implemented by a derived class, writes the values of the
        /// data object to the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // The owning flow is written as a property value before the base class writes its own
            // values.
            writer.WriteDataObject(FlowProperty, _flow);

            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="prop">The property whose value is being retrieved.</param>
        /// <param name="createDefaultInstance">Indicates if the default property value should be created if it is null.</param>
        /// <returns>The current value.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // Dispatching on the name length first skips the reference check for every property
            // whose name is not four characters long; only "Flow" is handled at this level.
            switch (((DataMember)prop).Name.Length)
            {
                case 4:
                    if ((DataProperty)prop == FlowProperty)
                        return this.Flow;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        /// <param name="prop">The property whose value is being set.</param>
        /// <param name="value">The new value.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            // Same length dispatch as GetValue; any property not matched here falls through to the
            // base implementation.
            switch (((DataMember)prop).Name.Length)
            {
                case 4:
                    // Flow is a parent link, so it cannot be assigned directly; it changes only
                    // through SetParent and UnsetParent.
                    if ((DataProperty)prop == FlowProperty)
                        DataObjectImpl.ThrowCannotSetParentProperty("Flow");
                    break;
            }
            base.SetValue(prop, value);
        }

        /// <summary>
        /// Sets the parent of the object.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="property">The property of the parent object through which the child was accessible.</param>
        protected override void SetParent(DataObject parent, DataProperty property)
        {
            var nParentFlow = parent as Flow;

            if (nParentFlow != null)
            {
                // An item belongs to at most one flow: a second flow parent throws instead of
                // silently moving the item.
                if (_flow == null)
                {
                    Flow oValue = _flow;

                    // At this point oValue is always null and nParentFlow is not, so the
                    // assignment always runs.
                    if (oValue != nParentFlow)
                        DataObjectImpl.SetValue<Flow>(this, FlowProperty, nParentFlow, null, ref _flow);
                }

                else
                {
                    DataObjectImpl.ThrowObjectAlreadyHasAParent("Flow");
                }
            }

            // Non-flow parents are passed to the base class unchanged, and the Flow link is left
            // as it is.
            base.SetParent(parent, property);
        }

        /// <summary>
        /// Unsets the parent of the object.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        protected override void UnsetParent(DataObject parent)
        {
            // Only the current owning flow can clear the link; unsetting from any other parent
            // leaves Flow intact.
            if (parent == _flow)
            {
                Flow oValue = _flow;

                if (oValue != null)
                    DataObjectImpl.SetValue<Flow>(this, FlowProperty, null, null, ref _flow);
            }
            base.UnsetParent(parent);
        }
    }
}
