/*
 * Shows one GuidDataRef as clickable text and lets the user replace it by typing into an inline
 * editor with a pickup list. Clicking the empty or view text sets IsEditing, which swaps the
 * visible parts, focuses Editor and opens a Popup holding a RefLinkPickup placed just under the
 * editor. Typing passes the editor text to PickupForm.Update, either at once or through a 100 ms
 * timer. When the pickup form reports a selection, the new reference is pre-cached, assigned to
 * Ref, and editing ends. Hover state, editing state and Ref drive computed visibility properties,
 * raised by hand through NotifyPropertyChanged because the XAML binds to this control as its
 * DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
  public partial class RefLink : UserControl, System.ComponentModel.INotifyPropertyChanged
  {
    #region INotifyPropertyChanged implementation

    /// <summary>
    /// Raised for computed properties such as EmptyTextVisibility, which have no dependency
    /// property behind them, so bindings re-read them only when this event names them.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    public void NotifyPropertyChanged(string propertyName)
    {
      // PropertyChanged мы определили как событие энергетического типа, а так лучше не обращаться, поэтому для всех событий сделаем обертки-методы

      if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    } // NotifyPropertyChanged

    #endregion // INotifyPropertyChanged implementation

    #region Ref

    /// <summary>
    /// Every change of Ref runs RefUpdated. The default value is one GuidDataRef object, created
    /// when the property is registered.
    /// </summary>
    public static readonly DependencyProperty RefProperty = DependencyProperty.Register("Ref", typeof(GuidDataRef), typeof(RefLink), new PropertyMetadata(new GuidDataRef(), (ObjectSource, Args) => (ObjectSource as RefLink).RefUpdated()));

    public string EmptyString
    {
      get { return (string)GetValue(EmptyStringProperty); }
      set { SetValue(EmptyStringProperty, value); }
    }
    /// <summary>
    /// The change callback does nothing, so a new value raises no PropertyChanged from this
    /// control.
    /// </summary>
    public static readonly DependencyProperty EmptyStringProperty = DependencyProperty.Register("EmptyString", typeof(string), typeof(RefLink), new PropertyMetadata(null, (Obj, Args) => { }));

    /// <summary>
    /// The pickup's Kind follows Ref only when the form is an EntitiesPickup and Ref is an
    /// EntityRef; any other pair leaves the form as it is.
    /// </summary>
    private void RefUpdated()
    {
      if (PickupForm is EntitiesPickup && Ref is EntityRef)
      {
        (PickupForm as EntitiesPickup).Kind = (EntityRef)Ref;
      } // if

      // These are the properties whose getters read Ref.
      NotifyPropertyChanged("Ref");
      NotifyPropertyChanged("EmptyTextVisibility");
      NotifyPropertyChanged("ViewTextVisibility");
      NotifyPropertyChanged("ToolsOpacity");
      NotifyPropertyChanged("ToolsHitTestVisibility");
    }

    public GuidDataRef Ref
    {
      get { return (GuidDataRef)GetValue(RefProperty); }
      set { SetValue(RefProperty, value); }
    }

    #endregion

    #region TextStyle

    /// <summary>
    /// Plain property: the setter pushes the style straight to ViewText, and the getter returns the
    /// last value assigned here, not ViewText's current style.
    /// </summary>
    private Style _TextStyle;
    /// <summary>
    /// Задает для ViewText значение TextStyle отдельно, поскольку проверять в биндинге это не ловко
    /// </summary>
    public Style TextStyle
    {
      get { return _TextStyle; }
      set { _TextStyle = value; ViewText.Style = value; }
    }

    #endregion

    #region PickupForm

    /// <summary>
    /// The callback only raises PropertyChanged; RefLinkPickup receives the form once, in the
    /// Loaded handler.
    /// </summary>
    public static readonly DependencyProperty PickupFormProperty = DependencyProperty.Register("PickupForm", typeof(IRefPickup), typeof(RefLink), new PropertyMetadata(null,
      (ObjectSource, Args) =>
      {
        RefLink RefLink = ObjectSource as RefLink;
        RefLink.NotifyPropertyChanged("PickupForm");
      }));

    public IRefPickup PickupForm
    {
      get { return (IRefPickup)GetValue(PickupFormProperty); }
      set { SetValue(PickupFormProperty, value); }
    }

    #endregion

    #region IsEditing

    private bool _IsEditing = false;
    /// <summary>
    /// Switching editing on or off re-raises every property that reads IsEditing, then opens or
    /// closes the pickup popup.
    /// </summary>
    public bool IsEditing
    {
      get
      {
        return _IsEditing;
      }
      set
      {
        _IsEditing = value;
        NotifyPropertyChanged("EmptyTextVisibility");
        NotifyPropertyChanged("ViewTextVisibility");
        NotifyPropertyChanged("EditorVisibility");
        NotifyPropertyChanged("ToolsOpacity");
        NotifyPropertyChanged("ToolsHitTestVisibility");
        NotifyPropertyChanged("HighlightRectVisibility");

        if (value)
        {
          Editor.Focus();
          // Measuring with unbounded size makes DesiredSize.Height current before it is used to
          // place the popup.
          Editor.Measure(new Size(Double.MaxValue, Double.MaxValue));
          // The popup's offsets are given in root-visual coordinates, so the editor's top-left is
          // converted into them. For example, an editor at (120, 40) with a desired height of 24
          // opens the popup at (120, 64), right under the editor.
          var Position = Editor.TransformToVisual(System.Windows.Application.Current.RootVisual).Transform(new Point(0, 0));
          PickupPopup.HorizontalOffset = Position.X;
          PickupPopup.VerticalOffset = Position.Y + Editor.DesiredSize.Height;
          PickupPopup.IsOpen = true;
        }
        else
        {
          PickupPopup.IsOpen = false;
        }
      }
    }

    #endregion // Editing

    /// <summary>
    /// Shows the placeholder when Ref is null, or when Ref is empty and no editing is in progress.
    /// The setter discards any value.
    /// </summary>
    public Visibility EmptyTextVisibility
    {
      get
      {
        if (Ref == null) return Visibility.Visible;
        return Ref.IsEmpty && !IsEditing ? Visibility.Visible : Visibility.Collapsed;
      }
      set { }
    }

    /// <summary>
    /// Visible only for a non-null, non-empty Ref outside editing. During editing both this and
    /// EmptyTextVisibility are collapsed.
    /// </summary>
    public Visibility ViewTextVisibility
    {
      get
      {
        if (Ref == null) return Visibility.Collapsed;
        return Ref.IsEmpty || IsEditing ? Visibility.Collapsed : Visibility.Visible;
      }
      set { }
    }

    /// <summary>
    /// The editor is shown only while editing and only when Ref is not null.
    /// </summary>
    public Visibility EditorVisibility
    {
      get
      {
        if (Ref == null) return Visibility.Collapsed;
        return IsEditing ? Visibility.Visible : Visibility.Collapsed;
      }
      set { }
    }

    #region Конструктор

    /// <summary>
    /// Each instance creates its own pickup and popup here; they are wired together in the Loaded
    /// handler.
    /// </summary>
    private RefLinkPickup Pickup = new RefLinkPickup();
    private System.Windows.Controls.Primitives.Popup PickupPopup = new System.Windows.Controls.Primitives.Popup();

    public RefLink()
    {
      // The timer is created before InitializeComponent. Its callback stops the timer and then
      // reads Editor.Text, so the query is the text at the moment the timer fires.
      PickupTimer = new CALTADEX.GUI.TimerEx(100, () =>
      {
        PickupTimer.Stop();
        PickupForm.Update(Editor.Text);
      });

      InitializeComponent();
      // Binding the layout to this control lets the XAML read IsEditing, Ref and the visibility
      // properties directly.
      LayoutRoot.DataContext = this;

      Loaded += (Sender, Args) =>
      {
        // At design time no pickup is created or wired.
        if (System.ComponentModel.DesignerProperties.IsInDesignTool) return;

        // Without an assigned form, an EntitiesPickup is used, whose Kind is taken from Ref when
        // Ref is an EntityRef.
        if (PickupForm == null)
        {
          var DefaultPickup = new EntitiesPickup();
          if (Ref is EntityRef)
          {
            DefaultPickup.Kind = (EntityRef)Ref;
          } // if

          PickupForm = DefaultPickup;
        } // if

        // Gives RefLinkPickup the form to host and back references to Editor and this control,
        // which it needs for QueryString, for returning focus on Up and for ending editing on
        // Escape.
        Pickup.PickupForm = PickupForm;
        PickupPopup.Child = Pickup;
        Pickup.LostFocus += new RoutedEventHandler(Pickup_LostFocus);
        Pickup.Editor = Editor;
        Pickup.RefLink = this;
        Desktop.SetDesktop(Pickup, this);
        PickupForm.OnSelectionComplete += PickupForm_OnSelectionComplete;
        PickupForm.OnKeyPressed += PickupForm_OnKeyPressed;
      };
    }

    /// <summary>
    /// Up inside the pickup form returns focus to the editor; other keys are ignored here.
    /// </summary>
    private void PickupForm_OnKeyPressed(Key Key)
    {
      switch (Key)
      {
        case Key.Up:
          Editor.Focus();
          break;
      }
    }

    private void PickupForm_OnSelectionComplete(GuidDataRef SelectedRef)
    {
      DataRef NewRef = Ref.NewRef(); // Получаем ссылку правильного типа, полученный SelectedRef может быть ее подтипом, это приведет к трагедии в CopyFrom
      NewRef.CopyFrom(SelectedRef);

      // Ref is assigned only after PreCache calls back, and BeginInvoke queues the assignment on
      // this control's dispatcher whichever thread runs that callback.
      StorageCache.Current.PreCache(this, NewRef, () =>
        {
          Dispatcher.BeginInvoke(() =>
          {
            // The cast relies on NewRef having the same type as the current Ref.
            Ref = (GuidDataRef)NewRef;
            // Ending editing after Ref is set closes the popup and shows the new name.
            IsEditing = false;
          });
        });
    }

    private void Pickup_LostFocus(object sender, RoutedEventArgs e)
    {
      // Чтобы избежать превратностей времени и обратных вызовов (фокус приходит сначало на одного потом на второго)
      if (!CALTADEX.GUI.DependencyObjectHelper.IsFocused(Editor) && !CALTADEX.GUI.DependencyObjectHelper.IsFocused(Pickup))
      {
        IsEditing = false;
      } // if
    }

    private void EmptyHyperlink_Click(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Editing ends only if focus did not move into the pickup, so pressing Down to reach the
    /// results keeps the popup open.
    /// </summary>
    private void Editor_LostFocus(object sender, RoutedEventArgs e)
    {
      if (!CALTADEX.GUI.DependencyObjectHelper.IsFocused(Pickup))
      {
        IsEditing = false;
      } // if
    }

    /// <summary>
    /// Edits made while not editing, such as ViewText click filling in the name, are ignored;
    /// otherwise the update is left to the timer.
    /// </summary>
    private void Editor_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (!IsEditing) return;

      PickupTimer.Start();
    }

    /// <summary>
    /// Text input refreshes the pickup at once and stops any pending timer update.
    /// </summary>
    private void Editor_TextInput(object sender, TextCompositionEventArgs e)
    {
      if (!IsEditing) return;

      PickupTimer.Stop();
      PickupForm.Update(Editor.Text);
    }

    private CALTADEX.GUI.TimerEx PickupTimer;

    #endregion // Конструктор

    /// <summary>
    /// Down is marked handled so the TextBox does not process it, and focus moves to the first
    /// result through Pickup.SetFocus.
    /// </summary>
    private void Editor_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.Down:
          e.Handled = true;
          Pickup.SetFocus();
          break;
        case Key.Escape:
          // Почему-то передается только последний из нажатых клавиш (то есть, напимер, shift+escape придет как escape), надо кодить самим
          e.Handled = true;
          IsEditing = false;
          break;
      } // switch
    }

    #region Использование

    private void ViewHyperlink_Click(object sender, RoutedEventArgs e)
    {
    }
    
    /// <summary>
    /// Enters editing and refreshes the pickup right away with whatever text the editor still
    /// holds, cancelling a pending timer update.
    /// </summary>
    private void EmptyText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      e.Handled = true;
      IsEditing = true;
      PickupTimer.Stop();
      PickupForm.Update(Editor.Text);
    }

    /// <summary>
    /// Loads the current name into the editor and selects all of it, so typing replaces it. The
    /// pickup then gets an empty query rather than that name.
    /// </summary>
    private void ViewText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      e.Handled = true;
      // Set while IsEditing is still false, so Editor_TextChanged ignores this change.
      Editor.Text = Ref.PublicName;
      Editor.SelectionStart = 0;
      Editor.SelectionLength = Editor.Text.Length;
      IsEditing = true;
      PickupForm.Update("");
    }

    private void OpenButton_Click(object sender, EventArgs e)
    {
      Storage.Forms.OpenForm(Ref, this, null);
    }

    #endregion // Использование

    #region Появляющиеся кнопки

    /// <summary>
    /// Set only by the LayoutRoot mouse enter and leave handlers.
    /// </summary>
    private bool MouseIn = false;
    /// <summary>
    /// Tools are shown only when the pointer is over the control, no editing is in progress and Ref
    /// is not empty. ToolsHitTestVisibility uses the same test, so hidden buttons cannot be
    /// clicked.
    /// </summary>
    public double ToolsOpacity
    {
      get
      {
        return MouseIn && !IsEditing && !Ref.IsEmpty ? 1 : 0;
      }
    }
    public bool ToolsHitTestVisibility
    {
      get
      {
        return MouseIn && !IsEditing && !Ref.IsEmpty;
      }
    }

    /// <summary>
    /// The highlight ignores Ref and depends only on hover and editing.
    /// </summary>
    public Visibility HighlightRectVisibility
    {
      get
      {
        if (!MouseIn || IsEditing) return Visibility.Collapsed;
        return Visibility.Visible;
      }
    }

    /// <summary>
    /// Each hover change re-raises the three properties that read MouseIn.
    /// </summary>
    private void LayoutRoot_MouseEnter(object sender, MouseEventArgs e)
    {
      MouseIn = true;
      NotifyPropertyChanged("ToolsOpacity");
      NotifyPropertyChanged("ToolsHitTestVisibility");
      NotifyPropertyChanged("HighlightRectVisibility");
    }

    private void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
    {
      MouseIn = false;
      NotifyPropertyChanged("ToolsOpacity");
      NotifyPropertyChanged("ToolsHitTestVisibility");
      NotifyPropertyChanged("HighlightRectVisibility");
    }

    /// <summary>
    /// Replaces Ref with a new object from Ref.NewRef instead of changing the current one in place,
    /// so the value passes through the dependency property's change handling.
    /// </summary>
    private void ClearButton_Click(object sender, EventArgs e)
    {
      Ref = (GuidDataRef)Ref.NewRef();
    }

    #endregion // Появляющиеся кнопки
  }
}
