namespace Infragistics.Models.Data.Tests
{
	/// <summary>
	/// A plain object, not a data object: the model reaches it through a proxy.
	/// </summary>
	public class Label
	{
		public string Text;
	}

	public static class LabelDataType
	{
		public static readonly DataProxyType Instance = new DataProxyType("Infragistics.Models.Data.Tests", "LabelProxy", typeof(Label), (t, members) => members.Add(TextProperty));
		public static readonly DataProperty TextProperty = new DataProxyProperty<Label>(Instance, "Text", typeof(string), l => l.Text, (l, v) => { l.Text = (string)v; return l; });
	}
}
