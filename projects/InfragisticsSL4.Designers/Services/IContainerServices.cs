using System;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// Defines the contract for <strong>ContainerServices</strong> which allow access to MEF export
    /// of certain type or traverse the parts of the container.
    /// <p/>The ContainerServices class exposed by the default container used in VSE is a thread safe implementation of <see cref="IContainerServices"/>.
    /// </summary>
    /// <remarks>
    /// <p/>This interface extends MEF's approach in a way required by Converged.
    /// </remarks>
    public interface IContainerServices
    {
        /// <summary>
        /// Resolves a generic type.
        /// </summary>
        /// <typeparam name="T">T type.</typeparam>
        /// <returns>The instance of resolved T type or 'null'.</returns>
        T GetExportedValue<T>();

        /// <summary>
        /// Resolves a specified type.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <returns>The instance of resolved T type or 'null'.</returns>
        object GetExportedValue(Type type);

        /// <summary>
        /// Resolves a generic type which was registered with the specified name.
        /// </summary>
        /// <typeparam name="T">Type.</typeparam>
        /// <param name="contractName">Name.</param>
        /// <returns>Resolved instance or 'null' if not found.</returns>
        T GetExportedValue<T>(string contractName);

        /// <summary>
        /// Resolves a generic type which is optional to be registered.
        /// </summary>
        /// <typeparam name="T">Type.</typeparam>
        /// <returns>Resolved instance or 'null' if not found.</returns>
        T GetExportedValueOrDefault<T>();

        /// <summary>
        /// Allows you to register programatically a new instance in the container.
        /// </summary>
        /// <typeparam name="T">Type.</typeparam>
        /// <param name="exportedValue">Optional instance to be registered.</param>
        void ComposeExportedValue<T>(T exportedValue)
            where T : class;
    }
}
