/*
 * Provides a property-editor control that edits a font choice through a combo box found in its
 * template. The combo lists every entry of a fixed font table, plus a suggested group built from
 * the project's last used fonts. OnApplyTemplate finds the combo, wires its events and calls
 * LoadValues, and ValueChanged keeps the selection in step with the edited value. Hovering an item
 * previews that font by pushing it as the value, leaving the item restores the selected one, and
 * closing the drop-down without a choice reverts to the original value. View-editor transaction
 * events record the font before an edit, so that a changed font is saved as last used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Type = System.Type;
using System.Windows.Input;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;
using Platforms = Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
  public class FontEditor : PropertyEditorControl
  {
    #region Private Members
    /// <summary>
    /// Supplies the last-used font list read by LoadValues, and stores a font chosen in a
    /// transaction.
    /// </summary>
    private readonly IProjectOptions _projectOptions;
    /// <summary>
    /// Gives the current device, which decides the iOS availability flags, and raises the
    /// transaction events subscribed in Activated.
    /// </summary>
    private readonly ViewEditor _viewEditor;
    private ExpandableComboBox _combo;
    /// <summary>
    /// Set while the pointer is over a combo item, so the value holds a hover preview rather than a
    /// committed choice.
    /// </summary>
    private bool _mouseEnter;
    /// <summary>
    /// Records that opening the drop-down began an edit, so ComboBoxDropDownClosed knows it must
    /// end that edit and revert.
    /// </summary>
    private bool _beginEditRaised;
    /// <summary>
    /// Font held when a view-editor transaction starts, compared in TransactionEnded to tell
    /// whether the font changed.
    /// </summary>
    private FontInfo _valueBeforeTransactionStart;
    /// <summary>
    /// Set while ValueChanged moves the selection itself, so OnComboBoxSelectionChanged does not
    /// treat that move as a user choice.
    /// </summary>
    private bool _selectingValue;
    #endregion

    #region Construction
    public FontEditor(IProjectOptions projectOptions, ViewEditor viewEditor)
    {
      DefaultStyleKey = typeof(FontEditor);
      
      // Handles arrow keys and Escape while the drop-down is open; see ComboBoxEditorKeyDown.
      KeyDown += ComboBoxEditorKeyDown;
      Unloaded += FontEditorUnloaded;
      
      _projectOptions = projectOptions;
      _viewEditor = viewEditor;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Builds a new dictionary on every access, keyed by the same string as FontId. A FontInfo
    /// defaults to WinOnly false and WorksOnIOS true, so only the listed flags differ from that.
    /// </summary>
    private static Dictionary<string, FontInfo> SupportedFonts
    {
      get
      { 
        Dictionary<string, FontInfo> fonts = new Dictionary<string, FontInfo>();
        fonts.Add("Arial", new FontInfo(){ FontId = "Arial"});
        fonts.Add("Arial Black", new FontInfo(){FontId = "Arial Black", WorksOnIOS = false});
        fonts.Add("Arial Unicode MS", new FontInfo(){FontId = "Arial Unicode MS"});
        fonts.Add("Calibri", new FontInfo(){FontId = "Calibri", WinOnly = true, WorksOnIOS = false});
        fonts.Add("Cambria", new FontInfo(){FontId = "Cambria", WinOnly = true, WorksOnIOS = false});
        fonts.Add("Candara", new FontInfo(){FontId = "Candara", WinOnly = true, WorksOnIOS = false});
        fonts.Add("Consolas", new FontInfo(){FontId = "Consolas", WinOnly = true, WorksOnIOS = false});
        fonts.Add("Constantia", new FontInfo(){FontId = "Constantia", WinOnly = true, WorksOnIOS = false});
        fonts.Add("Corbel", new FontInfo(){FontId = "Corbel", WinOnly = true, WorksOnIOS = false});
        fonts.Add("Courier New", new FontInfo(){FontId = "Courier New"});
        fonts.Add("Georgia", new FontInfo(){FontId = "Georgia"});
        fonts.Add("Lucida Grande", new FontInfo(){FontId = "Lucida Grande", WorksOnIOS = false});
        fonts.Add("Open Sans", new FontInfo(){FontId = "Open Sans"});
        fonts.Add("Roboto", new FontInfo(){FontId = "Roboto"});
        fonts.Add("Roboto Condensed", new FontInfo(){FontId = "Roboto Condensed"});
        fonts.Add("Source Sans Pro", new FontInfo(){FontId = "Source Sans Pro"});
        fonts.Add("Symbol", new FontInfo(){FontId = "Symbol", WinOnly = true, WorksOnIOS = false});
        fonts.Add("Tahoma", new FontInfo(){FontId = "Tahoma"});
        fonts.Add("Times New Roman", new FontInfo(){FontId = "Times New Roman"});
        fonts.Add("Trebuchet MS", new FontInfo(){FontId = "Trebuchet MS"});
        fonts.Add("Verdana", new FontInfo(){FontId = "Verdana"});

        return fonts;
      }
    }

    /// <summary>
    /// Each entry comes from a fresh SupportedFonts lookup, so it matches other entries by FontId
    /// through Equals rather than as the same instance.
    /// </summary>
    private static List<FontInfo> SuggestedFonts
    {
      get 
      {
        List<FontInfo> fonts = new List<FontInfo>();
        fonts.Add(SupportedFonts["Open Sans"]);
        fonts.Add(SupportedFonts["Roboto"]);
        fonts.Add(SupportedFonts["Roboto Condensed"]);
        fonts.Add(SupportedFonts["Source Sans Pro"]);
        return fonts;
      }      
    }
    #endregion

    #region public overridden methods
    /// <summary>
    /// Transaction handlers are attached only while the editor is active and removed in
    /// Deactivated, so an inactive editor does not record last-used fonts.
    /// </summary>
    public override void Activated()
    {
      base.Activated();
      _viewEditor.BeforeStart += TransactionStarting;
      _viewEditor.Ended += TransactionEnded;
    }

    public override void Deactivated()
    {
      base.Deactivated();
      _viewEditor.BeforeStart -= TransactionStarting;
      _viewEditor.Ended -= TransactionEnded;
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      _combo = GetTemplateChild("ComboBox") as ExpandableComboBox;
      if (_combo != null)
      {
        _combo.SelectionChanged += OnComboBoxSelectionChanged;
        _combo.Opened += ComboBoxDropDownOpened;
        _combo.Closed += ComboBoxDropDownClosed;
        _combo.ItemMouseEnter += ComboBoxItemMouseEnter;
        _combo.ItemMouseLeave += ComboBoxItemMouseLeave;
      }
      
      // Runs after the combo lookup but outside the null check, so the template must supply a
      // "ComboBox" part for LoadValues to work.
      LoadValues();
    }
    #endregion

    
    #region public methods
    public void LoadValues()
		{
      // Initializing stays true while items and the selection are set, so
      // OnComboBoxSelectionChanged ignores these programmatic changes.
      Initializing = true;

      bool isMac = EnvironmentHelper.IsMac;
      bool isIOS = Platforms.Devices.IsIOS(_viewEditor.View.CurrentDevice.Id);
      ObservableCollection<FontViewModel> viewModels = new ObservableCollection<FontViewModel>();
			foreach (var supportedFont in SupportedFonts.Values)
			{
        viewModels.Add(new FontViewModel(){FontInfo = supportedFont, IsMac = isMac, IsIOS = isIOS});
			}
      _combo.ItemsSource = viewModels;

      // Example: last used ["Georgia", "Roboto", "Foo"] gives Georgia (Roboto is already
      // suggested, and Foo is not supported), followed by Open Sans, Roboto, Roboto Condensed and
      // Source Sans Pro.
      ObservableCollection<FontViewModel> suggestedViewModels = new ObservableCollection<FontViewModel>();
      foreach (string lastUsedFont in _projectOptions.GetLastUsedFonts())
      {
        if (SupportedFonts.ContainsKey(lastUsedFont))
        {
          // Fonts that are already in SuggestedFonts are skipped here, because the loop below adds
          // them after the last-used ones.
          if (!SuggestedFonts.Any(f => f.FontId == lastUsedFont))
            suggestedViewModels.Add(viewModels.First(viewModel => viewModel.FontInfo.FontId == lastUsedFont));
        }
      }
      foreach (FontInfo suggestedFont in SuggestedFonts)
      {
        if (!suggestedViewModels.Any(si => si.FontInfo == suggestedFont))
          suggestedViewModels.Add(viewModels.First(viewModel => viewModel.FontInfo.FontId == suggestedFont.FontId));
      }
      _combo.SuggestedItemsSource = suggestedViewModels;

      // A value that is not a FontInfo leaves the combo with no selection.
      FontInfo font = Value as FontInfo;
      if (font != null)
        SelectFontInfo(font, viewModels);
      Initializing = false;
    }

    public override Type GetControlExpectedType()
    {
      return typeof(FontInfo);
    }
    #endregion

    #region public static methods
    /// <summary>
    /// An id missing from the table still gets a FontInfo with the default flags, so it counts as
    /// available on every platform.
    /// </summary>
    public static FontInfo GetFont(string id)
    {
      if (SupportedFonts.ContainsKey(id))
        return SupportedFonts[id];
      return new FontInfo() { FontId = id };
    }
    #endregion

    

    #region protected methods
    protected override void ConfigureEditEvents()
    {
    }

    protected override void ValueChanged()
    {
      // While a hover preview is shown, the selection is left on the committed item instead of
      // moving to the previewed font.
      if (_mouseEnter) 
        return;
      
      // ApplyTemplate gives OnApplyTemplate a chance to set _combo when the value arrives before
      // the template is applied.
      if (_combo == null) 
        ApplyTemplate();

      if (_combo != null)
      {
        var font = Value as FontInfo;
        _selectingValue = true;
        SelectFontInfo(font, _combo.ItemsSource as ObservableCollection<FontViewModel>);
        _selectingValue = false;
      }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Matches an item by FontId through FontInfo.Equals. A font missing from the list is added
    /// with the current platform flags so it can be shown as selected, and null clears the
    /// selection.
    /// </summary>
    private void SelectFontInfo(FontInfo font, ObservableCollection<FontViewModel> itemsSource)
    {
      if (font != null)
      {
        bool isMac = EnvironmentHelper.IsMac;
        bool isIOS = Platforms.Devices.IsIOS(_viewEditor.View.CurrentDevice.Id);
        FontViewModel vm = itemsSource.FirstOrDefault(itS => itS.FontInfo.Equals(font));
        if(vm == null)
        {
          vm = new FontViewModel(){FontInfo = font, IsMac = isMac, IsIOS = isIOS};
          itemsSource.Add(vm); // such font is not in the list, but is supported, add it
        }
        _combo.SelectedValue = vm;
      }
      else
        _combo.SelectedValue = null;
    }
    #endregion

    #region Event Handlers
    private void TransactionStarting(object sender, UndoableTransactionEventArgs e)
    {
      _valueBeforeTransactionStart = Value as FontInfo;
    }

    /// <summary>
    /// The != test compares references, not FontIds, so any value instance other than the one
    /// recorded at start is saved as last used.
    /// </summary>
    private void TransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
    {
      if (Value is FontInfo && _valueBeforeTransactionStart != Value)
      {
        //Store last used fonts in Project properties, for the lastUsedFonts suggested group
        FontInfo font = Value as FontInfo;
        _projectOptions.SetLastUsedFont(font.FontId);
      }
    }

    private void ComboBoxEditorKeyDown(object sender, KeyEventArgs e)
    {
      // With the drop-down open, arrow keys and Escape are marked handled so they do not reach
      // elements outside the editor. Escape closes the list, and the arrow keys keep it open.
      if ((e.Key == Key.Escape || e.Key == Key.Left || e.Key == Key.Up || e.Key == Key.Right ||
          e.Key == Key.Down)
        && _combo.IsDropDownOpen)
      {
        e.Handled = true;
        _combo.IsDropDownOpen = e.Key != Key.Escape;
      }
    }


    /// <summary>
    /// Ends a hover preview by pushing back the selected font, or NotSetValue when nothing is
    /// selected.
    /// </summary>
    private void ComboBoxItemMouseLeave(object sender, EventArgs e)
    {
      if (!_mouseEnter) 
        return;

      _mouseEnter = false;
      var viewModel = _combo.SelectedValue as FontViewModel;
      if (viewModel != null)
        InvokePropertyChanged(viewModel.FontInfo);
      else
        InvokePropertyChanged(DataPropertyEditor.NotSetValue);
    }

    private void ComboBoxItemMouseEnter(object sender, EventArgs e)
    {
      _mouseEnter = true;
      // Assumes the sender is a ListBoxItem whose DataContext is a FontViewModel.
      var listBoxItem = (ListBoxItem)sender;
      var font = (listBoxItem.DataContext as FontViewModel).FontInfo;
      InvokePropertyChanged(font);
    }


    private void OnComboBoxSelectionChanged(object sender, EventArgs e)
    {
      if (Initializing || _selectingValue)
        return;

      // Commits the choice: the value is pushed and the edit ended. _beginEditRaised is cleared
      // before the drop-down closes, so ComboBoxDropDownClosed does not revert to OriginalValue.
      var font = (_combo.SelectedValue as FontViewModel).FontInfo;

      // invoke the property changed so the new value can be propagated to the other property editors
      InvokePropertyChanged(font);
      RaiseEndEdit();
      _beginEditRaised = false;
      _mouseEnter = false;
      _combo.IsDropDownOpen = false;
    }

    void FontEditorUnloaded(object sender, RoutedEventArgs e)
    {
      _mouseEnter = false;
      _combo.IsDropDownOpen = false;
    }

    void ComboBoxDropDownOpened(object sender, EventArgs e)
    {
      // The current device can change between openings, so the iOS flags are refreshed before the
      // list is shown.
      UpdateIsIos();
      RaiseBeginEdit();
      _beginEditRaised = true;
    }

    /// <summary>
    /// Setting IsIOS raises change notices for Opacity and Tooltip, so items re-dim and update
    /// their tooltips for the current device.
    /// </summary>
    private void UpdateIsIos()
    {
      bool isIOS = Platforms.Devices.IsIOS(_viewEditor.View.CurrentDevice.Id);
      foreach (var item in _combo.ItemsSource)
      {
        FontViewModel viewModel = item as FontViewModel;
        viewModel.IsIOS = isIOS;
      }

      foreach (var item in _combo.SuggestedItemsSource)
      {
        FontViewModel viewModel = item as FontViewModel;
        viewModel.IsIOS = isIOS;
      }
    }

    /// <summary>
    /// Reached without a selection (for example Escape, or clicking away), this restores
    /// OriginalValue and undoes any hover preview before ending the edit.
    /// </summary>
    void ComboBoxDropDownClosed(object sender, EventArgs e)
    {
      if (_beginEditRaised)
      {
        InvokePropertyChanged(OriginalValue);
        RaiseEndEdit();
        _beginEditRaised = false;
      }
    }
		#endregion

    #region nested classes

    /// <summary>
    /// Equality and the hash use FontId only, so two instances with the same id but different flags
    /// count as the same font.
    /// </summary>
    public class FontInfo
    {

      public string FontId { get; set; }
      public bool WinOnly { get; set; }

      public bool WorksOnIOS { get; set; }

      public FontInfo()
      {
        WinOnly = false;
        WorksOnIOS = true;
      }

      public override bool Equals(object obj)
      {
        FontInfo fi = obj as FontInfo;
        if (fi == null)
          return false;
        return fi.FontId == FontId;
      }

      public override int GetHashCode()
      {
        return FontId.GetHashCode();
      }
    }

   public class FontViewModel : ViewModelBase
    {
      private bool _isIOS;
      public FontInfo FontInfo { get; set; }
      public bool IsMac { get; set; }

      public bool IsIOS
      {
        get { return _isIOS; }
        set { SetValue(ref _isIOS, value, "IsIOS", "Opacity", "Tooltip"); }
      }

      /// <summary>
      /// Dims an item to 0.5 when its font is Windows-only on a Mac, or unsupported on an iOS
      /// device, and otherwise returns 1.
      /// </summary>
      public double Opacity
      { 
        get
        { 
          if (((IsMac && FontInfo.WinOnly) || (IsIOS && !FontInfo.WorksOnIOS)))
            return 0.5;
          return 1;
        }
      }

      /// <summary>
      /// The Windows check runs first. For example, Calibri on a Mac with an iOS device shows the
      /// Windows message.
      /// </summary>
      public string Tooltip
      { 
        get
        { 
          if (IsMac && FontInfo.WinOnly)
            return "This font is only available on Windows";

          if (IsIOS && !FontInfo.WorksOnIOS)
            return "This font is not available on iOS";
          return null;
        }
      }

      public override bool Equals(object obj)
      {
        FontViewModel fvm = obj as FontViewModel;
        if (fvm == null)
          return false;
        return fvm.FontInfo.Equals(FontInfo);
      }

      public override int GetHashCode()
      {
        return FontInfo.GetHashCode();
      }
    }

    #endregion
  }
}
