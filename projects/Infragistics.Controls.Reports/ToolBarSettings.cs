/*
 * Stores each toolbar part's visibility in a dictionary keyed by the property's own name, which
 * the compiler supplies as the caller member name. Each property is therefore a one-line Get/Set
 * pair. A part that was never set reads as Visible, and every set raises PropertyChanged for that
 * property.
 */
namespace Infragistics.Controls.Reports
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;

    /// <summary>
    /// Which parts of the viewer's toolbar are shown. Every part is visible unless set otherwise.
    /// </summary>
    public class ToolBarSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds only the parts that were set; a missing key means Visible.
        /// </summary>
        private readonly Dictionary<string, Visibility> _visibilities = new Dictionary<string, Visibility>();

        public event PropertyChangedEventHandler PropertyChanged;

        public Visibility ToolBarVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility JumpToPageVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility PagerVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility RefreshVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility ExportVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility ZoomScaleVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility FitToPageVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility FitToWidthVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility PrintVisibility { get { return this.Get(); } set { this.Set(value); } }

        public Visibility PageSettingsVisibility { get { return this.Get(); } set { this.Set(value); } }

        /// <summary>
        /// CallerMemberName fills name with the calling property's name, such as "PrintVisibility",
        /// so a new property needs no other code.
        /// </summary>
        private Visibility Get([CallerMemberName] string name = null)
        {
            Visibility visibility;
            return this._visibilities.TryGetValue(name, out visibility) ? visibility : Visibility.Visible;
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged. The handler is
        /// copied first so that an unsubscribe between the check and the call cannot null it.
        /// </summary>
        private void Set(Visibility value, [CallerMemberName] string name = null)
        {
            this._visibilities[name] = value;
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
