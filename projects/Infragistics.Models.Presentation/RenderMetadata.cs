using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Presentation
{
    /// <summary>Contains metadata about how a model is visually represented.</summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class RenderMetadata : DataObject
    {
        /// <summary>Describes the <see cref="RenderMetadata"/> type.</summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Presentation", "RenderMetadata", DataTypeKind.Class, typeof(RenderMetadata), typeof(DataObject), null, t => new RenderMetadata(), null, null);

        #region Properties
        /// <summary>Gets or sets whether the model should be treated as a view container.
        /// <remarks>A view container is a model that contains view instances as children (usually the model of a view manager).</remarks></summary>
        public bool IsViewContainer { get; set; }
        #endregion

        /// <summary>Gets the type description of this model.</summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}
