namespace Infragistics.Models.Data.Serialization
{
	/// <summary>
	/// Output dialect for XML serialization: the model's own format or XAML.
	/// </summary>
	public enum DataXmlFormat
	{
		ModelsXml,
		Xaml,

		// names the callers use for the model's own format: the reader still detects the format from the document's
		// processing instruction and namespace, and indentation comes from the writer settings' flag
		Xml = ModelsXml,
		Default = ModelsXml,
		Detect = ModelsXml,
		Beautified = ModelsXml,
		Compact = ModelsXml,
		ElementsMode = ModelsXml,
		ClassAttributes = ModelsXml
	}
}
