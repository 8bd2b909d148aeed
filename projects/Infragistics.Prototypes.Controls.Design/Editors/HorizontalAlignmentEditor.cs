/*
 * Provides a property-editor control that sets a horizontal alignment from four template buttons.
 * Each click runs begin edit, property change and end edit, so the change forms one edit. On
 * activation, the StretchEnabled property is turned off unless every edited object supports
 * stretch mode and horizontal resizing. The nested EditableProperty exposes the BootstrapContainer
 * horizontal alignment of a DataObject to the property editor, and turns on auto height when
 * Stretch is set for objects whose metadata requests it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Design;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
  public class HorizontalAlignmentEditor : PropertyEditorControl
  {
    #region Construction

    public HorizontalAlignmentEditor()
    {
      DefaultStyleKey = typeof(HorizontalAlignmentEditor);
    }

    #endregion

    #region Public Dependency Properties

    /// <summary>
    /// Defaults to true. Activated resets it to true and then clears it when any value source rules
    /// stretching out.
    /// </summary>
    public static readonly DependencyProperty StretchEnabledProperty =
      DependencyProperty.Register("StretchEnabled", typeof(bool), typeof(HorizontalAlignmentEditor), new PropertyMetadata(true));

    public bool StretchEnabled
    {
      get { return (bool)GetValue(StretchEnabledProperty); }
      set { SetValue(StretchEnabledProperty, value); }
    }

    #endregion

    #region Members
    private Button _left;
    private Button _right;
    private Button _center;
    private Button _stretch;
    #endregion

    #region PropertyEditorControl overrides

    public override Type GetControlExpectedType()
    {
      return typeof(HorizontalAlignment);
    }

    /// <summary>
    /// Each button part is optional. A missing part is skipped, so its alignment cannot be chosen
    /// from the editor.
    /// </summary>
    public override void OnApplyTemplate()
    {
      _left = (Button)GetTemplateChild("LeftButton");
      _center = (Button)GetTemplateChild("CenterButton");
      _right = (Button)GetTemplateChild("RightButton");
      _stretch = (Button)GetTemplateChild("StretchButton");
      
      if (_left != null)
        _left.Click += new RoutedEventHandler(Left);
      if (_center != null)
        _center.Click += new RoutedEventHandler(Center);
      if (_right != null)
        _right.Click += new RoutedEventHandler(Right);
      if (_stretch != null)
        _stretch.Click += new RoutedEventHandler(Stretch);
    }

    public override void Activated()
    {
      StretchEnabled = true;
      // Casts each value source to DataObject and reads its DesignMetadata. Example: with two
      // objects selected, if one has a ResizeDirection without the Horizontal bit, the loop sets
      // false and stops.
      foreach (object valueSource in this.ValueSources)
      {
        DataObject valueSourceDO = valueSource as DataObject;
        DesignMetadata metadata = valueSourceDO.GetDataType().GetMetadata<DesignMetadata>(true);
        // Bitwise test on ResizeDirection, which is true when the Horizontal flag is absent.
        if(!metadata.SupportsStretchMode || (metadata.ResizeDirection & ResizeDirections.Horizontal) == ResizeDirections.None)
        {
          StretchEnabled = false;
          break;
        }
      }
    }
    #endregion

    #region EventHandlers
    private void Left(object sender, RoutedEventArgs e)
    {
      Changed(HorizontalAlignment.Left);
    }

    private void Center(object sender, RoutedEventArgs e)
    {
      Changed(HorizontalAlignment.Center);
    }

    private void Right(object sender, RoutedEventArgs e)
    {
      Changed(HorizontalAlignment.Right);
    }

    private void Stretch(object sender, RoutedEventArgs e)
    {
      Changed(HorizontalAlignment.Stretch);
    }
    #endregion
    
    #region Private Methods
    /// <summary>
    /// The begin and end calls around the change make each click a single edit.
    /// </summary>
    private void Changed(HorizontalAlignment value)
    {
      RaiseBeginEdit();
      InvokePropertyChanged(value);
      RaiseEndEdit();
    }
    #endregion

    #region Nested Types

    public class EditableProperty : Infragistics.Models.PropertyEditor.EditableProperty
    {
      /// <summary>
      /// Supplies the IDesignMetadata whose AutoHeightOnStretch decides whether SetValue also
      /// switches auto height on.
      /// </summary>
      private IControlDesignPeerFactory _peerFactory;
      public EditableProperty(IControlDesignPeerFactory peerFactory)
      {
        Editor = new EditorAttribute(typeof(HorizontalAlignmentEditor));
        Category = PropertyEditorCategories.Layout;
        Position = new GridPosition { Column = 0, Row = 0, VerticalAlignment = VerticalAlignment.Top };
        IsBrowsable = true;
        _peerFactory = peerFactory;
      }

      /// <summary>
      /// Applies to any DataObject; SetValue casts directly and assumes this check passed.
      /// </summary>
      public override bool IsDefinedFor(object obj)
      {
        return obj is DataObject;
      }

      public override string Name
      {
        get { return BootstrapContainer.HorizontalAlignmentExtensionProperty.Name; }
      }

      public override Type PropertyType
      {
        get { return typeof(HorizontalAlignment); }
      }

      public override object GetValue(object obj)
      {
        DataObject dataObject = obj as DataObject;
        if (dataObject == null)
          return true;

        return BootstrapContainer.GetHorizontalAlignment(dataObject);
      }

      public override void SetValue(object obj, object value)
      {
        DataObject dataObject = (DataObject)obj;
        IDesignMetadata metadata = _peerFactory.GetPeer<IDesignMetadata>(dataObject);
        var horizontalAlignment = (HorizontalAlignment)value;
        // Auto height is set before the alignment, and only for Stretch. Other alignments leave
        // the auto-height setting unchanged.
        if (horizontalAlignment == HorizontalAlignment.Stretch && metadata.AutoHeightOnStretch)
        {
          //When horizontal alignment is Stretch, auto Height is (likely) to be more desirable than flexible.
          BoundsHelper.SetAutoHeight(dataObject, true);
        }
        BootstrapContainer.SetHorizontalAlignment(dataObject, horizontalAlignment);
      }
    }
    #endregion
  }
}
