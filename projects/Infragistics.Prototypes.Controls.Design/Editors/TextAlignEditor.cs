/*
 * Provides a property-editor control that sets a TextAlignment from Left, Center and Right
 * template buttons. Each click wraps the new value in begin edit, property change and end edit, so
 * one click makes one edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
  public class TextAlignEditor : PropertyEditorControl
  {
    #region Construction
    public TextAlignEditor()
    {
      DefaultStyleKey = typeof(TextAlignEditor);
    }
    #endregion

    #region Dependency Properties

    /// <summary>
    /// Defaults to false; it is stored as a dependency property so the template can bind to it.
    /// </summary>
    public static readonly DependencyProperty IsCenterAlignmentButtonDisabledProperty =
      DependencyProperty.Register("IsCenterAlignmentButtonDisabled", typeof(bool), typeof(TextAlignEditor), new PropertyMetadata(false));

    #endregion

    #region Members
    private Button _left;
    private Button _right;
    private Button _center;
    #endregion

    #region Public Properties
    public bool IsCenterAlignmentButtonDisabled
    {
      get { return (bool)GetValue(IsCenterAlignmentButtonDisabledProperty); }
      set { SetValue(IsCenterAlignmentButtonDisabledProperty, value); }
    }
    #endregion

    #region PropertyEditorControl overrides
    public override Type GetControlExpectedType()
    {
      return typeof(TextAlignment);
    }

    public override void OnApplyTemplate()
    {

      // Detaches handlers from the buttons of an earlier template before fetching new ones. Only
      // _left is checked, because all three buttons are set together below.
      if (_left != null)
      {
        _left.Click -= Left; 
        _right.Click -= Right;
        _center.Click -= Center;
      }
        
      // No null checks follow, so the template must contain all three named buttons.
      _left = (Button)GetTemplateChild("LeftButton");
      _right = (Button)GetTemplateChild("RightButton");
      _center = (Button)GetTemplateChild("CenterButton");

      _left.Click += Left;
      _right.Click += Right;
      _center.Click += Center;
    }
    #endregion

    #region EventHandlers
    private void Center(object sender, RoutedEventArgs e)
    {
      Changed(TextAlignment.Center);
    }

    private void Right(object sender, RoutedEventArgs e)
    {
      Changed(TextAlignment.Right);
    }

    private void Left(object sender, RoutedEventArgs e)
    {
      Changed(TextAlignment.Left);
    }
    #endregion

    #region Private Methods
    private void Changed(TextAlignment justify)
    {
      RaiseBeginEdit();
      InvokePropertyChanged(justify);
      RaiseEndEdit();
    }
    #endregion
  }
}
