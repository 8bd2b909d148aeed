using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    #region SceneCondition Declaration

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SceneCondition : CommandCondition
    {

        #region Static Members

        /// <summary>
        /// Defines the type information for the <see cref="SceneCondition"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            @"Infragistics.Prototypes.Model.Views.Data.Commands",
            "SceneCondition",
            DataTypeKind.Class,
            typeof(SceneCondition), /* runtime type */
            typeof(CommandCondition), /* base type */ 
            null, /* dependents */
            delegate(DataType t) { return new SceneCondition(); }, /* creator function */
            LoadTypeMembers, /* [optional type memeber resolver] */
            null /* serializer */
        );

        /// <summary>
        /// Identifies the <see cref="Scene"/> property.
        /// </summary>
        public static readonly DataProperty SceneProperty = DataProperty.Create(DataTypeInstance, "Scene", typeof(string), string.Empty, DataPropertyFlags.None);

        #endregion // Static Members


        #region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="SceneCondition"/> class.
		/// </summary>
		public SceneCondition()
		{
			this.Initialize();
		}

		/// <summary>
		/// An initializing constructor that takes all properties with required values.
		/// </summary>
        public SceneCondition(string scene)
		{
			this.Scene = scene;
		}

        #endregion // Constructors


        #region Fields

        private string _scene;

		#endregion // Fields

        #region Methods

        public override bool Matches(CommandCondition condition)
        {
            SceneCondition sceneCondition = condition as SceneCondition;
            return sceneCondition != null && sceneCondition.Scene == this.Scene;
        }

        public override bool Matches(CommandExecuteContext context)
        {
            SceneAppliedEventArgs args = context.Arguments as SceneAppliedEventArgs;
            return args != null && args.Scene == Scene;
        }

        #endregion

        #region Protected Methods

		/// <summary>
		/// A method called to load type member during static type construction.
		/// </summary>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// Optimize the initial list capacity
			collection.Capacity = 1;

			// Add properties declared on this type
			collection.Add(SceneProperty);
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
			writer.WriteString(SceneProperty, _scene);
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
				case 5: // 'Scene'
					if (object.ReferenceEquals(prop, SceneProperty))
						return this.Scene;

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
				case 5: // 'Scene'
					if (object.ReferenceEquals(prop, SceneProperty))
					{
						this.Scene = (string)value;
						return;
					}

					break;
			}

			base.SetValue(prop, value);
		}

        #endregion // Protected Methods

        #region Public Properties

        public string Scene
        {
            get { return _scene; }
            set
            {
                if (_scene != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Scene");
                    DataObjectImpl.SetValue(this, SceneProperty, value, null, ref _scene);
                }
            }
        }
        #endregion // Public Properties

        #region Private Methods

        /// <summary>
        /// Initializes default values for all instance fields.
        /// </summary>
        private void Initialize()
        {
            this.Scene = string.Empty;
        }
        #endregion // Private Methods
    }

	#endregion // SceneCondition Declaration
}
