/*
 * Marks a property with a validator type. As a MEF metadata attribute, its ValidatorType is
 * exposed as export metadata, and several can be stacked on one property.
 */
using System;
using System.ComponentModel.Composition;

namespace Infragistics.Reports
{
    /// <summary>
    /// A marker used for exporting components.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    internal sealed class ModelPropertyValidatorAttribute : Attribute
    {
        internal ModelPropertyValidatorAttribute(Type validatorType)
        {
            DataContract.NotNull(validatorType, "validatorType");
            this.ValidatorType = validatorType;
        }

        internal Type ValidatorType { get; set; }
    }
}
