#pragma warning disable 108

using System;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate")]
    public abstract class CommandCondition : Infragistics.Models.Data.DataObject
    {
        /// <summary>
        /// Defines the instance of the <see cref="DataType"/> type
        /// that represents the type of the <see cref="CommandCondition"/> type. This type
        /// instance can also be accessed via the <see cref="DataObject.GetDataType"/>
        /// method on an instance of the <see cref="CommandCondition"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Data.Commands", "CommandCondition",
            DataTypeKind.Class,
            typeof(global::Infragistics.Prototypes.Model.Views.Data.Commands.CommandCondition),
            typeof(Infragistics.Models.Data.DataObject),
                null /* implementsTypes */,
            DataObjectImpl.ThrowCreateInstanceNotSupported,
            (type, collection) => LoadTypeMembers(type, collection));

        /// <summary>
        /// Defines the <see cref="DataProperty"/> object that represents the <see cref="IsWhile"/> property.
        /// </summary>
        /// <remarks>
        /// This property represents the while flag.
        /// </remarks>
        /// <seealso cref="IsWhile"/>
        public static readonly DataProperty IsWhileProperty = DataProperty.Create(DataTypeInstance, "IsWhile", typeof(bool), false, DataPropertyFlags.None);

        private bool _isWhile;


        /// <summary>
        /// Determines if the given condition matches the current state.
        /// </summary>
        /// <param name="condition">The condition to compare.</param>
        /// <returns>True if the conditions match.</returns>
        public abstract bool Matches(CommandCondition condition);

        /// <summary>
        /// Determines if the given execution context matches the current state.
        /// </summary>
        /// <param name="context">The command execution context to match.</param>
        /// <returns>True if the execution context is valid for the condition.</returns>
        public abstract bool Matches(CommandExecuteContext context);

        /// <summary>
        /// Calls the visitor's type specific visit method.
        /// </summary>
        /// <param name="visitor">The visitor to call.</param>
        /// <param name="args">The argument passed to the visitor.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062: Validate arguments of public methods")]
        public virtual void Visit<TArg>(ICommandVisitor<TArg> visitor, TArg args)
        {
            visitor.Visit(this, args);
        }

        /// <summary>
        /// Determines if the two conditions have the same type and are equal
        /// </summary>
        /// <param name="conditionA">The first condition.</param>
        /// <param name="conditionB">The second condition.</param>
        /// <returns>True if the conditions are equal, otherwise false.</returns>
        public static bool Matches(CommandCondition conditionA, CommandCondition conditionB)
        {
            return object.ReferenceEquals(conditionA, conditionB) || (conditionA != null && conditionA.Matches(conditionB));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandCondition"/> class.
        /// </summary>
        public CommandCondition()
        {
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(IsWhileProperty);
        }

        /// <summary>
        /// Gets the <see cref="DataType"/> instance that represents the <see cref="DataObject"/> type.
        /// </summary>
        /// <returns>An instance of <see cref="DataType"/>.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        public override DataType GetDataType()
        {
            return CommandCondition.DataTypeInstance;
        }

        /// <summary>
        /// This method is used to write the current state of the object using the given <see cref="IDataPropertyWriter"/>.
        /// </summary>
        /// <param name="writer"> The property value writer to write the current state of the data object. </param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteBool(IsWhileProperty, this._isWhile);
            base.WriteValues(writer);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (object.ReferenceEquals(prop, IsWhileProperty))
                    {
                        return this.IsWhile;
                    }

                    break;
            }

            return base.GetValue( prop, createDefaultInstance);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "The method does not access instance data and can be marked as static (Shared in Visual Basic)")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (object.ReferenceEquals(prop, IsWhileProperty))
                    {
                        this.IsWhile = (bool)value;
                        return ;
                    }

                    break;
            }

            base.SetValue( prop, value);
        }

        /// <summary>
        /// Gets or sets the IsWhile for this instance.
        /// </summary>
        /// <remarks>
        /// This property represents the while flag.
        /// </remarks>
        /// <value>A System.Boolean value.</value>
        public bool IsWhile
        {
            get
            {
                return this._isWhile ;
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            set
            {
                if (this._isWhile != value)
                {
                    DataObjectImpl.SetValue<bool>(this, IsWhileProperty, value, null, ref this._isWhile);
                }
            }
        }
    }
}
