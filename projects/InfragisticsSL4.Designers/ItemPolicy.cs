/*
 * Defines a base for policies that expose a set of model items and can be activated by several
 * users at once. Activate and Deactivate keep a reference count, and only the first activation and
 * the last deactivation reach the virtual hooks. Subclasses supply PolicyItems, may supply
 * surrogate items, and raise the two change events through the protected On methods.
 * FromFeatureProviderType maps a feature provider type to the policy type named by its
 * UsesItemPolicyAttribute, caching the answer per provider type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;

namespace Infragistics.Designers
{
    public abstract class ItemPolicy
    {
        // Members
        private int _activeCount;
        /// <summary>
        /// A shared empty array returned by the default GetSurrogateItems, so no array is allocated
        /// per call.
        /// </summary>
        private static readonly DataObject[] EmptyItems = new DataObject[0];
        /// <summary>
        /// Maps a feature provider type to its policy type. It also stores null for types without a
        /// usable attribute, so reflection runs once per provider type.
        /// </summary>
        private static readonly Dictionary<Type, Type> _ItemPolicyTypeCache = new Dictionary<Type, Type>();

        // ----------------------------------------------------------
        public IContainerServices Container { get; set; }

        // ----------------------------------------------------------
        public bool IsActive => _activeCount > 0;

        // ----------------------------------------------------------
        public abstract IEnumerable<DataObject> PolicyItems { get; }


        // ----------------------------------------------------------
        public virtual IEnumerable<DataObject> GetSurrogateItems(DataObject item)
        {
            // By default no item has surrogates.
            return EmptyItems;
        }

        // ----------------------------------------------------------
        public virtual bool IsSurrogate => false;

        // ----------------------------------------------------------
        public event EventHandler<PolicyItemsChangedEventArgs> PolicyItemsChanged;
        public event EventHandler<SurrogateItemsChangedEventArgs> SurrogateItemsChanged;

        // ----------------------------------------------------------
        public void Activate(IContainerServices containerServices)
        {
            _activeCount++;
            // Only the step from zero to one stores the container and runs the hooks; later calls
            // only count, so a container passed then is ignored. For example, Activate(a) then
            // Activate(b) leaves Container as a with a count of 2.
            if (_activeCount == 1)
            {
                Container = containerServices;
                // The parameterless hook runs before the overload taking the container, and
                // Container is already set for both.
                OnActivated();
                OnActivated(this.Container);
            }
        }

        // ----------------------------------------------------------
        public void Deactivate()
        {
            // Each Deactivate must match an earlier Activate, so the count never goes below zero.
            DataContract.Assert(_activeCount > 0, "_activeCount > 0");
            _activeCount--;
            // Only the last matching Deactivate runs OnDeactivated, and Container keeps its last
            // value.
            if (_activeCount == 0)
            {
                OnDeactivated();
            }
        }

        // ----------------------------------------------------------
        internal static Type FromFeatureProviderType(Type featureProviderType, IContainerServices containerServices)
        {
            if (featureProviderType == null)
                return null;

            Type result;
            // After the first lookup for a type, both hits and misses come from the cache.
            if (!_ItemPolicyTypeCache.TryGetValue(featureProviderType, out result))
            {
                UsesItemPolicyAttribute[] attributes =
                    (UsesItemPolicyAttribute[])featureProviderType.GetCustomAttributes(typeof(UsesItemPolicyAttribute), false);
                if (attributes.Length > 0)
                {
                    UsesItemPolicyAttribute attr = attributes[0] as UsesItemPolicyAttribute;
                    // The named type must derive from ItemPolicy; otherwise result stays null, and
                    // that null is cached as well.
                    if (attr != null
                        && attr.ItemPolicyType != null
                        && typeof(ItemPolicy).IsAssignableFrom(attr.ItemPolicyType))
                    {
                        result = attr.ItemPolicyType;
                    }
                }
                _ItemPolicyTypeCache.Add(featureProviderType, result);
            }
            return result;
        }

        // ----------------------------------------------------------
        protected virtual void OnActivated(IContainerServices container)
        {
        }

        // ----------------------------------------------------------
        protected virtual void OnActivated()
        {
        }

        // ----------------------------------------------------------
        protected virtual void OnDeactivated()
        {
        }

        // ----------------------------------------------------------
        protected virtual void OnPolicyItemsChanged(PolicyItemsChangedEventArgs e)
        {
            if (PolicyItemsChanged != null)
            {
                PolicyItemsChanged(this, e);
            }
        }

        // ----------------------------------------------------------
        protected virtual void OnSurrogateItemsChanged(SurrogateItemsChangedEventArgs e)
        {
            if (SurrogateItemsChanged != null)
            {
                SurrogateItemsChanged(this, e);
            }
        }
    }

    /// <summary>
    /// Marks a class with the ItemPolicy type it relies on; AllowMultiple is not set, so a class
    /// carries at most one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UsesItemPolicyAttribute : Attribute
    {
        // Members
        private readonly Type _itemPolicyType;

        public UsesItemPolicyAttribute(Type itemPolicyType)
        {
            _itemPolicyType = itemPolicyType;
        }

        // ----------------------------------------------------------
        public override bool Equals(object obj)
        {
            UsesItemPolicyAttribute other = obj as UsesItemPolicyAttribute;
            if (other == null)
                return false;
            // Two attributes are equal when they name the same policy type.
            return other.ItemPolicyType == ItemPolicyType;
        }

        // ----------------------------------------------------------
        public override int GetHashCode()
        {
            return _itemPolicyType.GetHashCode();
        }

        // ----------------------------------------------------------
        public Type ItemPolicyType
        {
            get { return _itemPolicyType; }
        }

    }
}
