namespace Infragistics.Prototypes.Documents.Policies
{
    using Infragistics.Designers;
    using Infragistics.Designers.Services;

    /// <summary>
    /// A policy that operates on multiple selected models.
    /// </summary>
    public class MultipleSelectionPolicy : ModelRootBasedPolicy
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipleSelectionPolicy"/> class.
        /// </summary>
        /// <param name="services">The designer services.</param>
        public MultipleSelectionPolicy(DesignerServices services)
            : base(services)
        {
        }

        #endregion //Constructor

        #region Methods

        /// <summary>
        /// Invoked when the policy gets activated.
        /// </summary>
        protected override void OnActivated()
        {
            // The subscription exists only while the policy is active, so selection changes while
            // inactive are ignored.
            Services.SelectionServices.SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Invoked when the policy gets deactivated.
        /// </summary>
        protected override void OnDeactivated()
        {
            Services.SelectionServices.SelectionChanged -= OnSelectionChanged;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Applies only when more than one model is selected; a selection of zero or one turns
            // the state off.
            UpdatePolicyState(Services.SelectionServices.Selection.Count > 1);
        }

        #endregion //Methods
    }
}
