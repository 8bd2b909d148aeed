namespace Infragistics.Prototypes.Documents.Policies

{
    using System;
    using System.Collections.Generic;
    using Infragistics.Designers;
    using Infragistics.Designers.Services;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Visitors;

    /// <summary>
    /// A base class for policies that implement conditions based on property values.
    /// </summary>
    public abstract class PropertyMatchesPolicy : ItemPolicy
    {
        #region Member Variables

        /// <summary>
        /// Only elements whose property value currently matches are kept.
        /// </summary>
        private readonly IModelServices _modelServices;
        private readonly HashSet<DataObject> _models;

        #endregion //Member Variables

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="PropertyMatchesPolicy"/>.
        /// </summary>
        /// <param name="modelServices">The <see cref="IModelServices"/> for the document.</param>
        protected PropertyMatchesPolicy(IModelServices modelServices)
        {
            _modelServices = modelServices;
            _models = new HashSet<DataObject>();
        }

        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Returns the items to which the policy currently applies.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _models; }
        }

        /// <summary>
        /// Gets the <see cref="DataProperty"/> that is used to compute the policy.
        /// </summary>
        protected abstract DataProperty Property { get; }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Evaluates the <see cref="DataProperty"/> value to determine if <see cref="PolicyItems"/> includes the specified value.
        /// </summary>
        /// <param name="model">An instance of <see cref="DataObject"/> that is potentially part of the policy.</param>
        /// <param name="value">The value of the <see cref="Property"/> for the <paramref name="model"/>.</param>
        protected abstract bool MatchesValue(DataObject model, object value);

        /// <summary>
        /// Invoked when the policy is activated.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            _modelServices.ModelPropertyChanged += OnModelPropertyChanged;
            _modelServices.ModelAttached += OnModelAttached;
            _modelServices.ModelDetached += OnModelDetached;

            // The first fill when activated is silent; listeners see only later changes.
            foreach (DataObject model in _modelServices.RootModels)
            {
                // The lambda returns true on every model, so the visit never stops early.
                DataVisitor.VisitProperty(model, Property, (currModel, value) =>
                {
                    if (MatchesValue(currModel, value))
                    {
                        _models.Add(currModel);
                    }
                    return true;
                });
            }
        }

        /// <summary>
        /// Invoked when the policy is deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            _modelServices.ModelPropertyChanged -= OnModelPropertyChanged;
            _modelServices.ModelAttached -= OnModelAttached;
            _modelServices.ModelDetached -= OnModelDetached;
            _models.Clear();
            base.OnDeactivated();
        }

        private void OnModelAttached(object sender, DataObjectAttachedEventArgs e)
        {
            HashSet<DataObject> addedObjects = null;
            // All matching models in the attached subtree are gathered into one notification.
            DataVisitor.VisitProperty(e.Object, Property, delegate(DataObject model, object value)
            {
                if (MatchesValue(model, value) && _models.Add(model))
                {
                    if (addedObjects == null)
                    {
                        addedObjects = new HashSet<DataObject>();
                    }
                    addedObjects.Add(model);
                }
                return true;
            });
            if (addedObjects != null)
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, addedObjects, DataObject.EmptyDataObjects));
            }
        }

        /// <summary>
        /// Invoked on ModelDetached; removes the models in the detached subtree from the policy items.
        /// </summary>
        private void OnModelDetached(object sender, DataObjectDetachedEventArgs e)
        {
            HashSet<DataObject> removedObjects = null;
            DataVisitor.VisitProperty(e.Object, Property, delegate(DataObject model, object value)
            {
                if (_models.Remove(model))
                {
                    if (removedObjects == null)
                    {
                        removedObjects = new HashSet<DataObject>();
                    }
                    removedObjects.Add(model);
                }
                return true;
            });
            if (removedObjects != null)
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, removedObjects));
            }
        }

        private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Changes to any other property are ignored.
            if (e.Property == Property)
            {
                DataObject model = (DataObject)sender;
                // The new value is tested each time, so a model can join or leave as the value
                // changes; repeated matches are not reported twice because the set Add returns
                // false.
                if (MatchesValue(model, e.NewValue))
                {
                    if (_models.Add(model))
                    {
                        OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { model }, DataObject.EmptyDataObjects));
                    }
                }
                else
                {
                    if (_models.Remove(model))
                    {
                        OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { model }));
                    }
                }
            }
        }
        #endregion //Methods
    }
}
