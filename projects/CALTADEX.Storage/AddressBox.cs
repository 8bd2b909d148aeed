/*
 * Displays the Info address as read-only text; choosing the box opens an AddressInfoForm over a
 * copy of Info in a modal dialog, and the dialog's callback writes the form's Address back.
 */
using System;
using System.Windows;

using CALTADEX.Maps;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
  public class AddressBox : TextBoxEx
  {
    /// <summary>
    /// A null Info clears the text, while an Info whose Raw is null leaves the current text
    /// unchanged.
    /// </summary>
    public static readonly DependencyProperty InfoProperty = DependencyProperty.Register("Info", typeof(AddressInfo), typeof(AddressBox), new PropertyMetadata((Object)null, (Obj, Args) => {
      if (Args.NewValue == null)
        (Obj as AddressBox).Text = "";
      else if (((AddressInfo)Args.NewValue).Raw != null)
        (Obj as AddressBox).Text = ((AddressInfo)Args.NewValue).Raw;
    }));

    public AddressInfo Info
    {
      get { return (AddressInfo)GetValue(InfoProperty); }
      set { SetValue(InfoProperty, value); }
    }

    public AddressBox()
    {
      IsReadOnly = true;
      HasOpenButton = false;

      OnChoose += () =>
      {
        var Form = new AddressInfoForm();
        var Candidate = new AddressInfo();
        Candidate.CopyFrom(Info);
        Form.DataContext = Candidate;
        Desktop.ShowModal(this, Form,
          () => 
          {
            Text = Form.Address.Raw;
            // The existing Info is changed in place rather than reassigned, so the change callback
            // above does not run; that is why Text is set directly first.
            Info.CopyFrom(Form.Address);
          }
        );
      };
    }
  }
}
