/*
 * Value record naming one bound property, optionally an extension property with its owning type,
 * together with an IEvaluationSource that may be null.
 */
using System;

namespace Infragistics.Models.Data.Bindings.Evaluation
{
    internal struct DataBoundProperty
    {
        #region Fields

        public Type ExtensionPropertyOwner;
        public string PropertyName;
        public IEvaluationSource Source;
        #endregion //Fields

        #region Constructor
        public DataBoundProperty(Type extensionPropertyOwner, string propertyName, IEvaluationSource source)
        {
            ExtensionPropertyOwner = extensionPropertyOwner;
            PropertyName = propertyName;
            Source = source;
        }
        #endregion //Constructor

        #region Base Class Overrides

        public override string ToString()
        {
            // Formats as source, then the owner's name if there is one, then the property name;
            // for example S.Owner.Name or S.Name, where S is the source's ToString.
            return this.Source + "." + (this.ExtensionPropertyOwner != null ? this.ExtensionPropertyOwner.Name + "." : string.Empty) + this.PropertyName;
        }

        #endregion //Base Class Overrides

        #region Internal Methods
        public void Clear()
        {
            Source = null;
            ExtensionPropertyOwner = null;
            PropertyName = null;
        }

        /// <summary>
        /// Names must be equal. An extension property then matches only when the stored owner is
        /// its owning data type's InstanceType, and a plain property only when no owner is stored.
        /// </summary>
        public bool HasProperty(DataProperty property)
        {
            if (PropertyName == property.Name)
            {
                if (property.IsExtension)
                {
                    if (ExtensionPropertyOwner == property.OwnerDataType.InstanceType)
                    {
                        return true;
                    }
                }
                else
                {
                    if (ExtensionPropertyOwner == null)
                    {
                        return true;
                    }
                }
            }

            return false;   
        }

        #endregion //Internal Methods
    }
}
