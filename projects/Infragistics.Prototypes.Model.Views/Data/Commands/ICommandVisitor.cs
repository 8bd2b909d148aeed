using Infragistics.Prototypes.Model.Views.Animations;
using System;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Visitor that implements structural pattern to visit commands directly.
    /// </summary>
    /// <typeparam name="T">Type of the argument that is passed to the visitation method.</typeparam>
    public interface ICommandVisitor<in T>
    {
        /// <summary>
        /// One overload for each command type, so each visitor handles every command kind.
        /// </summary>
        void Visit(CommandClose command, T arg);

        void Visit(CommandBack command, T arg);

        void Visit(CommandApply command, T arg);

        void Visit(CommandNavigate command, T arg);

        void Visit(CommandNext command, T arg);

        void Visit(CommandSwitchTo command, T arg);

        void Visit(CommandGoTo command, T arg);

        void Visit(CommandRevert command, T arg);

        void Visit(CommandOpenUrl command, T arg);

        /// <summary>
        /// A conditional command and its condition are visited separately.
        /// </summary>
        void Visit(ConditionalCommand command, T arg);

        void Visit(CommandCondition condition, T arg);
    }
}
