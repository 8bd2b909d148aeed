namespace Infragistics.Controls.Reports
{
    using System;

    /// <summary>
    /// A report parameter value that the page hosting the viewer sets (bound in XAML), sent with every render.
    /// </summary>
    public class Parameter
    {
        private string _parameterName;
        private object _parameterValue;

        /// <summary>
        /// Occurs when both the name and the value have been set.
        /// </summary>
        public event EventHandler ParameterReady;

        public string ParameterName
        {
            get { return this._parameterName; }
            set
            {
                this._parameterName = value;
                this.ParameterNameSet = true;
                this.NotifyIfReady();
            }
        }

        public object ParameterValue
        {
            get { return this._parameterValue; }
            set
            {
                this._parameterValue = value;
                this.ParameterValueSet = true;
                this.NotifyIfReady();
            }
        }

        internal bool ParameterNameSet { get; private set; }

        internal bool ParameterValueSet { get; private set; }

        private void NotifyIfReady()
        {
            var handler = this.ParameterReady;
            if (handler != null && this.ParameterNameSet && this.ParameterValueSet)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
