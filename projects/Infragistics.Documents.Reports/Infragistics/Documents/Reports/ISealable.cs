/*
 * A contract for objects that can be frozen against further changes by calling Seal.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace Infragistics.Documents.Reports
{
	public interface ISealable
	{
		bool			IsSealed { get; }
		void			Seal();
	}
}
