namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// An element that shows an image file of the project.
	/// </summary>
	public interface IImageSource
	{
		DocRef SourcePath { get; }
	}
}
