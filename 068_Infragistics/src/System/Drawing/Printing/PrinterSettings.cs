namespace System.Drawing.Printing
{
	#region internal class PrinterSettings

	/// <summary>
	/// This class is never instanced inside the product but required for a silverlight only interface.
	///</summary>
	internal class PrinterSettings
	{
	} 

	#endregion // internal class PrinterSettings
}
