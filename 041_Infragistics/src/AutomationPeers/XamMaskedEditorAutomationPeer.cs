using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Infragistics.Controls.Editors;

namespace Infragistics.AutomationPeers
{
    /// <summary>
    /// Exposes <see cref="XamMaskedEditor"/> types to the UI Automation infrastructure.
    /// </summary>
    /// <remarks>
    /// <para>Through <see cref="XamMaskedEditorAutomationPeer"/>, <see cref="XamMaskedEditor"/>  components provide
    /// that data to UI Automation clients.  <see cref="XamMaskedEditorAutomationPeer"/> converts
    /// high-level <see cref="XamMaskedEditor"/> types into UI-Automation-specific types.</para>
    /// </remarks>
    public class XamMaskedEditorAutomationPeer : TextBoxAutomationPeer, IValueProvider
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XamMaskedEditorAutomationPeer"/> class with a specified owner.
        /// </summary>
        /// <param name="owner"><see cref="XamMaskedEditor"/> object that corresponds to upper most automation peer</param>
        public XamMaskedEditorAutomationPeer(XamMaskedEditor owner)
            : base(owner)
        {
        }

        #endregion //Constructor

        #region Base class overrides

        #region GetClassNameCore

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns>The string value that represents the class name.</returns>
        protected override string GetClassNameCore()
        {
            // Uses the owner's runtime type, so a derived editor reports its own class name.
            return OwningMaskedEditor.GetType().Name;
        }
        #endregion //GetClassNameCore

        #region GetNameCore

        /// <summary>
        /// Gets the label of the element.
        /// </summary>
        /// <returns>The label.</returns>
        protected override string GetNameCore()
        {
            // When no label is set, the editor's current text is used as the name, so clients
            // still get something to announce.
            string label = base.GetNameCore();
            if (string.IsNullOrEmpty(label))
            {
                return OwningMaskedEditor.Text;
            }

            return label;
        }

        #endregion //GetNameCore

        #region GetPattern

        /// <summary>
        /// Provides access to the IValueProvider specific implementation of the current UI Automation peer.
        /// </summary>
        /// <param name="patternInterface"></param>
        /// <returns></returns>
        public override object GetPattern(PatternInterface patternInterface)
        {
            // Only the Value pattern is offered. Every other pattern returns null instead of going
            // to the base text box peer.
            if (patternInterface == PatternInterface.Value)
                return this;

            return null;
        }

        #endregion //GetPattern

        #endregion // Base Class Overrides

        #region Methods

        #region SetValue

        /// <summary>
        /// Requests that the specified value be set on the object referenced by the <see cref="XamMaskedEditor"/> object.
        /// </summary>
        /// <param name="value">The value to set. The provider should convert the text value to their
        ///                                         intrinsic value.</param>
        public void SetValue(string value)
        {
            // The raw string is assigned as it is. Converting it to the editor's value type is
            // left to the editor.
            OwningMaskedEditor.Value = value;
        }
        #endregion //SetValue

        #endregion //Methods

        #region Properties

        private XamMaskedEditor OwningMaskedEditor
        {
            get
            {
                // The constructor only takes a XamMaskedEditor, so this cast finds one as long as
                // Owner is the object passed in.
                return Owner as XamMaskedEditor;
            }
        }


        #region IValueProvider Members

        #region IsReadOnly

        /// <summary>
        /// Gets a value that indicates whether the element is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get 
            { 
                // Read-only is derived from IsEnabled and the editor's IsReadOnly setting.
                return !OwningMaskedEditor.IsEnabled || OwningMaskedEditor.IsReadOnly;
            }
        }
        #endregion //IsReadOnly
  
        #region Value

        /// <summary>
        /// Gets the value of the element.
        /// </summary>
        public string Value
        {
            get 
            {
                return OwningMaskedEditor.Value == null ? string.Empty : OwningMaskedEditor.Value.ToString();
            }
        }
        #endregion //Value 

        #endregion IValueProvider Members

        #endregion //Properties
    }
}
