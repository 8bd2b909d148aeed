using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
    #region DesignActionMetadata Declaration

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DesignActionMetadata : DataObject
    {

        #region Static Members

        /// <summary>
        /// Defines the type information for the <see cref="DesignActionMetadata"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            @"Infragistics.Prototypes.Model.Views.Design",
            "DesignActionMetadata",
            DataTypeKind.Class,
            typeof(DesignActionMetadata), /* runtime type */
            typeof(DataObject), /* base type */ 
            null, /* dependents */
            delegate(DataType t) { return new DesignActionMetadata(); }, /* creator function */
            null, /* [optional type memeber resolver] */
            null /* serializer */
        );

        #endregion // Static Members

        #region Public Properties

        public bool Ignore
        {
            get;
            set;
        }

        public string ShortName
        {
            get;
            set;
        }
        #endregion // Public Properties

        #region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="DesignActionMetadata"/> class.
		/// </summary>
		public DesignActionMetadata()
		{
		}

        #endregion // Constructors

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

	#endregion // DesignActionMetadata Declaration
}
