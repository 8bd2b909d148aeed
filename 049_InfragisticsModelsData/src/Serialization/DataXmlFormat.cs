namespace Infragistics.Models.Data.Serialization
{
	/// <summary>
	/// Output dialect for XML serialization: the model's own format or XAML.
	/// </summary>
	public enum DataXmlFormat
	{
		ModelsXml,
		Xaml
	}
}
