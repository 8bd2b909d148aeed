namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a Button that can appear at the end of a TabMultiItem UI
    /// </summary>
    public class MultiTabCommandButton : System.Windows.Controls.Button
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiTabCommandButton"/> class.
        /// </summary>
        public MultiTabCommandButton()
        {
            // Selects the default style keyed on this type, so the button does not take the plain
            // Button look.
            this.DefaultStyleKey = typeof(MultiTabCommandButton);
        }

        #endregion Constructor
   }
}
