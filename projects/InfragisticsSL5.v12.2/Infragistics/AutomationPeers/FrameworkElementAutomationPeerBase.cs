using System.Linq;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows;

namespace Infragistics.AutomationPeers
{
    /// <summary>
    /// Base class for automation peers. It's primary benefit is defining the <see cref="GetPattern"/> method 
    /// </summary>
    public class FrameworkElementAutomationPeerBase : FrameworkElementAutomationPeer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner"></param>
        public FrameworkElementAutomationPeerBase(FrameworkElement owner)
            : base(owner)
        {
        }

        #region Methods

        /// <summary>
        /// This is a sealed implementation that defers the request to GetPatternCore.
        /// </summary>
        /// <param name="patternInterface"></param>
        public sealed override object GetPattern(PatternInterface patternInterface)
        {
            // Sealed so that derived peers override GetPatternCore, which routes every pattern
            // lookup through one place.
            return this.GetPatternCore(patternInterface);
        }

        /// <summary>
        /// Called from GetPattern to produce an object that supports the specified pattern.
        /// </summary>
        /// <param name="patternInterface"></param>
        protected virtual object GetPatternCore(PatternInterface patternInterface)
        {
            // This base call reaches the FrameworkElementAutomationPeer implementation, not the
            // sealed override above, so it does not recurse.
            return base.GetPattern(patternInterface);
        }

        #endregion Methods

    }
}
