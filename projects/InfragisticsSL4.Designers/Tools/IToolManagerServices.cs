using Infragistics.Designers.Services;

namespace Infragistics.Designers.Tools
{
    /// <summary>
    /// Manager of tools.
    /// </summary>
    public interface IToolManagerServices : IToolServices
    {
        /// <summary>
        /// Updates tool tasks.
        /// </summary>
        /// <param name="tool">Tool.</param>
        void UpdateToolTasks(Tool tool);
    }
}
