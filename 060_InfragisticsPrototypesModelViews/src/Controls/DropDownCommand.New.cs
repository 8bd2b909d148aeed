/*
 * Construction runs Initialize, which sets Text to empty through the setter. The field starts as
 * null, which differs from empty, so validation and SetValue run even on a new instance.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;

    public partial class DropDownCommand
    {
        public DropDownCommand()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.Text = string.Empty;
        }
    }
}
