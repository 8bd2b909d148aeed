using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    /// <summary>
    /// Abstraction of a TextBlock or TextBox that has no content.
    ///
    /// Made in consonancy with exernal control's usage of textblocks and textboxes
    /// (and not with the model controls), so they only have things like Text exposed.
    /// </summary>
	public interface ITextElement
		
	{
        /// <summary>
        /// HasElement tells callers whether an underlying element exists, so they can check it
        /// before using the members below.
        /// </summary>
        bool HasElement { get; }
        /// <summary>
        /// Only the members needed for editing are exposed. Callers see nothing of the concrete
        /// TextBlock or TextBox beyond this surface.
        /// </summary>
        string Text { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		Thickness Padding { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		Thickness BorderThickness { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		TextAlignment TextAlignment { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		TextWrapping TextWrapping { get; set; }

		/// <summary>
		/// ActualWidth and ActualHeight are read-only results of layout, while Width and Height are
		/// settable requests. The two pairs can differ.
		/// </summary>
		double ActualWidth { get; }
		double ActualHeight { get; }

		//We actually use this within the SL/WPF code in certain places.
		double Width { get; set; }

		/// <summary>
		/// Left and Top position the element within its owner.
		/// </summary>
		double Left { get; set; }

		double Top { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		VerticalAlignment VerticalContentAlignment { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		HorizontalAlignment HorizontalContentAlignment { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		double Height { get; set; }
		
		/// <summary>
		/// Measure lets callers size the element against a constraint before it is arranged.
		/// </summary>
		void Measure(Size size);
		
		/// <summary>
		/// Gets the transformation from the TextBlock to another UI Element (usually it's parent)
		/// </summary>
		/// <param name="ownerControl">The UI Element to get the transformation relative to.</param>
		/// <returns>The transformation of the UI Element relative to another UI Element.</returns>
		GeneralTransform TransformToVisual(UIElement ownerControl);


		/// <summary>
		/// Clears the Font Family by setting it to null
		/// </summary>
		void ClearFontFamily();

		// used in external control adorners to adjust the size of the adorner as the editor changes bounds.
		// Also used to reposition the blocked ui.
		event SizeChangedEventHandler SizeChanged; 

		// For some reason on WPF and SL the size changed event
		// isn't fired when the text changes. I've added this hook
		// to expose the rendering process and get an earlier notification.
		event System.EventHandler LayoutUpdated;

		//We actually use this within the SL/WPF code in certain places.
		LineStackingStrategy LineStackingStrategy { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		double LineHeight { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		double FontSize { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		FontWeight FontWeight { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		FontStyle FontStyle { get; set; }

		//We actually use this within the SL/WPF code in certain places.
		FontFamily FontFamily { get; set; }
	}
}
