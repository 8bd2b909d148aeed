using System;
using System.ComponentModel.Composition.Primitives;

namespace Infragistics.Designers.Services
{
	/// <summary>
	/// The service, providing an access to the MEF container.
	/// </summary>
	public interface IPrivateContainerServices
	{
		/// <summary>
		/// Gets the value for the specified type.
		/// </summary>
		/// <typeparam name="T">The requested type.</typeparam>
		/// <returns>The value for the specified type.</returns>		
		T GetExportedValue<T>();

		/// <summary>
		/// Gets the value for the specified type.
		/// </summary>		
		/// <param name="type">The value of the specified type.</param>		
		/// <returns>The value for the specified type.</returns>
		object GetExportedValue(Type type);

		/// <summary>
		/// Gets the value known by the given contract name.
		/// </summary>
		/// <typeparam name="T">The type of the value to return.</typeparam>
		/// <param name="contractName">The contract name of the exported value.</param>
		/// <returns>The value known by the given contract name.</returns>
		T GetExportedValue<T>(string contractName);

		/// <summary>
		/// Gets the value for the specified type.
		/// </summary>
		/// <typeparam name="T">The type of the value to be returned</typeparam>
		/// <returns>The value for the specified type.</returns>
		T GetExportedValueOrDefault<T>();

		/// <summary>
		/// Composes a value and provides it as an available export in the container.
		/// </summary>
		/// <typeparam name="T">The type of the value that is composed and exposed.</typeparam>
		/// <param name="exportedValue">The value that is composed and exposed.</param>
		void ComposeExportedValue<T>(T exportedValue);

		/// <summary>
		/// Composes a part with the container.
		/// </summary>
		/// <param name="part">A part to compose.</param>
		void ComposePart(object part);
	}
}
