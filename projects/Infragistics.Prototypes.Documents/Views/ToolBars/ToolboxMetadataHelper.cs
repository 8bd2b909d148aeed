/*
 * Holds constants for one part of the partial ToolboxMetadataHelper class: a public flag and
 * several string keys.
 */
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Model.Views.Editors;
using System.Windows;
using Controls = Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars {
  public partial class ToolboxMetadataHelper {

    /// <summary>
    /// Being const, this true value is compiled into any code that reads it.
    /// </summary>
    public const bool IsEnabledTurnedOn = true;

    /// <summary>
    /// Private, so only the parts of this partial class can read these keys.
    /// </summary>
    private const string CanvasBackgroundPropertyEditorKey = "CanvasBackground";
    private const string CanvasSizePropertyEditorKey = "CanvasSize";
    private const string ViewboxSizePropertyEditorKey = "ViewboxSize";
    private const string DesignTimeOpacityEditorKey = "DesignTimeOpacity";
    private const string ScreenpartEditorKey = "ScreenpartPE";
  }
}
