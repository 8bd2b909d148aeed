using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Windows.Input;
using KeyEventArgs = Infragistics.Prototypes.Model.Views.Controls.KeyEventArgs;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	#region KeyCondition Declaration

	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class KeyCondition : CommandCondition
	{

		#region Static Members

		/// <summary>
		/// Defines the type information for the <see cref="KeyCondition"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			@"Infragistics.Prototypes.Model.Views.Data.Commands",
			"KeyCondition",
			DataTypeKind.Class,
			typeof(KeyCondition), /* runtime type */
			typeof(CommandCondition), /* base type */ 
			null, /* dependents */
			delegate(DataType t) { return new KeyCondition(); }, /* creator function */
			LoadTypeMembers, /* [optional type memeber resolver] */
			null /* serializer */
		);

		/// <summary>
		/// Identifies the <see cref="Key"/> property.
		/// </summary>
		public static readonly DataProperty KeyProperty = DataProperty.Create(DataTypeInstance, "Key", KeyDataType.Instance, 0, DataPropertyFlags.None);

		/// <summary>
		/// Identifies the <see cref="Modifiers"/> property.
		/// </summary>
		public static readonly DataProperty ModifiersProperty = DataProperty.Create(DataTypeInstance, "Modifiers", ModifierKeysDataType.Instance, 0, DataPropertyFlags.None);

        #endregion // Static Members


        #region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="KeyCondition"/> class.
		/// </summary>
		public KeyCondition()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="KeyCondition"/> class.
		/// </summary>
        public KeyCondition(Key key)
			: this(key, ModifierKeys.None)
		{

		}


		/// <summary>
		/// An initializing constructor that takes all properties with required values.
		/// </summary>
        public KeyCondition(Key key, ModifierKeys modifiers)
		{
			this.Key = key;
			this.Modifiers = modifiers;
		}

        #endregion // Constructors


        #region Fields

        private Key _key;
        private ModifierKeys _modifiers;

		#endregion // Fields


		#region Object Overrides

		/// <summary>
		/// Returns a string that represents the current <see cref="KeyCondition"/> instance.
		/// </summary>
		/// <returns>
		/// A string that represents the current <see cref="KeyCondition"/> instance.
		/// </returns>
		public override string ToString()
		{
			return (this.Modifiers != ModifierKeys.None ? this.Modifiers.ToString().Replace(", ", "+") + "+" : string.Empty) + this.Key;
		}

		#endregion // Object Overrides

        #region Methods

        public override bool Matches(CommandCondition condition)
        {
            KeyCondition keyCondition = condition as KeyCondition;
            return keyCondition != null && keyCondition.Key == this.Key && keyCondition.Modifiers == this.Modifiers;
        }

        public override bool Matches(CommandExecuteContext context)
        {
            KeyEventArgs args = context.Arguments as KeyEventArgs;
            return args != null && args.Key == _key && args.Modifiers == _modifiers;
        }

        #endregion

        #region Protected Methods

		/// <summary>
		/// A method called to load type member during static type construction.
		/// </summary>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// Optimize the initial list capacity
			collection.Capacity = 2;

			// Add properties declared on this type
			collection.Add(KeyProperty);
			collection.Add(ModifiersProperty);
		}

		/// <summary>
		/// Returns the <see cref="DataType"/> associated with the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes instance properties and values to the specified writer.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteEnum(KeyProperty, Key, KeyDataType.Instance.Flags);
			writer.WriteEnum(ModifiersProperty, Modifiers, ModifierKeysDataType.Instance.Flags);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Returns the value of the specified property.
		/// </summary>
		/// <param name="prop">The <see cref="DataProperty"/> whose value should be returned.</param>
		/// <param name="createDefaultInstance">Specified whether to create an instance for collection and reference properties to return an empty value instead of null.</param>
		/// <returns>The current value of the property.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 3: // 'Key'
					if (object.ReferenceEquals(prop, KeyProperty))
						return this.Key;

					break;
				case 9: // 'Modifiers'
					if (object.ReferenceEquals(prop, ModifiersProperty))
						return this.Modifiers;

					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the specified property.
		/// </summary>
		/// <param name="prop">The <see cref="DataProperty"/> whose value should be set.</param>
		/// <param name="value">The new value of the property.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 3: // 'Key'
					if (object.ReferenceEquals(prop, KeyProperty))
					{
						this.Key = (Key)value;
						return;
					}

					break;
				case 9: // 'Modifiers'
					if (object.ReferenceEquals(prop, ModifiersProperty))
					{
						this.Modifiers = (ModifierKeys)value;
						return;
					}

					break;
			}

			base.SetValue(prop, value);
		}

        #endregion // Protected Methods

        #region Public Properties

        public Key Key
        {
            get { return _key; }
            set
            {
                if (_key != value)
                {
                    DataObjectImpl.SetValue(this, KeyProperty, value, null, ref _key);
                }
            }
        }

        public ModifierKeys Modifiers
        {
            get { return _modifiers; }
            set
            {
                if (_modifiers != value)
                {
                    DataObjectImpl.SetValue(this, ModifiersProperty, value, null, ref _modifiers);
                }
            }
        }
        #endregion // Public Properties
    }

	#endregion // KeyCondition Declaration
}
