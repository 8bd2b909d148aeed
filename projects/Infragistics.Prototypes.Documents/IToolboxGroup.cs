using System.Windows;

namespace Infragistics.Prototypes.Documents
{
	/// <summary>
	/// Interface defined to handle the initializing of a toolbox group
	/// </summary>
	public interface IToolboxGroup
	{
		/// <summary>
		/// Gets the control of the group.
		/// </summary>
		FrameworkElement GroupControl { get; }

		/// <summary>
		/// Initialized the group's data with a given IToolbox.
		/// </summary>
		/// <param name="toolbox">The toolbox to use to initialize the group.</param>
		void Initialize(IToolbox toolbox);

		/// <summary>
		/// Called when the toolbox is unloaded.
		/// </summary>
		void OnUnloaded();
	}
}
