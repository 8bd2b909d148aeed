using System.Linq;

internal class AssemblyRef
{
#region Members

	/// <summary>
	/// The version suffix in this name has to match the compiled assembly, or lookups by this name
	/// will fail.
	/// </summary>
	internal const string AssemblyName = "RalmeFen.Controls.Editors.XamDateTimeInput.v12.1";


	//  This is the resource key base to be used for when retrieving localized resources from Strings.resx in the main Infragistics.Controls.Editors dll.  
	//  This will return a resource string being loaded from the main Xam dll.
	public const string BaseResourceName = "Infragistics.Controls.Editors.strings";


	internal const string AssemblyDescriptionBase = "XamDateTimeInput Component for Silverlight";

	internal const string AssemblyProduct = "Infragistics NetAdvantage for Silverlight";

	internal const string Configuration = "Trial";

	/// <summary>
	/// The leading space keeps the suffix apart when it is appended to a product title.
	/// </summary>
	internal const string ProductTitleSuffix = " [Trial]";

	#endregion //Members

	#region Constructors

	public AssemblyRef()
	{
	}

	#endregion //Constructors

}
