/*
 * Provides a property-editor control that sets a vertical alignment from Top, Center, Bottom and
 * Stretch template buttons. Each button part is optional, and each click wraps the new value in
 * begin edit, property change and end edit, so one click makes one edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
  public class VerticalAlignmentEditor : PropertyEditorControl
  {
    #region Construction
    public VerticalAlignmentEditor()
    {
      DefaultStyleKey = typeof(VerticalAlignmentEditor);
    }
    #endregion

    #region Members
    private Button _top;
    private Button _center;
    private Button _bottom;
    private Button _stretch;
    #endregion

    #region PropertyEditorControl overrides

    public override Type GetControlExpectedType()
    {
      return typeof(VerticalAlignment);
    }

    /// <summary>
    /// Handlers are attached on every template application without detaching earlier ones. A
    /// missing button part is skipped, so its alignment cannot be chosen from the editor.
    /// </summary>
    public override void OnApplyTemplate()
    {
     _top = (Button)GetTemplateChild("TopButton");
     _center = (Button)GetTemplateChild("CenterButton");
     _bottom = (Button)GetTemplateChild("BottomButton");
     _stretch = (Button)GetTemplateChild("StretchButton");
     
     if (_top != null)
        _top.Click += new RoutedEventHandler(Top);
      if (_center != null)
        _center.Click += new RoutedEventHandler(Center);
      if (_bottom != null)
        _bottom.Click += new RoutedEventHandler(Bottom);
      if (_stretch != null)
        _stretch.Click += new RoutedEventHandler(Stretch);
    }
    #endregion

    #region EventHandlers
    private void Top(object sender, RoutedEventArgs e)
    {
      Changed( VerticalAlignment.Top);
    }

    private void Center(object sender, RoutedEventArgs e)
    {
      Changed(VerticalAlignment.Center);
    }

    private void Bottom(object sender, RoutedEventArgs e)
    {
      Changed(VerticalAlignment.Bottom);
    }

    private void Stretch(object sender, RoutedEventArgs e)
    {
      Changed(VerticalAlignment.Stretch);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// The begin and end calls around the change make each click a single edit.
    /// </summary>
    private void Changed(VerticalAlignment alignment)
    {
      RaiseBeginEdit();
      InvokePropertyChanged(alignment);
      RaiseEndEdit();
    }
    #endregion
  }

}
