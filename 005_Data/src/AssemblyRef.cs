/// <summary>
/// Holds constant strings describing the assembly, for use in assembly-level attributes.
/// </summary>
internal class AssemblyRef
	{
		/// <summary>
		/// Assembly name
		/// </summary>
		internal const string AssemblyName = "RalmeFen.Data.AnnotationsDataManager.v14.1";
		/// <summary>
		/// Assembly product
		/// </summary>
		internal const string AssemblyProduct = "Infragistics Ultimate";
		/// <summary>
		/// Assembly description base
		/// </summary>
		internal const string AssemblyDescriptionBase = "AnnotationsDataManager for Silverlight";
		/// <summary>
		/// Product suffix.
		/// </summary>
		internal const string ProductTitleSuffix = "";
	}
