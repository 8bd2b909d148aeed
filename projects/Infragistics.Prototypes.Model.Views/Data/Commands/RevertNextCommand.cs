/*
 * A CommandRevert that also implements IAutoRevertCommand, reverting the scene through the
 * inherited Execute.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    public class RevertNextCommand : CommandRevert, IAutoRevertCommand
    {
        #region Constructors
        /// <summary>
        /// Stores id as SceneId and autoRevertDuration as Duration, which Execute passes on to
        /// SceneManager.Revert.
        /// </summary>
        public RevertNextCommand(string id, int autoRevertDuration)
            : base(id, autoRevertDuration)
        { }
        #endregion
    }
}
