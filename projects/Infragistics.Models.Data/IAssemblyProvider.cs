/*
 * Provider contract that returns assemblies and raises an event when an assembly loads.
 */
using System;
using System.Reflection;


namespace Infragistics.Models.Data
{
	public interface IAssemblyProvider
	{
		Assembly[] GetAssemblies();
		event EventHandler<AssemblyLoadEventArgs> AssemblyLoad;
	}
}
