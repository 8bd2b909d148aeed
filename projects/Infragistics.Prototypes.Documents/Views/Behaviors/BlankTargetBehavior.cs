namespace Infragistics.Prototypes.Documents.Views.Behaviors
{
    using Infragistics.Prototypes.Extensions;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    /// <summary>
    /// A behavior that forces a hyperlink to launch as a new window, 
    /// unless we are on a mac and hosted
    /// </summary>
    public class BlankTargetBehavior : Behavior<HyperlinkButton>
    {
        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            // An empty target keeps navigation in the current window when hosted on a Mac.
            // Everywhere else, "_blank" opens a new window.
            this.AssociatedObject.TargetName = (EnvironmentHelper.IsHosted && EnvironmentHelper.IsMac) ? string.Empty : "_blank";
        }
    }
}
