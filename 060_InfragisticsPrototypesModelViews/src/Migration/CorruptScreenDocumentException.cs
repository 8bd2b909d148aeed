/*
 * Exception whose only constructor passes a message string to the base Exception.
 */
using System;

namespace Infragistics.Prototypes.Model.Views.Migration
{
	public class CorruptScreenDocumentException : Exception
	{

		public CorruptScreenDocumentException(string message) : base(message) { }
	}
}
