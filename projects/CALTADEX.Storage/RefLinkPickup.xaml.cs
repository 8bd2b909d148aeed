/*
 * Hosts the pickup form shown in RefLink's popup and moves keyboard focus between that form and
 * the owning RefLink's editor. The form is kept as the sole child of PickupControl, set through
 * PickupForm, and the layout binds to this control so AddNewMessage follows the form. Editor and
 * RefLink are plain fields that RefLink fills in its Loaded handler; QueryString, the Up handlers
 * and Escape read them, so they must be set first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
  public partial class RefLinkPickup : UserControl, IQueryString, INotifyPropertyChanged
  {
    #region INotifyPropertyChanged implementation

    public event PropertyChangedEventHandler PropertyChanged;
    public void NotifyPropertyChanged(string propertyName)
    {
      // PropertyChanged мы определили как событие энергетического типа, а так лучше не обращаться, поэтому для всех событий сделаем обертки-методы

      if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    } // NotifyPropertyChanged

    #endregion // INotifyPropertyChanged implementation

    /// <summary>
    /// Какой-то из реальных объектов класса RefLink (RefLink.Pickup = this)
    /// </summary>
    public TextBox Editor;
    public RefLink RefLink;

    #region PickupForm

    /// <summary>
    /// The getter returns null when no form is hosted. The setter replaces any existing child, and
    /// the value must also be a FrameworkElement or the cast throws.
    /// </summary>
    public IRefPickup PickupForm
    {
      get
      {
        if (PickupControl.Children.Count == 0) return null;
        return (IRefPickup)PickupControl.Children[0];
      }
      set
      {
        if (PickupControl.Children.Count == 0)
        {
          PickupControl.Children.Add((FrameworkElement)value);
        }
        else
        {
          PickupControl.Children.Clear();
          PickupControl.Children.Add((FrameworkElement)value);
        } // if

        // AddNewMessage is computed from the form, so it is re-raised whenever the form changes.
        NotifyPropertyChanged("AddNewMessage");
      }
    }

    #endregion PickupForm

    #region QueryString

    /// <summary>
    /// Reads the shared editor live, so the query is whatever the user has typed so far.
    /// </summary>
    public string QueryString
    {
      get
      {
        return Editor.Text;
      }
    }

    #endregion // QueryString

    public string AddNewMessage
    {
      get
      {
        // Falls back to the literal "AddNew" until a form is hosted; otherwise the form's message
        // id is localized.
        if (PickupForm == null) return "AddNew";
        return Localization.Localize(PickupForm.AddNewMessageId);
      }
    }

    /// <summary>
    /// The result of SetFocusOnFirstResult is discarded, so when no result takes focus nothing else
    /// happens, unlike the Up handlers.
    /// </summary>
    public void SetFocus()
    {
      if (PickupForm.SetFocusOnFirstResult()) { }
    }

    public RefLinkPickup()
    {
      InitializeComponent();

      LayoutRoot.DataContext = this;
    }

    private void UserControl_LostFocus(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Up from the advanced search moves to the last result, or back to the editor when no result
    /// can take focus.
    /// </summary>
    private void AdvancedSearch_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Up:
          if (PickupForm.SetFocusOnLastResult()) { }
          else Editor.Focus(); // Если результат поиска пуст, фокус передастся обратно в Editor
          break;
      }
    }

    private void AddNew_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Up:
          if (PickupForm.SetFocusOnLastResult()) { }
          else Editor.Focus();
          break;
      }
    }


    /// <summary>
    /// Escape anywhere in the pickup ends editing on the owning RefLink, which also closes its
    /// popup.
    /// </summary>
    private void UserControl_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Escape:
          e.Handled = true;
          RefLink.IsEditing = false;
          break;
      } // switch
    }

    private void AddNew_Click(object sender, RoutedEventArgs e)
    {
      PickupForm.AddNew();
    }

    private void AdvancedSearchButton_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Both add entry points delegate to the hosted form's AddNew.
    /// </summary>
    private void AddNewButton_Click(object sender, EventArgs e)
    {
      PickupForm.AddNew();
    }

  }
}
