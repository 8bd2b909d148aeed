using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
    #region DesignEffectMetadata Declaration

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DesignEffectMetadata : DataObject
    {

        #region Static Members

        /// <summary>
        /// Defines the type information for the <see cref="DesignEffectMetadata"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            @"Infragistics.Prototypes.Model.Views.Design",
            "DesignEffectMetadata",
            DataTypeKind.Class,
            typeof(DesignEffectMetadata), /* runtime type */
            typeof(DataObject), /* base type */ 
            null, /* dependents */
            delegate(DataType t) { return new DesignEffectMetadata(); }, /* creator function */
            null, /* [optional type memeber resolver] */
            null /* serializer */
        );

        #endregion // Static Members


        #region Public Properties

        public string ImageResource
        {
            get;
            set;
        }

        public string EffectName
        {
            get;
            set;
        }
        #endregion // Public Properties

        #region Constructors

		/// <summary>
        /// Creates a new instance of the <see cref="DesignEffectMetadata"/> class.
		/// </summary>
        public DesignEffectMetadata()
        {
            this.OnInitialized();
        }

        #endregion // Constructors



        #region Private Methods

		private void OnInitialized()
		{
		}

        #endregion // Private Methods

        #region Protected Methods

		/// <summary>
		/// Returns the <see cref="DataType"/> associated with the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

        #endregion // Protected Methods
    }

	#endregion // DesignEffectMetadata Declaration
}
