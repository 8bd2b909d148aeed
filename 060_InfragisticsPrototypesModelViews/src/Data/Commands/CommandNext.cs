using Infragistics.Models.Data;

using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Represents a command that brings the next scene to the front of a current scene.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public partial class CommandNext
        :CommandSwitchTo
    {
    }
}
#region Generated Code
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using Infragistics.Models.Data;
    using System.CodeDom.Compiler;
    #region CommandNext
    /// <summary>
    /// Represents a command that brings the next scene to the front of a current scene.
    /// </summary>
    public partial class CommandNext : CommandSwitchTo
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandNext"/> class.
        /// </summary>
        public CommandNext()
            : base()
        {
        }
        #endregion Constructors
        #region Base class overrides
        /// <inheritdoc/>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion Base class overrides
        #region Public Properties
        /// <summary>
        /// Returns or sets the <see cref="DataType"/> for the object.
        /// </summary>
        public static readonly new DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandNext", DataTypeKind.Entity, typeof(CommandNext), typeof(CommandSwitchTo), null, t => new CommandNext(), null, null);
        #endregion Public Properties
    }

    #endregion CommandNext

}
#endregion Generated Code
