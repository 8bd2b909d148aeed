#pragma warning disable 1591
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using Infragistics.Models.Data;

    /// <summary>
    /// Event arguments class used to pass Option along.
    /// </summary>
    public class OptionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Backing field for Option property.
        /// </summary>
        private readonly Infragistics.Prototypes.Model.Views.Controls.Option _option;

        /// <summary>
        /// Initializes a new OptionEventArgs.
        /// </summary>
        /// <param name="item">The underlying option.</param>
        public OptionEventArgs(Infragistics.Prototypes.Model.Views.Controls.Option item)
        {
            _option = item;
        }

        /// <summary>
        /// The DataType object representing this OptionEventArgs class.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = Infragistics.Models.Data.DataType.CreateNativeDataType(typeof(OptionEventArgs));

        /// <summary>
        /// Gets the underlying option.
        /// </summary>
        /// <returns>The Option.</returns>
        public Infragistics.Prototypes.Model.Views.Controls.Option Option
        {
            get
            {
                return _option;
            }
        }
    }
}

#pragma warning restore 1591
