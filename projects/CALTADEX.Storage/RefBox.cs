/*
 * Shows a DataRef as read-only text and lets the user pick or open it. The Choose action runs a
 * picker, limited to folders when FoldersOnly is set, whose callback refreshes the text. The Open
 * action shows the referenced entity's form. Update rebuilds the text from the current Ref, both
 * after a pick and whenever the Ref property changes, including through a binding.
 */
using System.Windows;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
	public class RefBox : TextBoxEx
	{
        public RefBox()
        {
            // The text is derived from Ref, so the user cannot type into it.
            IsTextEditable = false;
            OnChoose += () =>
            {
                if (Ref == null)
                    return;
                if (FoldersOnly)
                    Forms.ChooseFolder(Ref, this, () => Update());
                else
                    Forms.Choose(Ref, this, () => Update());
            };
            OnOpen += () =>
            {
                if (Ref == null)
                    return;
                // An empty reference has nothing to open, so no form is shown.
                if (Ref.IsEmpty)
                    return;
                Forms.OpenForm(Ref, this, null);
            };
        }

        public static readonly DependencyProperty RefProperty =
            DependencyProperty.Register("Ref", typeof(DataRef), typeof(RefBox), new PropertyMetadata(null,
                       delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
                       {
                           (Obj as RefBox).Update();
                       }));

        public DataRef Ref
        {
            get { return (DataRef)GetValue(RefProperty); }
            set
            {
                SetValue(RefProperty, value);
            }
        }

        /// <summary>
        /// Reports the Ref binding as the main binding, so base-class code that works on it targets
        /// the reference rather than the displayed text.
        /// </summary>
        public override System.Windows.Data.BindingExpression GetMainBinding()
        {
            return this.GetBindingExpression(RefProperty);
        }

        public static readonly DependencyProperty FoldersOnlyProperty =
            DependencyProperty.Register("FoldersOnly", typeof(bool), typeof(RefBox), new PropertyMetadata(false,
                       delegate(DependencyObject Obj, DependencyPropertyChangedEventArgs Args)
                       {
                       }));

        public bool FoldersOnly
        {
            get { return (bool)GetValue(FoldersOnlyProperty); }
            set
            {
                SetValue(FoldersOnlyProperty, value);
            }
        }

        public void Update()
        {
            if (Ref == null)
                Text = "";
            else
                Text = Ref.ToString();
        }

    }
}
