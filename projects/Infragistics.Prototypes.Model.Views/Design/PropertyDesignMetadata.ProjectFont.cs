namespace Infragistics.Prototypes.Model.Views.Design
{
	public partial class PropertyDesignMetadata
	{
		/// <summary>
		/// Gets or sets whether a new control's property starts with the project's default font value (set by the controls' metadata, read by the designer's ControlInit).
		/// </summary>
		public bool InitsWithDefaultProjectFontValue
		{
			get;
			set;
		}
	}
}
