namespace Infragistics.Controls.Editors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Command source object for the XamNumericEditor control.
    /// </summary>
    public class XamNumericEditorCommandSource : CommandSource
    {
        /// <summary>
        /// Gets/sets XamNumericEditor command type.
        /// </summary>
        public XamNumericEditorCommand CommandType { get; set; }

        /// <summary>
        /// Resolves ICommand corresponding to the XamWebNumericEditor command.
        /// </summary>
        /// <returns>ICommand for the command source.</returns>
        protected override ICommand ResolveCommand()
        {
            // An unknown command type resolves to null, so this source then has no command.
            switch (this.CommandType)
            {
                case XamNumericEditorCommand.Increase:
                    return new IncreaseCommand();
                case XamNumericEditorCommand.Decrease:
                    return new DecreaseCommand();
                default:
                    return null;
            }
        }
    }
}
