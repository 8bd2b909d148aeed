/*
 * A control that stands for one entry of a drop-down button: a label, a command to run, and a flag
 * that marks it as a separator. DropDownButton calls Execute when its main button is clicked or
 * when this entry is picked from its combo box. The command receives this DropDownAction itself as
 * its parameter, and it runs only while the control is enabled and a command is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    public class DropDownAction : Control
    {
        public DropDownAction()
        {
            this.DefaultStyleKey = typeof(DropDownAction);
        }

        public bool IsSeparator
        {
            get { return (bool) this.GetValue(IsSeparatorProperty); }
            set { this.SetValue(IsSeparatorProperty, value); }
        }

        public string Label
        {
            get { return (string) this.GetValue(LabelProperty); }
            set { this.SetValue(LabelProperty, value); }
        }

        public ICommand Action
        {
            get { return (ICommand) this.GetValue(ActionProperty); }
            set { this.SetValue(ActionProperty, value); }
        }

        /// <summary>
        /// Only IsSeparator is set here, so Label and Action stay null; DropDownActionComboBox
        /// gives such items its SeparatorStyle when one is set.
        /// </summary>
        public static DropDownAction BuildSeparator()
        {
            return new DropDownAction() { IsSeparator = true };
        }

        internal void Execute(DropDownButton button)
        {
            // The command is passed this entry, not the button that triggered it.
            if (base.IsEnabled && this.Action != null)
            {
                this.Action.Execute(this);
            }
        }

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label", typeof (string), typeof (DropDownAction), null);

        public static readonly DependencyProperty ActionProperty = DependencyProperty.Register(
            "Action", typeof (ICommand), typeof (DropDownAction), null);

        /// <summary>
        /// Defaults to false, so entries are ordinary actions unless marked.
        /// </summary>
        public static readonly DependencyProperty IsSeparatorProperty = DependencyProperty.Register(
            "IsSeparator", typeof (bool), typeof (DropDownAction), new PropertyMetadata(false));
    }
}
